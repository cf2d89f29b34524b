/*
 * Serves the Billing-area screens for handover delegates to users in the Finance User role: a full
 * page, a picker list for invoices, the list itself, an empty edit form, and save and delete
 * actions. Save and delete both answer with a freshly reloaded _List partial, so the client can
 * replace the list in place after each change.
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
    public class HandoverDelegatesController : Controller
    {
        public ViewResult Index()
        {
            return View("Index");
        }

        public async Task<PartialViewResult> _PickOnInvoice()
        {
            var viewModel = await HandoverDelegates.ListAsync();
            return PartialView("_PickOnInvoice", viewModel);
        }

        public async Task<PartialViewResult> _List()
        {
            var viewModel = await HandoverDelegates.ListAsync();
            return PartialView("_List", viewModel);
        }

        [HttpGet]
        public PartialViewResult _Edit()
        {
            // The GET form is returned without a model, so the view opens blank.
            return PartialView("_Edit");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Edit(HandoverDelegateModel handoverDelegate)
        {
            // TryValidateModel validates the bound model and adds any failures to ModelState,
            // which the loop below reads; nothing is saved when it returns false.
            if (TryValidateModel(handoverDelegate))
            {
                await HandoverDelegates.SaveAsync(handoverDelegate);
            }
            else
            {
                AppMessage msg = new AppMessage();
                // Only the errors of invalid ModelState entries are listed.
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                // The HTML error text reaches the _List partial through ViewBag, and the list is
                // still reloaded below.
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            var viewModel = await HandoverDelegates.ListAsync();
            return PartialView("_List", viewModel);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(short RecordID)
        {
            // The list is reloaded right after the delete call.
            await HandoverDelegates.DeleteAsync(RecordID);

            var viewModel = await HandoverDelegates.ListAsync();
            return PartialView("_List", viewModel);
        }
    }
}
