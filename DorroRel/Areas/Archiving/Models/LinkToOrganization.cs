using System;

namespace DorroRel.Areas.Archiving.Models {
    /// <summary>
    /// Links one document to one organisation; ID stays null until the link is stored.
    /// </summary>
    public class LinkToOrganization {
        public long? ID { get; set; }
        public long DocumentID { get; set; }
        public int OrganizationID { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
