/*
 * Links one person to one organization, with a position title and an optional job type. It also
 * carries name and segment fields for both sides. The nested RelationTypeModel holds type entries
 * with category, name and a discontinued flag.
 */
using System;

namespace DorroRel.Areas.CRM.Models {
    public class RelationOrgsPersModel {
        public long? ID { get; set; }
        public int OrganizationID { get; set; }
        public int PersonID { get; set; }
        public string PositionTitle { get; set; }
        /// <summary>
        /// JobTypeID is nullable, so a link can have no job type. JobTypeName and JobTypeCategory
        /// are separate strings that are assigned on their own.
        /// </summary>
        public short? JobTypeID { get; set; }
        public string JobTypeName { get; set; }
        public string JobTypeCategory { get; set; }

        /// <summary>
        /// Derived
        /// </summary>
        public string PersFirstName { get; set; }
        public string PersLastName { get; set; }
        public string PersPrefix { get; set; }
        public string PersSuffix { get; set; }
        public string PersNicknames { get; set; }
        public string PersSegment { get; set; }
        /// <summary>
        /// PersSegmentID and OrgSegmentID are non-nullable bytes and default to 0 when not
        /// assigned.
        /// </summary>
        public byte PersSegmentID { get; set; }
        public string OrgName { get; set; }
        public string OrgPrefix { get; set; }
        public string OrgSuffix { get; set; }
        public string OrgAltnames { get; set; }
        public string OrgSegment { get; set; }
        public byte OrgSegmentID { get; set; }

        public string UpdatedBy { get; set; }
        public DateTime UpdatedOn { get; set; } = DateTime.Now;


        #region [ Dynamic Types ]

        /// <summary>
        /// Relation type entry. Unlike the activity type models, its flag is named Discontinued and
        /// is explicitly set to false.
        /// </summary>
        public class RelationTypeModel {
            public short? ID { get; set; }
            public string Category { get; set; }
            public string Name { get; set; }
            public string Comments { get; set; }
            public bool Discontinued { get; set; } = false;
            public string UpdatedBy { get; set; }
            public DateTime UpdatedOn { get; set; } = DateTime.Now;
        }

        #endregion
    }
}
