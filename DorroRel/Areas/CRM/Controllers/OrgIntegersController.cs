/*
 * Serves the integer field values of one organisation as a page, plus partial views that list,
 * save and delete them. Every action that changes data answers with the refreshed _List partial,
 * so the caller always gets the current list. Data goes through the static OrgIntegers repository,
 * and field names for the edit dialog come from OrgFields. Each request names the organisation
 * with OrganizationID; the save reads it from the posted model.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Norvitor.Utils;
using DorroRel.Repository.CRM;
using DorroRel.Areas.CRM.Models;

namespace DorroRel.Areas.CRM.Controllers
{
    /// <summary>
    /// The integer values of one organisation: the page with the list and its edit dialog, the
    /// list, the save and the delete, each answering with the list.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class OrgIntegersController : Controller
    {
        public async Task<ViewResult> Index(int OrganizationID)
        {
            ViewBag.OrganizationID = OrganizationID;
            // Only Index loads the integer field names, and it does so synchronously, unlike the
            // list.
            ViewBag.FieldNames = OrgFields.List(FieldType.Integer);
            var viewModel = await OrgIntegers.ListAsync(OrganizationID);
            return View("Index", viewModel);
        }

        public async Task<PartialViewResult> _List(int OrganizationID)
        {
            var viewModel = await OrgIntegers.ListAsync(OrganizationID);
            return PartialView("_List", viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Edit(OrgIntegerModel orgInteger)
        {
            AppMessage msg = new AppMessage();
            // A FieldID of zero or below is added as a model error before TryValidateModel.
            // TryValidateModel reports the whole model state, so this error blocks saving along
            // with the attribute checks.
            if (orgInteger.FieldID <= 0) ModelState.AddModelError("FieldID", "Choose a field.");
            if (TryValidateModel(orgInteger))
            {
                // UpdatedBy is set on the server from the signed-in user, replacing any posted
                // value.
                orgInteger.UpdatedBy = User.Identity.Name;
                if (await OrgIntegers.SaveAsync(orgInteger))
                {
                    msg.AppendMessage("The integer value was saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The integer value could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                // Every model-state error, including the field check above and any binding error,
                // becomes one line in the form "Validation (key): message".
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The list is reloaded whether or not the save worked, for the organisation named in
            // the posted model.
            var viewModel = await OrgIntegers.ListAsync(orgInteger.OrganizationID);
            return PartialView("_List", viewModel);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(long RecordID, int OrganizationID)
        {
            // The returned list is the one for the posted OrganizationID, which the delete itself
            // does not use.
            await OrgIntegers.DeleteAsync(RecordID);

            var viewModel = await OrgIntegers.ListAsync(OrganizationID);
            return PartialView("_List", viewModel);
        }
    }
}
