using System.Collections.Generic;

namespace DorroRel.Areas.Archiving.ViewModels.Files {
    /// <summary>
    /// The names of the files found for a document.
    /// </summary>
    public class Index_ViewModel {
        public IEnumerable<string> FileNames { get; set; } = new List<string>();
    }
}
