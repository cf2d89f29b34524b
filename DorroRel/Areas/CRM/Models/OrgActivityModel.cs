/*
 * Holds one activity record for an organization: its status, type, schedule and completion times,
 * billing details and audit fields. A nested model holds activity type entries.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class OrgActivityModel {
        /// <summary>
        /// ID is nullable and starts as null, while OrganizationID and TypeID are plain numbers
        /// that start at 0.
        /// </summary>
        public long? ID { get; set; }
        public int OrganizationID { get; set; }
        /// <summary>
        /// A fresh instance has Status NotSet and IsBillable false until they are assigned.
        /// </summary>
        public ActivityStatus Status { get; set; } = ActivityStatus.NotSet;
        public string StatusComment { get; set; }
        public short TypeID { get; set; }
        public string Title { get; set; }
        public string Details { get; set; }
        public DateTime? ScheduledFor { get; set; }
        public DateTime? ReminderOn { get; set; }
        public DateTime? StartedOn { get; set; }
        public DateTime? CompletedOn { get; set; }
        public string RequestedBy { get; set; }
        public string CompletedBy { get; set; }
        public bool IsBillable { get; set; } = false;
        public string InvoiceIDs { get; set; }
        public int? DurationInMinutes { get; set; }
        public string UpdatedBy { get; set; }
        /// <summary>
        /// UpdatedOn defaults to local time (DateTime.Now) at construction, not UTC.
        /// </summary>
        public DateTime UpdatedOn { get; set; } = DateTime.Now;


        #region [ Dynamic Types ]

        /// <summary>
        /// Activity type entry with a nullable short ID. Its UpdatedOn also defaults to local
        /// construction time.
        /// </summary>
        public class ActivityTypeModel {
            public short? ID { get; set; }
            public string Name { get; set; }
            public string Category { get; set; }
            public string Comments { get; set; }
            public bool IsDiscontinued { get; set; }
            public string UpdatedBy { get; set; }
            public DateTime UpdatedOn { get; set; } = DateTime.Now;
        }

        #endregion
    }
}
