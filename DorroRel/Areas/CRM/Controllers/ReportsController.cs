using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using DorroRel.Areas.CRM.Models;

namespace DorroRel.Areas.CRM.Controllers {
    /// <summary>
    /// Every action needs a signed-in user.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class ReportsController : Controller {

        /// <summary>
        /// The persons whose relation to an organisation has the job type; without one, only the
        /// choice of job types is shown.
        /// </summary>
        public async Task<ViewResult> PersonsByJobType(short? JobType) {
            ViewBag.JobType = JobType;
            ViewBag.JobTypes = await Repository.CRM.RelationsOrgsPers.RelationTypes.ListAllAsync();

            List<RelationOrgsPersModel> viewModel = null;
            if (JobType.HasValue) viewModel = await Repository.CRM.RelationsOrgsPers.ListByJobTypeAsync(JobType.Value);
            return View(viewModel);
        }
    }
}
