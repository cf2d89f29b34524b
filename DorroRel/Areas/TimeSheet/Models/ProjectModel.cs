/*
 * Holds one timesheet project record: its customer link, category, status, scheduled and actual
 * dates, and last-update stamp, plus a nested category record.
 */
using System;

namespace DorroRel.Areas.TimeSheet.Models {
    /// <summary>
    /// One project for a customer, an organisation or a person; ID stays null until the record is
    /// stored.
    /// </summary>
    public class ProjectModel {
        public int? ID { get; set; }
        public string Title { get; set; }
        public string ProjectManager { get; set; }
        public string ContactDetails { get; set; }
        /// <summary>
        /// Both links are nullable, and nothing here requires either one; CustomerName is separate
        /// free text.
        /// </summary>
        public int? OrganizationID { get; set; }
        public int? PersonID { get; set; }
        public string CustomerName { get; set; }
        public string EndCustomer { get; set; }
        public short? CategoryID { get; set; }
        /// <summary>
        /// A new instance starts as Planned.
        /// </summary>
        public ProjectStatus Status { get; set; } = ProjectStatus.Planned;
        /// <summary>
        /// The scheduled dates are not nullable, so an unset one is DateTime.MinValue; the actual
        /// start and end stay null until set.
        /// </summary>
        public DateTime ScheduledStart { get; set; }
        public DateTime ScheduledEnd { get; set; }
        public DateTime? StartedOn { get; set; }
        public DateTime? EndedOn { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Defaults to the local time at construction, so even an unsaved instance carries a stamp.
        /// </summary>
        public DateTime UpdatedOn { get; set; } = DateTime.Now;


        #region [ Dynamic Types ]

        /// <summary>
        /// Project category.
        /// </summary>
        public class CategoryModel {
            /// <summary>
            /// A short, matching the type of CategoryID on the project.
            /// </summary>
            public short? ID { get; set; }
            public string Name { get; set; }
            public string UpdatedBy { get; set; }
            public DateTime UpdatedOn { get; set; } = DateTime.Now;
        }

        #endregion
    }
}
