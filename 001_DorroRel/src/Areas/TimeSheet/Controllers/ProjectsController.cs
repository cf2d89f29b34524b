using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using DorroRel.Areas.TimeSheet.Models;
using DorroRel.Areas.TimeSheet.ViewModels.Projects;

namespace DorroRel.Areas.TimeSheet.Controllers
{
    /// <summary>
    /// The projects search page: the criteria form, and below it the projects found.
    /// </summary>
    [Area("TimeSheet")]
    [Authorize]
    public class ProjectsController : Controller
    {
        [HttpGet]
        public async Task<ViewResult> Search()
        {
            await FillListsAsync();
            return View(new Search_ViewModel());
        }

        [HttpPost, ValidateAntiForgeryToken]
        public async Task<ViewResult> Search(Search_ViewModel criteria)
        {
            await FillListsAsync();
            // Criteria that do not bind (a date that is not one) are listed by the form's summary.
            if (ModelState.IsValid)
                ViewBag.Projects = await DorroRel.Repository.TimeSheet.Projects.SearchAsync(criteria);
            return View(criteria);
        }

        /// <summary>
        /// The category and status lists of the form, each led by an empty item that does not filter.
        /// </summary>
        private async Task FillListsAsync()
        {
            List<SelectListItem> categories = new List<SelectListItem> { new SelectListItem("-- any category --", "") };
            foreach (ProjectModel.CategoryModel category in await DorroRel.Repository.TimeSheet.Projects.Categories.ListAllAsync())
                categories.Add(new SelectListItem(category.Name, category.ID.ToString()));
            ViewBag.Categories = categories;

            List<SelectListItem> statuses = new List<SelectListItem> { new SelectListItem("-- any status --", "") };
            foreach (ProjectStatus status in Enum.GetValues<ProjectStatus>())
                statuses.Add(new SelectListItem(status.ToString(), ((byte) status).ToString()));
            ViewBag.Statuses = statuses;
        }
    }
}
