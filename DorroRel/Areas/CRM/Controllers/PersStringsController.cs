/*
 * Serves the text values of one person as a page, plus partial views that list, save and delete
 * them, always answering with the refreshed _List partial. Values go through the static
 * PersStrings repository in DorroRel.Repository.CRM. The field names for the page come from a
 * separate class, Normalization.PersStrings. PersonID arrives with each request, or inside the
 * posted model on a save.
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
    /// The text values of one person: the page with the list and its edit dialog, the list, the
    /// save and the delete, each answering with the list.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class PersStringsController : Controller
    {
        public async Task<ViewResult> Index(int PersonID)
        {
            ViewBag.PersonID = PersonID;
            // The namespace qualifier picks the Normalization class of the same name, not the
            // repository used for the list.
            ViewBag.FieldNames = await Normalization.PersStrings.GetFieldTypesAsync();
            var viewModel = await PersStrings.ListAsync(PersonID);
            return View("Index", viewModel);
        }

        public async Task<PartialViewResult> _List(int PersonID)
        {
            var viewModel = await PersStrings.ListAsync(PersonID);
            return PartialView("_List", viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Edit(PersStringModel persString)
        {
            AppMessage msg = new AppMessage();
            // Two manual checks run before attribute validation: a field must be chosen (FieldID
            // above zero) and Value must not be blank or whitespace. Either one makes
            // TryValidateModel fail.
            if (persString.FieldID <= 0) ModelState.AddModelError("FieldID", "Choose a field.");
            if (string.IsNullOrWhiteSpace(persString.Value)) ModelState.AddModelError("Value", "Enter a value.");
            if (TryValidateModel(persString))
            {
                // UpdatedBy is set from the signed-in user just before saving.
                persString.UpdatedBy = User.Identity.Name;
                if (await PersStrings.SaveAsync(persString))
                {
                    msg.AppendMessage("The text value was saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The text value could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                // All model-state errors are listed one per line, each tagged with its key.
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The list is returned for the posted PersonID whatever the save result.
            var viewModel = await PersStrings.ListAsync(persString.PersonID);
            return PartialView("_List", viewModel);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(long RecordID, int PersonID)
        {
            // The delete is keyed only by RecordID; PersonID chooses which list comes back.
            await PersStrings.DeleteAsync(RecordID);

            var viewModel = await PersStrings.ListAsync(PersonID);
            return PartialView("_List", viewModel);
        }
    }
}
