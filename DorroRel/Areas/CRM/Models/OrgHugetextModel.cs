using System;

namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// Formatted text custom field value for an organisation; Value holds HTML.
    /// </summary>
    public class OrgHugetextModel {
        public long? ID { get; set; }
        public int OrganizationID { get; set; }
        public short FieldID { get; set; }
        /// <summary>
        /// Always HugeString; it has no setter.
        /// </summary>
        public FieldType FieldType { get { return FieldType.HugeString; } }
        public string Category { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
