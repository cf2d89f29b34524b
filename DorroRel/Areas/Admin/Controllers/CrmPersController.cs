/*
 * Serves the administrator screens that maintain person activity types, person segments and four
 * kinds of custom person fields. Each kind uses the same pattern. A page action and a partial list
 * action load the same repository list. A GET edit action returns one record as JSON. A POST edit
 * action validates, saves and sends back the refreshed list partial with a message in
 * ViewBag.AppMessage. The four field kinds share PersFields and PersFieldModel and differ only by
 * the FieldType passed to ListAllAsync. Segments are the only kind that also have a delete action.
 */
#region " Directives "

using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using System.Threading.Tasks;

using static DorroRel.Areas.CRM.Models.PersActivityModel;
using DorroRel.Areas.CRM.Models; //PersFieldModel, PersSegmentModel
using static DorroRel.Repository.CRM.PersActivities;
using DorroRel.Repository.CRM; //PersFields, PersSegments
using DorroRel.Models;

#endregion

namespace DorroRel.Areas.Admin.Controllers
{
    /// <summary>
    /// The Authorize attribute sits on the class, so every action, including any new one, requires
    /// the Application Administrator role and the Admin area route.
    /// </summary>
    [Area("Admin")]
    [Authorize(Roles = "Application Administrator")]
    public class CrmPersController : Controller
    {
        /// <summary>
        /// Landing page rendered with no model.
        /// </summary>
        public ViewResult Index()
        {
            return View();
        }

        /// <summary>
        /// Loads the same list as _ActivityTypesList, so the first render of the page and later
        /// partial refreshes show the same data.
        /// </summary>
        public async Task<ViewResult> ActivityTypes()
        {
            var viewModel = await DorroRel.Repository.CRM.PersActivities.ActivityTypes.ListAllAsync();
            return View(viewModel);
        }

        /// <summary>
        /// No view name is given, so ASP.NET Core uses the action name, _ActivityTypesList, which
        /// is the same partial the POST edit returns by explicit name.
        /// </summary>
        public async Task<PartialViewResult> _ActivityTypesList()
        {
            var viewModel = await DorroRel.Repository.CRM.PersActivities.ActivityTypes.ListAllAsync();
            return PartialView(viewModel);
        }

        /// <summary>
        /// The GET and POST overloads share a name and are told apart only by their HTTP verb
        /// attributes; the query key must be ActivityTypeID for the parameter to bind.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> _ActivityTypeEdit(short ActivityTypeID)
        {
            var activityType = await DorroRel.Repository.CRM.PersActivities.ActivityTypes.RetrieveAsync(ActivityTypeID);
            return Json(activityType);
        }

