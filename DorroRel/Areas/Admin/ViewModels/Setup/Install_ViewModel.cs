/*
 * Lists the T-SQL script folders and files found on disk for the setup install page.
 */
using System.Collections.Generic;
using System.IO;

namespace DorroRel.Areas.Admin.ViewModels.Setup
{
  public class Install_ViewModel
  {
    public List<DirectoryInfo> TSQL_Script_Folders { get; set; }
    public List<FileInfo> TSQL_Script_Files { get; set; }

  }
}
