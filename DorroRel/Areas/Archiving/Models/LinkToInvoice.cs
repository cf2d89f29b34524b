using System;

namespace DorroRel.Areas.Archiving.Models {
    /// <summary>
    /// Links one document to one invoice; ID stays null until the link is stored.
    /// </summary>
    public class LinkToInvoice {
        public long? ID { get; set; }
        public long DocumentID { get; set; }
        public int InvoiceID { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
