/*
 * Holds one decimal custom field of an organization, keyed by FieldID. FieldType is get-only and
 * always returns Decimal, so it can't be assigned.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class OrgDecimalModel {
        public long? ID { get; set; }
        public int OrganizationID { get; set; }
        public short FieldID { get; set; }
        public FieldType FieldType { get { return FieldType.Decimal; } }
        public string Category { get; set; }
        public string Name { get; set; }
        public decimal Value { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
