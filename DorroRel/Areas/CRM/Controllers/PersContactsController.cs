/*
 * Serves the contacts of one person as a page, plus partial views that list, save and delete them,
 * always answering with the refreshed _List partial. The static PersContacts repository does the
 * data work. The person is named by PersonID on the page, list and delete requests, and taken from
 * the posted model on a save.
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
    /// The contacts of one person: the page with the list and its edit dialog, the list, the
    /// save and the delete, each answering with the list.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class PersContactsController : Controller
    {
        public async Task<ViewResult> Index(int PersonID)
        {
            ViewBag.PersonID = PersonID;
            var viewModel = await PersContacts.ListAsync(PersonID);
            return View("Index", viewModel);
        }

        public async Task<PartialViewResult> _List(int PersonID)
        {
            var viewModel = await PersContacts.ListAsync(PersonID);
            return PartialView("_List", viewModel);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Edit(PersContactModel persContact)
        {
            AppMessage msg = new AppMessage();
            // A blank or whitespace-only Contact is recorded as a model error first, so
            // TryValidateModel fails even if the attributes allow it.
            if (string.IsNullOrWhiteSpace(persContact.Contact)) ModelState.AddModelError("Contact", "Enter the contact.");
            if (TryValidateModel(persContact))
            {
                // The editor name comes from the signed-in user, not from the form.
                persContact.UpdatedBy = User.Identity.Name;
                if (await PersContacts.SaveAsync(persContact))
                {
                    msg.AppendMessage("The contact was saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The contact could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                // Each model-state error becomes one line in the form "Validation (key): message",
                // shown as an error above the list.
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The list comes back after both success and failure, so the message always appears
            // with current data.
            var viewModel = await PersContacts.ListAsync(persContact.PersonID);
            return PartialView("_List", viewModel);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(long RecordID, int PersonID)
        {
            // Deleting uses only RecordID; PersonID serves only to pick which list is returned.
            await PersContacts.DeleteAsync(RecordID);

            var viewModel = await PersContacts.ListAsync(PersonID);
            return PartialView("_List", viewModel);
        }
    }
}
