using DorroRel.Areas.Archiving.ViewModels.Files;
using Microsoft.AspNetCore.Mvc;
using Norvitor.Utils;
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
      return View(ListFiles(DocumentID));
    }

    /// <summary>
    /// One file of the document, downloaded; 404 when the folder holds no file by that name.
    /// </summary>
    public ActionResult DocumentFile(long DocumentID, string FileName)
    {
      string path = DocumentFilePath(DocumentID, FileName);
      if (!System.IO.File.Exists(path)) return NotFound();
      return PhysicalFile(path, "application/octet-stream", Path.GetFileName(path));
    }

    /// <summary>
    /// Renames a file of the document within its folder; answers with the list, and with a
    /// message when the new name is empty, taken or would leave the folder.
    /// </summary>
    [HttpPost]
    [ValidateAntiForgeryToken]
    public PartialViewResult RenameFile(long DocumentID, string FileName, string NewFileName)
    {
      string folder = Path.GetFullPath(DocumentFolder(DocumentID));
      string from = DocumentFilePath(DocumentID, FileName);
      string to = string.IsNullOrWhiteSpace(NewFileName) ? null : Path.GetFullPath(Path.Combine(folder, NewFileName));
      AppMessage msg = new AppMessage();
      if (to == null) msg.AppendMessage("Enter the new name of the file.");
      else if (Path.GetDirectoryName(to) != folder) msg.AppendMessage("The new name must stay in the document's folder.");
      else if (System.IO.File.Exists(to) || Directory.Exists(to)) msg.AppendMessage("The document already has a file named " + NewFileName + ".");
      else if (!System.IO.File.Exists(from)) msg.AppendMessage("The file to rename was not found.");
      else System.IO.File.Move(from, to);
      if (msg.Count > 0) ViewBag.AppMessage = msg.ToHtmlError();
      return PartialView("LinkDocuments", ListFiles(DocumentID));
    }

    /// <summary>
    /// Deletes a file of the document; answers with the list.
    /// </summary>
    [HttpDelete]
    [ValidateAntiForgeryToken]
    public PartialViewResult DeleteFile(long DocumentID, string FileName)
    {
      string path = DocumentFilePath(DocumentID, FileName);
      if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
      return PartialView("LinkDocuments", ListFiles(DocumentID));
    }

    private static string DocumentFolder(long DocumentID)
    {
      return Path.Combine(App.PhysicalDirSourceRoot, App.Settings["Archiving.Documents-Folder"], DocumentID.ToString());
    }

    /// <summary>
    /// The named file in the document's folder: any folder part of the name is dropped.
    /// </summary>
    private static string DocumentFilePath(long DocumentID, string FileName)
    {
      return Path.Combine(DocumentFolder(DocumentID), Path.GetFileName(FileName ?? ""));
    }

    private static Index_ViewModel ListFiles(long DocumentID)
    {
      Index_ViewModel viewModel = new Index_ViewModel();
      string folder = DocumentFolder(DocumentID);
      if (Directory.Exists(folder))
        viewModel.FileNames = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToList();
      return viewModel;
    }
  }
}
