using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DorroRel.Repository.Billing;
using DorroRel.Areas.Billing.ViewModels.InvoiceItems;

namespace DorroRel.Areas.Billing.Controllers
{
    /// <summary>
    /// The items of an invoice, for users in the Finance User role.
    /// </summary>
    [Area("Billing")]
    [Authorize(Roles = "Finance User")]
    public class InvoiceItemsController : Controller
    {
        /// <summary>
        /// The items of one invoice with their sub-totals; 404 when there is no such invoice.
        /// </summary>
        public async Task<ActionResult> _OnInvoiceList(int InvoiceID)
        {
            Index_ViewModel viewModel = new Index_ViewModel();
            viewModel.Invoice = await Invoices.RetrieveAsync(InvoiceID);
            if (viewModel.Invoice == null) return NotFound();
            viewModel.InvoiceItems = await InvoiceItems.ListAsync(InvoiceID);
            return PartialView("_OnInvoiceList", viewModel);
        }
    }
}
