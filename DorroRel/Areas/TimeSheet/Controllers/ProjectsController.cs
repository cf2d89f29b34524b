using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using DorroRel.Areas.TimeSheet.Models;
using DorroRel.Areas.TimeSheet.ViewModels.Projects;
using MiniExcelLibs;

namespace DorroRel.Areas.TimeSheet.Controllers
{
    /// <summary>
    /// The projects search page: the criteria form, and below it the projects found.
    /// </summary>
    [Area("TimeSheet")]
    [Authorize]
    public class ProjectsController : Controller
    {
        /// <summary>
        /// The form; a post, or a direct link with the criteria in its query string, shows the result too.
        /// </summary>
        [HttpGet, HttpPost, AutoValidateAntiforgeryToken]
        public async Task<ViewResult> Search(Search_ViewModel criteria)
        {
            await FillListsAsync();
            // Criteria that do not bind (a date that is not one) are listed by the form's summary.
            if ((HttpMethods.IsPost(Request.Method) || Request.QueryString.HasValue) && ModelState.IsValid)
                ViewBag.Projects = await DorroRel.Repository.TimeSheet.Projects.SearchAsync(criteria);
            return View("Search", criteria);
        }

        /// <summary>
        /// The projects the criteria of the query string find, as an Excel workbook with the list's
        /// columns; criteria that do not bind are answered by the search page.
        /// </summary>
        [HttpGet]
        public async Task<ActionResult> Export(Search_ViewModel criteria)
        {
            if (!ModelState.IsValid) return await Search(criteria);
            DataTable projects = new DataTable("Projects");
            foreach (string column in new[] { "Project name", "Customer", "Time-frame", "Status" }) projects.Columns.Add(column);
            foreach (ProjectModel project in await DorroRel.Repository.TimeSheet.Projects.SearchAsync(criteria))
                projects.Rows.Add(project.Title, project.CustomerName, $"{project.ScheduledStart:yyyy-MM-dd} to {project.ScheduledEnd:yyyy-MM-dd}", project.Status.ToString());
            MemoryStream workbook = new MemoryStream();
            // The synchronous writer: the asynchronous one misplaces an element of the sheet.
            workbook.SaveAs(projects, sheetName: "Projects");
            workbook.Position = 0;
            return File(workbook, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "Projects.xlsx");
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
