/*
 * Serves the flags set on one person as a page, plus partial views that list, save and delete
 * them; each change answers with the refreshed _List partial. Flags are stored through the static
 * PersFlags repository. The page also loads the flag field names from PersFields for its edit
 * dialog. PersonID is passed on each request, and a save takes it from the posted model.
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
    /// The flags set on one person: the page with the list and its edit dialog, the list, the
    /// save and the delete, each answering with the list.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class PersFlagsController : Controller
    {
        public async Task<ViewResult> Index(int PersonID)
        {
            ViewBag.PersonID = PersonID;
            // Only fields of the Flag type are offered; the partial actions do not load field
            // names again.
            ViewBag.FieldNames = await PersFields.ListAsync(FieldType.Flag);
            var viewModel = await PersFlags.ListAsync(PersonID);
            return View("Index", viewModel);
        }

        public async Task<PartialViewResult> _List(int PersonID)
        {
            var viewModel = await PersFlags.ListAsync(PersonID);
            return PartialView("_List", viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Edit(PersFlagModel persFlag)
        {
            AppMessage msg = new AppMessage();
            // A FieldID of zero or below becomes a model error before TryValidateModel, which then
            // reports it with any attribute errors.
            if (persFlag.FieldID <= 0) ModelState.AddModelError("FieldID", "Choose a field.");
            if (TryValidateModel(persFlag))
            {
                // The signed-in user's name is stamped as UpdatedBy, overriding the posted value.
                persFlag.UpdatedBy = User.Identity.Name;
                if (await PersFlags.SaveAsync(persFlag))
                {
                    msg.AppendMessage("The flag was saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The flag could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                // Each model-state error, whether from the field check or from binding, becomes
                // one "Validation (key): message" line.
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The list is reloaded for the posted PersonID after either outcome.
            var viewModel = await PersFlags.ListAsync(persFlag.PersonID);
            return PartialView("_List", viewModel);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(long RecordID, int PersonID)
        {
            // Only RecordID is used to delete; PersonID chooses the list returned afterwards.
            await PersFlags.DeleteAsync(RecordID);

            var viewModel = await PersFlags.ListAsync(PersonID);
            return PartialView("_List", viewModel);
        }
    }
}
