using System.Collections.Generic;
using DorroRel.Areas.Archiving.Models;

namespace DorroRel.Areas.Archiving.ViewModels.Documents {
    /// <summary>
    /// The latest documents with the display name of each category ID.
    /// </summary>
    public class Index_ViewModel {
        public List<DocumentModel> Documents { get; set; } = new List<DocumentModel>();
        public Dictionary<short, string> CategoryNames { get; set; } = new Dictionary<short, string>();
    }
}
