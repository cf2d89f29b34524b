/*
 * Provides the same flow for handover transports, limited to the Finance User role: an index page,
 * an invoice picker list, the list, a blank edit form, and save and delete actions. After a save
 * attempt or a delete, the reloaded _List partial is returned, so the client shows the entries as
 * read right after the change.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using DorroRel.Repository;
using Norvitor.Utils;
using DorroRel.Repository.Billing;
using DorroRel.Areas.Billing.Models;

namespace DorroRel.Areas.Billing.Controllers
{
    [Area("Billing")]
    [Authorize(Roles = "Finance User")]
    public class HandoverTransportsController : Controller
    {
        public ViewResult Index()
        {
            return View("Index");
        }

        public async Task<PartialViewResult> _PickOnInvoice()
        {
            var viewModel = await HandoverTransports.ListAsync();
            return PartialView("_PickOnInvoice", viewModel);
        }

        public async Task<PartialViewResult> _List()
        {
            var viewModel = await HandoverTransports.ListAsync();
            return PartialView("_List", viewModel);
        }

        [HttpGet]
        public PartialViewResult _Edit()
        {
            // No model is passed, so the edit form starts empty.
            return PartialView("_Edit");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Edit(HandoverTransportModel handoverTransport)
        {
            // Validation failures are added to ModelState by TryValidateModel;
            // HandoverTransports.SaveAsync runs only when it succeeds.
            if (TryValidateModel(handoverTransport))
            {
                await HandoverTransports.SaveAsync(handoverTransport);
            }
            else
            {
                AppMessage msg = new AppMessage();
                // Only the errors of invalid ModelState entries are listed.
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                // The error text goes to the _List partial via ViewBag; the list below is reloaded
                // either way.
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            var viewModel = await HandoverTransports.ListAsync();
            return PartialView("_List", viewModel);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(short RecordID)
        {
            // ValidateAntiForgeryToken rejects a DELETE without a valid token before this line
            // runs.
            await HandoverTransports.DeleteAsync(RecordID);

            var viewModel = await HandoverTransports.ListAsync();
            return PartialView("_List", viewModel);
        }
    }
}
