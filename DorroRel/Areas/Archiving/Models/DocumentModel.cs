using System;

namespace DorroRel.Areas.Archiving.Models {
    /// <summary>
    /// One archived document; ID stays null until the record is stored.
    /// </summary>
    public class DocumentModel {
        public long? ID { get; set; }
        public string Title { get; set; }
        public string ExternalUrl { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? ExpiringDate { get; set; }
        public DateTime? ClosingDate { get; set; }
        public string ExternalID { get; set; }
        public short? CategoryID { get; set; }
        public DocumentStatus Status { get; set; } = DocumentStatus.Active;
        public DateTime AddedOn { get; set; } = DateTime.Now;
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;


        #region [ Dynamic Types ]

        /// <summary>
        /// Document category; each category name is split into sub-categories.
        /// </summary>
        public class CategoryModel {
            public short? ID { get; set; }
            public string Name { get; set; }
            public string SubCategory { get; set; }
            public string UpdatedBy { get; set; }
            public DateTime UpdatedOn { get; set; } = DateTime.Now;
        }

        #endregion
    }
}
