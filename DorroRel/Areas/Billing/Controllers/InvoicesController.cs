using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DorroRel.Repository.Billing;

namespace DorroRel.Areas.Billing.Controllers
{
    /// <summary>
    /// The validated invoices, for users in the Finance User role.
    /// </summary>
    [Area("Billing")]
    [Authorize(Roles = "Finance User")]
    public class InvoicesController : Controller
    {
        /// <summary>
        /// The validated invoices in one currency (all when none is given) with the sum due,
        /// labelled with that currency; rendered in the layout, where an invoice shows its items.
        /// </summary>
        public async Task<ViewResult> Validated(string Currency)
        {
            ViewData["Title"] = "Validated invoices";
            ViewBag.Currency = Currency;
            var viewModel = await Invoices.ListValidatedAsync(Currency);
            return View("Validated", viewModel);
        }
    }
}
