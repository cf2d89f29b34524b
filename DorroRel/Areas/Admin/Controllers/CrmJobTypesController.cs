/*
 * Admin-only controller for CRM job types, which it stores through the repository's RelationTypes
 * set. Index wraps the full list in a view model, while _Index, _Edit and _Delete return the bare
 * list through the _Index partial so the client can refresh it after each change. Edit saves only
 * a model that passes validation, and delete explains a refused delete with a message.
 */
using DorroRel.Areas.Admin.ViewModels.CrmJobTypes;
using static DorroRel.Areas.CRM.Models.RelationOrgsPersModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Norvitor.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorroRel.Areas.Admin.Controllers
{
  [Area("Admin")]
  [Authorize(Roles = "Application Administrator")]
  public class CrmJobTypesController : Controller
  {
    public async Task<ViewResult> Index()
    {
      Index_ViewModel viewModel = new Index_ViewModel();
      viewModel.JobTypes = await DorroRel.Repository.CRM.RelationsOrgsPers.RelationTypes.ListAllAsync();
      return View(viewModel);
    }

    public async Task<PartialViewResult> _Index()
    {
      List<RelationTypeModel> viewModel = await DorroRel.Repository.CRM.RelationsOrgsPers.RelationTypes.ListAllAsync();
      return PartialView(viewModel);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<PartialViewResult> _Edit(RelationTypeModel jobType)
    {
      // Invalid input and a failed save both return without any message; the caller sees only the
      // list as it now stands.
      if (TryValidateModel(jobType))
      {
        await DorroRel.Repository.CRM.RelationsOrgsPers.RelationTypes.SaveAsync(jobType);
      }

      List<RelationTypeModel> viewModel = await DorroRel.Repository.CRM.RelationsOrgsPers.RelationTypes.ListAllAsync();
      return PartialView("_Index", viewModel);
    }

    [HttpDelete]
    [ValidateAntiForgeryToken]
    public async Task<PartialViewResult> _Delete(short RecordID)
    {
      // A false result is taken to mean the job type is still in use, so the message points the
      // admin to the people who hold it.
      bool success = await DorroRel.Repository.CRM.RelationsOrgsPers.RelationTypes.DeleteAsync(RecordID, true, User.Identity.Name, null);
      if (!success)
      {
        AppMessage msg = new AppMessage();
        msg.AppendMessage("The job type record could not be deleted. This happened because there are still persons in the database marked as having this kind of job types.");
        // The link targets the CRM area's Reports controller with JobType set to the refused ID,
        // so RecordID 5 gives JobType=5.
        msg.AppendLink("View these persons now", Url.Action("PersonsByJobType", "Reports", new { area = "CRM", JobType = RecordID }), "btn btn-sm btn-light");
        ViewBag.AppMessage = msg.ToHtmlError();
      }

      List<RelationTypeModel> viewModel = await DorroRel.Repository.CRM.RelationsOrgsPers.RelationTypes.ListAllAsync();
      return PartialView("_Index", viewModel);
    }
  }
}
