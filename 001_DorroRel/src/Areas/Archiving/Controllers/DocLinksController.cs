using DorroRel.Areas.Archiving.ViewModels.Files;
using Microsoft.AspNetCore.Mvc;
using System.IO;
using System.Linq;

namespace DorroRel.Areas.Archiving.Controllers
{
  [Area("Archiving")]
  public class DocLinksController : Controller
  {
    /// <summary>
    /// The files stored for one document: a sub-folder named by the document ID in the folder of
    /// the setting Archiving.Documents-Folder (relative to the content root unless absolute).
    /// </summary>
    public ViewResult LinkDocuments(long DocumentID)
    {
      ViewData["Title"] = "Document files";
      Index_ViewModel viewModel = new Index_ViewModel();
      string folder = Path.Combine(App.PhysicalDirSourceRoot, App.Settings["Archiving.Documents-Folder"], DocumentID.ToString());
      if (Directory.Exists(folder))
        viewModel.FileNames = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToList();
      return View(viewModel);
    }
  }
}
