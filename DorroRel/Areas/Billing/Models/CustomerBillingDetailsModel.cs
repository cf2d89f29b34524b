namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// Customer name, address and bank details as an invoice takes them; read only, from an
    /// organisation or a person.
    /// </summary>
    public class CustomerBillingDetailsModel {
        public int? OrganizationID { get; set; }
        public int? PersonID { get; set; }
        public string CustomerName { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string StreetAddress1 { get; set; }
        public string RegistrationNumber { get; set; }
        public string TaxID { get; set; }
        public string BankName { get; set; }
        public string BankAccountIBAN { get; set; }
        public int? BillingAddressID { get; set; }
        public int? BankAccountID { get; set; }
        /// <summary>
        /// The currency asked for; the bank account is chosen for it.
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// Which lookup filled the record, e.g. "CRM.Organizations".
        /// </summary>
        public string Source { get; set; }
    }
}
