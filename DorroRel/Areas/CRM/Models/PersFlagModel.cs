/*
 * Holds one flag custom field of a person, keyed by FieldID. The get-only FieldType always returns
 * Flag, and there is no value beyond comments.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class PersFlagModel {
        public long? ID { get; set; }
        public int PersonID { get; set; }
        public short FieldID { get; set; }
        public FieldType FieldType { get { return FieldType.Flag; } }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Comments { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
