/*
 * Serves the administrator screens for organization CRM settings: activity types, segments and
 * organization fields of four kinds (flag, integer, string and huge string). Each kind follows the
 * same pattern. A full page action renders the list, and a list partial returns the same data for
 * refreshing the table in place. A GET edit action returns one record as JSON to fill an edit
 * form. A POST edit action validates, saves, puts a success or error message in ViewBag.AppMessage
 * and returns the refreshed list partial, so the page replaces its table and shows the message in
 * one response.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using DorroRel.Areas.CRM.Models;
using static DorroRel.Areas.CRM.Models.OrgActivityModel;
using static DorroRel.Repository.CRM.OrgActivities;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using Norvitor.Utils;

namespace DorroRel.Areas.Admin.Controllers
{
    /// <summary>
    /// The Area attribute routes these actions under the Admin area, and the Authorize attribute
    /// applies to every action, so only users in the "Application Administrator" role reach any of
    /// them.
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Area("Admin")]
    [Microsoft.AspNetCore.Authorization.Authorize(Roles = "Application Administrator")]
    public class CrmOrgsController : Controller
    {
        /// <summary>
        /// Landing page for the CRM organization settings; it renders its view with no model.
        /// </summary>
        public ViewResult Index()
        {
            return View();
        }

        // ------------------------------------------------------------------------------
        public async Task<ViewResult> ActivityTypes()
        {
            // The full page and the _ActivityTypesList partial load the same list, so the first
            // render and later refreshes show identical data.
            var viewModel = await DorroRel.Repository.CRM.OrgActivities.ActivityTypes.ListAllAsync();

            return View(viewModel);
        }

        /// <summary>
        /// Returns only the list markup, without a layout, so client code can swap the table after
        /// a change.
        /// </summary>
        public async Task<PartialViewResult> _ActivityTypesList ()
        {
            var viewModel = await DorroRel.Repository.CRM.OrgActivities.ActivityTypes.ListAllAsync();

            return PartialView(viewModel);
        }

        /// <summary>
        /// The GET and POST overloads share one action name; the HttpGet and HttpPost attributes
        /// decide which one handles a request. This one returns the stored record as JSON for the
        /// edit form.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> _ActivityTypeEdit (short ActivityTypeID)
        {
            var activityType = await DorroRel.Repository.CRM.OrgActivities.ActivityTypes.RetrieveAsync(ActivityTypeID);

            return Json(activityType);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _ActivityTypeEdit (ActivityTypeModel activityType)
        {
            // Collects message lines and renders them once as either success or error HTML for the
            // list partial to show.
            var msg = new AppMessage();

            // TryValidateModel runs the model's validation rules and adds any failures to
            // ModelState, which the else branch then reads.
            if (TryValidateModel(activityType) == true)
            {
                // SaveAsync reports only true or false, so a failed save yields a generic message
                // with no reason attached.
                var success = await DorroRel.Repository.CRM.OrgActivities.ActivityTypes.SaveAsync(activityType);
                if (success == true)
                {
                    msg.AppendMessage("The organization activity type was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The organization activity type record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                // Each model error adds one line to the error message, keyed by the property
                // name it belongs to.
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The list is reloaded in every branch, including failures, so the returned partial
            // always reflects the current stored data alongside the message.
            var viewModel = await DorroRel.Repository.CRM.OrgActivities.ActivityTypes.ListAllAsync();

            // The view name must be given because this action's own name would otherwise select an
            // "_ActivityTypeEdit" view.
            return PartialView("_ActivityTypesList", viewModel);
        }

        // ------------------------------------------------------------------------------
        public async Task<ViewResult> Segments()
        {
            // Segments use ListWithCountsAsync for the page, the partial and every refresh after
            // an edit or delete, so all of them show the same columns.
            var viewModel = await DorroRel.Repository.CRM.OrgSegments.ListWithCountsAsync();

            return View(viewModel);
        }

        public async Task<PartialViewResult> _SegmentsList ()
        {
            var viewModel = await DorroRel.Repository.CRM.OrgSegments.ListWithCountsAsync();

            return PartialView(viewModel);
        }

        /// <summary>
        /// SegmentID is a byte, so segment keys handled here lie in the range 0 to 255.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> _SegmentEdit(byte SegmentID)
        {
            var segment = await DorroRel.Repository.CRM.OrgSegments.RetrieveAsync(SegmentID);

            return Json(segment);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _SegmentEdit(OrgSegmentModel segment)
        {
            var msg = new AppMessage();

            if (TryValidateModel(segment) == true)
            {
                var success = await DorroRel.Repository.CRM.OrgSegments.SaveAsync(segment);
                if (success == true)
                {
                    msg.AppendMessage("Segment was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("Segment record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                // The loop walks every ModelState entry, so errors recorded during model binding,
                // before the action ran, are reported along with those from TryValidateModel.
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            var viewModel = await DorroRel.Repository.CRM.OrgSegments.ListWithCountsAsync();

            return PartialView("_SegmentsList", viewModel);
        }

        /// <summary>
        /// HttpDelete combined with ValidateAntiForgeryToken means the client's delete request must
        /// carry the antiforgery token. It returns the refreshed segment list like the edit action
        /// does.
        /// </summary>
        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _SegmentDelete(byte SegmentID)
        {
            // The current user's name is passed along with the segment key; the repository reports
            // the outcome only as true or false.
            var success = await DorroRel.Repository.CRM.OrgSegments.DeleteAsync(SegmentID, User.Identity.Name);
            if (success == false)
            {
                var msg = new AppMessage();
                // The bool result gives no reason, so the text names only the likely cause, and
                // the link lets the user check which organizations are in the segment.
                msg.AppendMessage("The segment could not be deleted. This happened most probably because the are still some organizations in this segment.");
                // The anonymous object's property name becomes the route value name, so the
                // Organizations Lookup action in the CRM area receives the filter as "SegmentID".
                msg.AppendLinkButton("View the organizations", Url.Action("Lookup", "Organizations", new { area = "CRM", SegmentID }), "btn btn-sm btn-primary");
                // On a successful delete no message is set, so the partial comes back with only
                // the updated list.
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            var viewModel = await DorroRel.Repository.CRM.OrgSegments.ListWithCountsAsync();

            return PartialView("_SegmentsList", viewModel);
        }

        // ------------------------------------------------------------------------------
        public async Task<ViewResult> Flags()
        {
            // Flags, integers, strings and huge texts all live in OrgFields and differ only by the
            // FieldType filter passed to ListAllAsync.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.Flag);

            return View(viewModel);
        }

        public async Task<PartialViewResult> _FlagsList()
        {
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.Flag);

            return PartialView(viewModel);
        }

        /// <summary>
        /// RetrieveAsync takes only the FieldID and no FieldType, so this returns the field with
        /// that key whatever its kind.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> _FlagEdit(short FieldID)
        {
            var field = await DorroRel.Repository.CRM.OrgFields.RetrieveAsync(FieldID);

            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _FlagEdit(OrgFieldModel field)
        {
            var msg = new AppMessage();

            if (TryValidateModel(field) == true)
            {
                // Every field kind is saved through the same OrgFields.SaveAsync; only the
                // messages and the list reloaded afterwards differ between the kinds.
                var success = await DorroRel.Repository.CRM.OrgFields.SaveAsync(field);
                if (success == true)
                {
                    msg.AppendMessage("The organization flag was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The organization flag record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The refresh uses the Flag filter so the returned partial matches the Flags page.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.Flag);

            return PartialView("_FlagsList", viewModel);
        }

        // ------------------------------------------------------------------------------
        public async Task<ViewResult> Integers()
        {
            // The "Integers" pages list fields of type Integer.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.Integer);

            return View(viewModel);
        }

        public async Task<PartialViewResult> _IntegersList()
        {
            // Same Integer filter as the Integers page, so the partial refresh lists the same
            // fields.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.Integer);

            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _IntegerEdit(short FieldID)
        {
            // Like the other field edits, the lookup is by key alone, without the Integer filter.
            var field = await DorroRel.Repository.CRM.OrgFields.RetrieveAsync(FieldID);

            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _IntegerEdit(Areas.CRM.Models.OrgFieldModel field)
        {
            var msg = new AppMessage();

            if (TryValidateModel(field) == true)
            {
                // Same shared save as the other field kinds; on validation failure this call is
                // skipped and ModelState supplies the messages.
                var success = await DorroRel.Repository.CRM.OrgFields.SaveAsync(field);
                if (success == true)
                {
                    msg.AppendMessage("The organization integer attribute was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The organization integer attribute record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The same Integer filter as the page must be used here, or the refreshed list would
            // show a different set of fields.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.Integer);

            return PartialView("_IntegersList", viewModel);
        }

        // ------------------------------------------------------------------------------
        public async Task<ViewResult> Strings()
        {
            // The Strings page lists only fields of type String.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.String);

            return View(viewModel);
        }

        public async Task<PartialViewResult> _StringsList()
        {
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.String);

            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _StringEdit(short FieldID)
        {
            // Returns the field as JSON for the string edit form; the lookup is by key alone.
            var field = await DorroRel.Repository.CRM.OrgFields.RetrieveAsync(FieldID);

            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _StringEdit(Areas.CRM.Models.OrgFieldModel field)
        {
            var msg = new AppMessage();

            if (TryValidateModel(field) == true)
            {
                // The save result picks between the success and error message texts for string
                // attributes.
                var success = await DorroRel.Repository.CRM.OrgFields.SaveAsync(field);
                if (success == true)
                {
                    msg.AppendMessage("The organization string attribute was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The organization string attribute record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The refresh uses the String filter so the returned list matches the Strings page.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.String);

            return PartialView("_StringsList", viewModel);
        }

        // ------------------------------------------------------------------------------
        public async Task<ViewResult> Hugetexts()
        {
            // The Hugetexts pages list fields of type HugeString, which the save messages below
            // call formatted text attributes.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.HugeString);

            return View(viewModel);
        }

        public async Task<PartialViewResult> _HugetextsList()
        {
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.HugeString);

            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _HugetextEdit(short FieldID)
        {
            // Returns the field as JSON for the formatted text edit form; the lookup is by key
            // alone.
            var field = await DorroRel.Repository.CRM.OrgFields.RetrieveAsync(FieldID);

            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _HugetextEdit(Areas.CRM.Models.OrgFieldModel field)
        {
            var msg = new AppMessage();

            if (TryValidateModel(field) == true)
            {
                // A false result here leads to the formatted text error message below.
                var success = await DorroRel.Repository.CRM.OrgFields.SaveAsync(field);
                if (success == true)
                {
                    msg.AppendMessage("The organization formatted text attribute was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The organization formatted text attribute record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The refresh uses the HugeString filter so it matches the Hugetexts page rather than
            // the String list.
            var viewModel = await DorroRel.Repository.CRM.OrgFields.ListAllAsync(FieldType.HugeString);

            return PartialView("_HugetextsList", viewModel);
        }
    }
}
