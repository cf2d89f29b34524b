using System;

namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// One site (address) of an organisation; ID stays null until the record is stored.
    /// </summary>
    public class OrgSiteModel {
        public int? ID { get; set; }
        public int OrganizationID { get; set; }
        /// <summary>
        /// NotSet until a status is given.
        /// </summary>
        public ContactStatus ContactStatus { get; set; } = ContactStatus.NotSet;
        public string SiteName { get; set; }
        /// <summary>
        /// Three-character country code.
        /// </summary>
        public string Country { get; set; }
        public string Region { get; set; }
        public string StateProvince { get; set; }
        public string City { get; set; }
        public string StreetAddress1 { get; set; }
        public string StreetAddress2 { get; set; }
        public string StreetAddress3 { get; set; }
        public string Department { get; set; }
        public string Directions { get; set; }
        public string ZipPostCode { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
