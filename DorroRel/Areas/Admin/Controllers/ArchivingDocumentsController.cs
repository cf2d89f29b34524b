/*
 * Admin-only MVC controller for document categories. The page and the partial both list every
 * category from the archiving repository, and a GET returns one category as JSON for an edit form.
 * The antiforgery-checked POST validates and saves a category, then always re-renders the
 * _CategoriesList partial with a fresh list. That partial carries a success or error banner in
 * ViewBag.AppMessage, so the client can swap the list in place after each save.
 */
using static DorroRel.Areas.Archiving.Models.DocumentModel;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorroRel.Areas.Admin.Controllers
{
  [Area("Admin")]
  [Authorize(Roles = "Application Administrator")]
  public class ArchivingDocumentsController : Controller
  {
    public ViewResult Index()
    {
      return View();
    }

    public async Task<ViewResult> Categories()
    {
      List<CategoryModel> viewModel = await DorroRel.Repository.Archiving.Documents.Categories.ListAllAsync();
      return View(viewModel);
    }

    public async Task<PartialViewResult> _CategoriesList()
    {
      List<CategoryModel> viewModel = await DorroRel.Repository.Archiving.Documents.Categories.ListAllAsync();
      return PartialView(viewModel);
    }

    /// <summary>
    /// Returns the category as JSON so client script can fill the edit form; what an unknown ID
    /// yields is decided by RetrieveAsync.
    /// </summary>
    [HttpGet]
    public async Task<JsonResult> _CategoryEdit(short CategoryID)
    {
      CategoryModel DocumentCategory = await DorroRel.Repository.Archiving.Documents.Categories.RetrieveAsync(CategoryID);
      return Json(DocumentCategory);
    }

    [HttpPost]
    [ValidateAntiForgeryToken]
    public async Task<PartialViewResult> _CategoryEdit(CategoryModel DocumentCategory)
    {
      Norvitor.Utils.AppMessage msg = new Norvitor.Utils.AppMessage();

      // Validates explicitly and reports each model error back in the message instead of
      // failing the request.
      if (TryValidateModel(DocumentCategory))
      {
        bool success = await DorroRel.Repository.Archiving.Documents.Categories.SaveAsync(DocumentCategory);
        if (success)
        {
          msg.AppendMessage("The Document category was successfully saved.");
          ViewBag.AppMessage = msg.ToHtmlSuccess();
        }
        else
        {
          msg.AppendMessage("The Document category record could not be saved.");
          ViewBag.AppMessage = msg.ToHtmlError();
        }
      }
      else
      {
        // A field key can hold several errors, and each one becomes its own line of the form
        // "Validation (key): message".
        foreach (var error in ModelState)
          foreach (var modelError in error.Value.Errors) msg.AppendMessage($"Validation ({error.Key}): {modelError.ErrorMessage}");
        ViewBag.AppMessage = msg.ToHtmlError();
      }

      // The list is reloaded after the save so it shows the change, and it is rendered on failure
      // too so the banner has somewhere to appear.
      List<CategoryModel> viewModel = await DorroRel.Repository.Archiving.Documents.Categories.ListAllAsync();
      return PartialView("_CategoriesList", viewModel);
    }
  }
}
