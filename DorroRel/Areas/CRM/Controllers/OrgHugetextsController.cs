using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Norvitor.Utils;
using DorroRel.Repository.CRM;
using DorroRel.Areas.CRM.Models;

namespace DorroRel.Areas.CRM.Controllers
{
    /// <summary>
    /// The formatted text values of one organisation: the page with the list (_Index), the list,
    /// the Edit page that saves a value, and the delete that answers with the list.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class OrgHugetextsController : Controller
    {
        public async Task<ViewResult> Index(int OrganizationID)
        {
            ViewBag.OrganizationID = OrganizationID;
            var viewModel = await OrgHugetexts.ListAsync(OrganizationID);
            return View("Index", viewModel);
        }

        public async Task<PartialViewResult> _Index(int OrganizationID)
        {
            ViewBag.OrganizationID = OrganizationID;
            var viewModel = await OrgHugetexts.ListAsync(OrganizationID);
            return PartialView("_Index", viewModel);
        }

        /// <summary>
        /// A new text, or with a RecordID the organisation's text to change; 404 when it has none by that ID.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> Edit(int OrganizationID, long? RecordID)
        {
            OrgHugetextModel orgHugetext = new OrgHugetextModel { OrganizationID = OrganizationID };
            if (RecordID.HasValue) orgHugetext = (await OrgHugetexts.ListAsync(OrganizationID)).Find(record => record.ID == RecordID);
            if (orgHugetext == null) return NotFound();
            ViewBag.FieldNames = OrgFields.List(FieldType.HugeString);
            return View("Edit", orgHugetext);
        }

        /// <summary>
        /// Back to the organisation's page once saved; otherwise the page again, with the message.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Edit(OrgHugetextModel orgHugetext)
        {
            AppMessage msg = new AppMessage();
            if (orgHugetext.FieldID <= 0) ModelState.AddModelError("FieldID", "Choose a field.");
            if (string.IsNullOrWhiteSpace(orgHugetext.Value)) ModelState.AddModelError("Value", "Enter the text.");
            if (TryValidateModel(orgHugetext))
            {
                orgHugetext.UpdatedBy = User.Identity.Name;
                if (await OrgHugetexts.SaveAsync(orgHugetext)) return RedirectToAction("Index", new { orgHugetext.OrganizationID });
                msg.AppendMessage("The text could not be saved.");
            }
            else
            {
                foreach (var error in ModelState) foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
            }
            ViewBag.AppMessage = msg.ToHtmlError();
            ViewBag.FieldNames = OrgFields.List(FieldType.HugeString);
            return View("Edit", orgHugetext);
        }

        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _Delete(long RecordID, int OrganizationID)
        {
            await OrgHugetexts.DeleteAsync(RecordID);

            ViewBag.OrganizationID = OrganizationID;
            var viewModel = await OrgHugetexts.ListAsync(OrganizationID);
            return PartialView("_Index", viewModel);
        }
    }
}