        /// <summary>
        /// The request must carry a valid antiforgery token or it is rejected before this code
        /// runs.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _ActivityTypeEdit(DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel activityType)
        {
            //Validate
            Norvitor.Utils.AppMessage msg = new();
            // TryValidateModel runs validation again on the bound object and adds its errors to
            // ModelState; the result is false if any ModelState entry is invalid, including errors
            // from binding.
            if (TryValidateModel(activityType))
            {
                //Save
                var success = await DorroRel.Repository.CRM.PersActivities.ActivityTypes.SaveAsync(activityType);
                // The repository reports failure as false rather than throwing, and it is turned
                // into an error message instead of an error status.
                if (success)
                {
                    //Display Success
                    msg.AppendMessage("The person activity type was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    //Display Error
                    msg.AppendMessage("The person activity type record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                //Validation Errors
                foreach (var error in ModelState)
                {
                    // ModelState is keyed by property name, so a failed rule on a property called
                    // Name becomes "Validation (Name): " followed by that rule's message; all
                    // errors are collected into one message.
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                }
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            // The list is reloaded on success, on save failure and on validation failure, so the
            // client always gets a current table with the message; the partial is named explicitly
            // because this action's name differs.
            var viewModel = await DorroRel.Repository.CRM.PersActivities.ActivityTypes.ListAllAsync();
            return PartialView("_ActivityTypesList", viewModel);
        }

        public async Task<ViewResult> Segments()
        {
            // Segments use ListWithCountsAsync in all four places that return the list, so a
            // change to the list source has to be made in each.
            var viewModel = await PersSegments.ListWithCountsAsync();
            return View(viewModel);
        }

        public async Task<PartialViewResult> _SegmentsList()
        {
            var viewModel = await PersSegments.ListWithCountsAsync();
            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _SegmentEdit(byte SegmentID)
        {
            // A SegmentID outside 0 to 255, such as 300, does not bind to byte, so the parameter
            // keeps its default of 0.
            var segment = await PersSegments.RetrieveAsync(SegmentID);
            return Json(segment);
        }

        /// <summary>
        /// Same validate, save, message and refresh sequence as the activity type edit, applied to
        /// PersSegments.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _SegmentEdit(PersSegmentModel segment)
        {
            //Validate
            Norvitor.Utils.AppMessage msg = new();
            if (TryValidateModel(segment))
            {
                //Save
                var success = await PersSegments.SaveAsync(segment);
                if (success)
                {
                    //Display Success
                    msg.AppendMessage("Segment was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    //Display Error
                    msg.AppendMessage("Segment record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                //Validation Errors
                foreach (var error in ModelState)
                {
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                }
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            var viewModel = await PersSegments.ListWithCountsAsync();
            return PartialView("_SegmentsList", viewModel);
        }

        /// <summary>
        /// A DELETE verb with antiforgery validation, so the client's request must include the
        /// token as well.
        /// </summary>
        [HttpDelete]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _SegmentDelete(byte SegmentID)
        {
            var success = await PersSegments.DeleteAsync(SegmentID);
            // A message is built only on failure; a successful delete returns the refreshed list
            // without any message.
            if(!success)
            {
                Norvitor.Utils.AppMessage msg = new();
                msg.AppendMessage("The segment could not be deleted. This happened most probably because the are still some persons in this segment.");
                // Url.Action builds a link to the Lookup action of the Persons controller in the
                // CRM area and passes the same SegmentID as a route value; for segment 3 the link
                // carries SegmentID=3.
                msg.AppendLinkButton("View the persons", Url.Action("Lookup", "Persons", new { Area = "CRM", SegmentID = SegmentID }), "btn btn-sm btn-primary");
                ViewBag.AppMessage = msg.ToHtmlError();
            }

            // The list is refreshed whether or not the delete succeeded, so the table and any
            // message arrive together.
            var viewModel = await PersSegments.ListWithCountsAsync();
            return PartialView("_SegmentsList", viewModel);
        }

        public async Task<ViewResult> Flags()
        {
            // Flags, _FlagsList and the POST _FlagEdit must all pass FieldType.Flag, or the page
            // and its refreshes would show different field kinds.
            var viewModel = await PersFields.ListAllAsync(FieldType.Flag);
            return View(viewModel);
        }

        public async Task<PartialViewResult> _FlagsList()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.Flag);
            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _FlagEdit(short FieldID)
        {
            var field = await PersFields.RetrieveAsync(FieldID);
            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _FlagEdit(PersFieldModel field)
        {
            //Validate
            Norvitor.Utils.AppMessage msg = new();
            // No FieldType is set here, so whatever kind the saved field has comes from the bound
            // PersFieldModel that the client posts.
            if (TryValidateModel(field))
            {
                //Save
                var success = await PersFields.SaveAsync(field);
                if (success)
                {
                    //Display Success
                    msg.AppendMessage("The person flag was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    //Display Error
                    msg.AppendMessage("The person flag record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                //Validation Errors
                foreach (var error in ModelState)
                {
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                }
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            var viewModel = await PersFields.ListAllAsync(FieldType.Flag);
            return PartialView("_FlagsList", viewModel);
        }

        /// <summary>
        /// Integer fields use the same flow as flags, filtered by FieldType.Integer.
        /// </summary>
        public async Task<ViewResult> Integers()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.Integer);
            return View(viewModel);
        }

        public async Task<PartialViewResult> _IntegersList()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.Integer);
            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _IntegerEdit(short FieldID)
        {
            var field = await PersFields.RetrieveAsync(FieldID);
            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _IntegerEdit(PersFieldModel field)
        {
            //Validate
            Norvitor.Utils.AppMessage msg = new();
            // Same validation and save path as _FlagEdit; only the message text and the list
            // filter differ.
            if (TryValidateModel(field))
            {
                //Save
                var success = await PersFields.SaveAsync(field);
                if (success)
                {
                    //Display Success
                    msg.AppendMessage("The person integer attribute was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    //Display Error
                    msg.AppendMessage("The person integer attribute record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                //Validation Errors
                foreach (var error in ModelState)
                {
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                }
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            var viewModel = await PersFields.ListAllAsync(FieldType.Integer);
            return PartialView("_IntegersList", viewModel);
        }

        /// <summary>
        /// String fields use the same flow, filtered by FieldType.String.
        /// </summary>
        public async Task<ViewResult> Strings()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.String);
            return View(viewModel);
        }

        public async Task<PartialViewResult> _StringsList()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.String);
            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _StringEdit(short FieldID)
        {
            var field = await PersFields.RetrieveAsync(FieldID);
            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _StringEdit(PersFieldModel field)
        {
            //Validate
            Norvitor.Utils.AppMessage msg = new();
            // Same validation and save path as the other field kinds, followed by a refresh of
            // _StringsList.
            if (TryValidateModel(field))
            {
                //Save
                var success = await PersFields.SaveAsync(field);
                if (success)
                {
                    //Display Success
                    msg.AppendMessage("The person string attribute was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    //Display Error
                    msg.AppendMessage("The person string attribute record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                //Validation Errors
                foreach (var error in ModelState)
                {
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                }
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            var viewModel = await PersFields.ListAllAsync(FieldType.String);
            return PartialView("_StringsList", viewModel);
        }

        /// <summary>
        /// The action and view names use Hugetexts while the filter is FieldType.HugeString; the
        /// user messages call these formatted text attributes.
        /// </summary>
        public async Task<ViewResult> Hugetexts()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.HugeString);
            return View(viewModel);
        }

        public async Task<PartialViewResult> _HugetextsList()
        {
            var viewModel = await PersFields.ListAllAsync(FieldType.HugeString);
            return PartialView(viewModel);
        }

        [HttpGet]
        public async Task<JsonResult> _HugetextEdit(short FieldID)
        {
            var field = await PersFields.RetrieveAsync(FieldID);
            return Json(field);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _HugetextEdit(PersFieldModel field)
        {
            //Validate
            Norvitor.Utils.AppMessage msg = new();
            // Same validation and save path as the other field kinds.
            if (TryValidateModel(field))
            {
                //Save
                var success = await PersFields.SaveAsync(field);
                if (success)
                {
                    //Display Success
                    msg.AppendMessage("The person formatted text attribute was successfully saved.");
                    ViewBag.AppMessage = msg.ToHtmlSuccess();
                }
                else
                {
                    //Display Error
                    msg.AppendMessage("The person formatted text attribute record could not be saved.");
                    ViewBag.AppMessage = msg.ToHtmlError();
                }
            }
            else
            {
                //Validation Errors
                foreach (var error in ModelState)
                {
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                }
                ViewBag.AppMessage = msg.ToHtmlError();
            }
            var viewModel = await PersFields.ListAllAsync(FieldType.HugeString);
            // Returns the list filtered by HugeString, matching Hugetexts and _HugetextsList.
            return PartialView("_HugetextsList", viewModel);
        }
    }
}
