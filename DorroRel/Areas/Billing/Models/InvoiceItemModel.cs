using System;

namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// One line of an invoice.
    /// </summary>
    public class InvoiceItemModel {
        public long? ID { get; set; }
        public string Name { get; set; }
        public string UnitMeasure { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        /// <summary>
        /// Quantity times unit price, without VAT.
        /// </summary>
        public decimal TotalPrice { get { return Quantity * UnitPrice; } }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
