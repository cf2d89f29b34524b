using System;

namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// Billing settings of one customer, an organisation or a person.
    /// </summary>
    public class CustomerSettingsModel {
        public int? ID { get; set; }
        public int? OrganizationID { get; set; }
        public int? PersonID { get; set; }
        public string RegistrationNumber { get; set; }
        public string TaxID { get; set; }
        /// <summary>
        /// Three-letter currency code.
        /// </summary>
        public string Currency { get; set; }
        public int? PreferredAccountID { get; set; }
        public byte MaximumDiscountPercentage { get; set; }
        public byte PaymentAllowanceInDays { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
