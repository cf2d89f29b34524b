/*
 * An admin-only MVC controller that maintains two lookup lists: activity types and project
 * categories. Each list follows the same pattern. A full page and a list partial both load every
 * record. A GET edit action returns one record as JSON. A POST edit action validates the posted
 * model, saves it, puts a success or error HTML message in ViewBag.AppMessage, and returns the
 * reloaded list partial.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using DorroRel.Repository;
using static DorroRel.Areas.TimeSheet.Models.ActivityModel;
using static DorroRel.Repository.TimeSheet.Activities;
using static DorroRel.Areas.TimeSheet.Models.ProjectModel;
using static DorroRel.Repository.TimeSheet.Projects;
using Norvitor.Utils;

namespace DorroRel.Areas.Admin.Controllers
{
    /// <summary>
    /// These attributes apply to every action, so only users in the "Application Administrator"
    /// role can reach any of them.
    /// </summary>
    [Area("Admin")]
    [Authorize(Roles ="Application Administrator")]
    public class TimeSheetController: Controller{

        public ViewResult Index()
        {
            return View();
        }
        //Activity Type
        public async Task<ViewResult> ActivityTypes()
        {
            List<ActivityTypeModel> viewModel = await DorroRel.Repository.TimeSheet.Activities.ActivityTypes.ListAllAsync();
            return View(viewModel);
        }
        /// <summary>
        /// This returns the same data as ActivityTypes, but as a partial without a layout, so the
        /// list can be rendered on its own.
        /// </summary>
        public async Task<PartialViewResult> _ActivityTypesList()
        {
            List<ActivityTypeModel> viewModel = await DorroRel.Repository.TimeSheet.Activities.ActivityTypes.ListAllAsync();
            return PartialView(viewModel);
        }
        [HttpGet]
        public async Task<JsonResult> _ActivityTypeEdit(short ActivityTypeID)
        {
            // The short ID is bound from the query string, and the record is serialized as JSON
            // instead of being rendered in a view.
            ActivityTypeModel activityType = await DorroRel.Repository.TimeSheet.Activities.ActivityTypes.RetrieveAsync(ActivityTypeID);
            return Json(activityType);
        }
        /// <summary>
        /// A POST without a valid anti-forgery token is rejected before the action body runs.
        /// </summary>
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _ActivityTypeEdit(ActivityTypeModel activityType)
        {
            AppMessage msg = new AppMessage();
            // TryValidateModel runs validation on the bound model, adds any failures to
            // ModelState, and returns false when ModelState holds errors.
            if (TryValidateModel(activityType))
            {
                // SaveAsync reports failure as false rather than throwing, so both outcomes end in
                // a message.
                bool success = await DorroRel.Repository.TimeSheet.Activities.ActivityTypes.SaveAsync(activityType);
                if (success)
                {
                    msg.AppendMessage("The project activity type was successfully saved.");
                    ViewBag.AppMessage=msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The project activity type record could not be saved.");
                    ViewBag.AppMessage=msg.ToHtmlError();
                }
            }
            else
            {
                // Each error of an invalid ModelState entry adds one line with its message.
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage=msg.ToHtmlError();
            }

            // The list is reloaded whether the save worked or not, so the partial shows current
            // records with the message. The view name is given explicitly because this action's
            // name differs from the partial's.
            List<ActivityTypeModel> viewModel = await DorroRel.Repository.TimeSheet.Activities.ActivityTypes.ListAllAsync();
            return PartialView("_ActivityTypesList",viewModel);
        }
        //Project Category
        public async Task<ViewResult> ProjectCategories()
        {
            // Categories resolves through the static import of the Projects repository.
            List<CategoryModel> viewModel = await Categories.ListAllAsync();
            return View(viewModel);
        }
        public async Task<PartialViewResult> _ProjectCategoriesList()
        {
            List<CategoryModel> viewModel = await Categories.ListAllAsync();
            return PartialView(viewModel);
        }
        [HttpGet]
        public async Task<JsonResult> _ProjectCategoryEdit(short CategoryID)
        {
            CategoryModel projectCategory = await Categories.RetrieveAsync(CategoryID);
            return Json(projectCategory);
        }
        [HttpPost, ValidateAntiForgeryToken]
        public async Task<PartialViewResult> _ProjectCategoryEdit(CategoryModel projectCategory)
        {
            AppMessage msg = new AppMessage();
            // This follows the same validate, save, message and reload flow as _ActivityTypeEdit.
            if (TryValidateModel(projectCategory))
            {
                bool success = await Categories.SaveAsync(projectCategory);
                if (success)
                {
                    msg.AppendMessage("The project category was successfully saved.");
                    ViewBag.AppMessage=msg.ToHtmlSuccess();
                }
                else
                {
                    msg.AppendMessage("The project category record could not be saved.");
                    ViewBag.AppMessage=msg.ToHtmlError();
                }
            }
            else
            {
                foreach (var error in ModelState)
                    foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
                ViewBag.AppMessage=msg.ToHtmlError();
            }

            // The list is reloaded after every outcome and rendered with the category list
            // partial.
            List<CategoryModel> viewModel = await Categories.ListAllAsync();
            return PartialView("_ProjectCategoriesList",viewModel);
        }

    }
}
