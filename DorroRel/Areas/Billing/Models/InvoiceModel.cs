using System;

namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// One invoice with the customer, delegate and transport details copied onto it.
    /// </summary>
    public class InvoiceModel {
        public int? ID { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? ClosingDate { get; set; }
        public string AccountingID { get; set; }
        public decimal VATpercentage { get; set; }
        public string Currency { get; set; }
        public InvoiceType Type { get; set; } = InvoiceType.Invoice;
        public InvoiceStatus Status { get; set; } = InvoiceStatus.Draft;
        /// <summary>
        /// The customer is an organisation or a person; the other ID stays null.
        /// </summary>
        public int? OrganizationID { get; set; }
        public int? PersonID { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCity { get; set; }
        public string CustomerProvince { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerRegistrationNumber { get; set; }
        public string CustomerTaxID { get; set; }
        public string CustomerBankName { get; set; }
        public string CustomerBankAccount { get; set; }
        public string DelegateName { get; set; }
        public string DelegateID1 { get; set; }
        public string DelegateID2 { get; set; }
        public string DelegateID3 { get; set; }
        public string TransportName { get; set; }
        public string TransportDetail1 { get; set; }
        public string TransportDetail2 { get; set; }
        public string TransportDetail3 { get; set; }
        public string TransportDetail4 { get; set; }
        public string Detail1 { get; set; }
        public string Detail2 { get; set; }
        public string Detail3 { get; set; }
        public string Detail4 { get; set; }
        public int? SalesOrderID { get; set; }
        public int? DeliveryDocumentID { get; set; }
        public int? RelatedInvoiceID { get; set; }
        public string RenderingLayout { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
        /// <summary>
        /// Invoice total and the amount paid so far, as the database sums them.
        /// </summary>
        public decimal TotalValue { get; set; }
        public decimal TotalPayed { get; set; }
        /// <summary>
        /// What is left to pay: TotalValue less TotalPayed.
        /// </summary>
        public decimal TotalDue { get { return TotalValue - TotalPayed; } }
    }
}
