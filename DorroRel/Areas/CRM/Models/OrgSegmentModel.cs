/*
 * Holds one organization segment, with a nullable byte ID, a name, comments and an organization
 * count.
 */
namespace DorroRel.Areas.CRM.Models {
    public class OrgSegmentModel {
        public byte? ID { get; set; }
        public string Name { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Derived
        /// </summary>
        public int OrgsCount { get; set; }
    }
}
