using System;
using DorroRel.Areas.CRM.Models;

namespace DorroRel.Areas.TimeSheet.Models {
    /// <summary>
    /// One time-sheet activity, on a project or straight for a customer; ID stays null until the
    /// record is stored.
    /// </summary>
    public class ActivityModel {
        public long? ID { get; set; }
        public int? ProjectID { get; set; }
        public int? OrganizationID { get; set; }
        public int? PersonID { get; set; }
        public string CustomerName { get; set; }
        public string EndCustomer { get; set; }
        public string ProjectTitle { get; set; }
        /// <summary>
        /// Same statuses as the CRM activities; NotSet until one is given.
        /// </summary>
        public ActivityStatus Status { get; set; } = ActivityStatus.NotSet;
        public short? ActivityTypeID { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public DateTime ScheduledStart { get; set; }
        public DateTime ScheduledEnd { get; set; }
        public DateTime? AssignedOn { get; set; }
        public string AssignedTo { get; set; }
        public DateTime? DeadlineOn { get; set; }
        public DateTime? StartedOn { get; set; }
        public DateTime? EndedOn { get; set; }
        public DateTime? ReminderOn { get; set; }
        public string RequestedBy { get; set; }
        public string RequestingDepartment { get; set; }
        public string CompletedBy { get; set; }
        public string LoggedBy { get; set; }
        public bool Billable { get; set; } = false;
        /// <summary>
        /// Plain string of invoice IDs, not parsed.
        /// </summary>
        public string InvoiceIDs { get; set; }
        /// <summary>
        /// Stored as whole minutes.
        /// </summary>
        public TimeSpan? Duration { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;


        #region [ Dynamic Types ]

        /// <summary>
        /// Activity type, grouped by category.
        /// </summary>
        public class ActivityTypeModel {
            public short? ID { get; set; }
            public string Name { get; set; }
            public string Category { get; set; }
            public string UpdatedBy { get; set; }
            public DateTime UpdatedOn { get; set; } = DateTime.Now;
        }

        #endregion
    }
}
