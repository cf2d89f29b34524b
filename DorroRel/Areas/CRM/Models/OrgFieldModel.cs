namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// Definition of a custom field for organisations; ID stays null until the record is stored.
    /// </summary>
    public class OrgFieldModel {
        public short? ID { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string Comments { get; set; }
        public bool IsUnique { get; set; }
        public bool IsRetired { get; set; }
        public FieldType FieldType { get; set; }
    }
}
