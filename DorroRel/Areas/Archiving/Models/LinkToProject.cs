using System;

namespace DorroRel.Areas.Archiving.Models {
    /// <summary>
    /// Links one document to one project; ID stays null until the link is stored.
    /// </summary>
    public class LinkToProject {
        public long? ID { get; set; }
        public long DocumentID { get; set; }
        public int ProjectID { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
