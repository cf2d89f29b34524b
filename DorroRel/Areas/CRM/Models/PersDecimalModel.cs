/*
 * Holds one decimal custom field of a person, keyed by FieldID. FieldType is get-only and always
 * returns Decimal.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class PersDecimalModel {
        public long? ID { get; set; }
        public int PersonID { get; set; }
        public short FieldID { get; set; }
        public FieldType FieldType { get { return FieldType.Decimal; } }
        public string Category { get; set; }
        public string Name { get; set; }
        public decimal Value { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
