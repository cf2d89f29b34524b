using System;

namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// Integer custom field value for an organisation.
    /// </summary>
    public class OrgIntegerModel {
        public long? ID { get; set; }
        public int OrganizationID { get; set; }
        public short FieldID { get; set; }
        /// <summary>
        /// Always Integer; it has no setter.
        /// </summary>
        public FieldType FieldType { get { return FieldType.Integer; } }
        public string Category { get; set; }
        public string Name { get; set; }
        public int Value { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
