/*
 * Holds one contact entry for a person, with an optional SiteID. Type and Status both start as
 * NotSet, and UpdatedOn starts as local construction time.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class PersContactModel {
        public long? ID { get; set; }
        public int PersonID { get; set; }
        public int? SiteID { get; set; }
        public ContactType Type { get; set; } = ContactType.NotSet;
        public ContactStatus Status { get; set; } = ContactStatus.NotSet;
        public string Contact { get; set; }
        public string Comments { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;
    }
}
