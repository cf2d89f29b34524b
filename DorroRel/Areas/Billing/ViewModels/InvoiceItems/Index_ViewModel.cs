using System.Collections.Generic;
using DorroRel.Areas.Billing.Models;

namespace DorroRel.Areas.Billing.ViewModels.InvoiceItems {
    /// <summary>
    /// An invoice with its items, for the items list on the invoice.
    /// </summary>
    public class Index_ViewModel {
        public InvoiceModel Invoice { get; set; }
        public List<InvoiceItemModel> InvoiceItems { get; set; } = new List<InvoiceItemModel>();
    }
}
