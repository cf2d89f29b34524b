/*
 * Holds one text custom field of a person, keyed by FieldID. FieldType is get-only and always
 * returns String.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class PersStringModel {
        public long? ID { get; set; }
        public int PersonID { get; set; }
        public short FieldID { get; set; }
        public FieldType FieldType { get { return FieldType.String; } }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Value { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
