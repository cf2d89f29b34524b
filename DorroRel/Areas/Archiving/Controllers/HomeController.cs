/*
 * Archiving home page that loads up to 100 of the latest documents. It also builds a lookup of
 * category labels keyed by ID, which the view can use to name each document's category.
 */
using static DorroRel.Areas.Archiving.Models.DocumentModel;
using DorroRel.Areas.Archiving.Normalization;
using DorroRel.Areas.Archiving.ViewModels.Documents;
using DorroRel.Repository.Archiving;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace DorroRel.Areas.Archiving.Controllers
{
  [Area("Archiving")]
  public class HomeController : Controller
  {
    public async Task<ViewResult> Index()
    {
      Index_ViewModel viewModel = new Index_ViewModel();
      viewModel.Documents = await DorroRel.Repository.Archiving.Documents.ListLatestAsync(maxNumRows: 100);
      var categories = await DocumentCategories.GetSubCategoriesAsync();
      foreach (var category in categories)
      {
        // The key is ID.Value, so a null ID throws, and a repeated ID throws on Add; the label
        // joins the two names, for example "Letters :: Incoming".
        viewModel.CategoryNames.Add(category.ID.Value, category.Name + " :: " + category.SubCategory);
      }
      return View(viewModel);
    }

  }
}
