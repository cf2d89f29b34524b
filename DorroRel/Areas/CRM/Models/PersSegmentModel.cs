/*
 * Holds one person segment: a nullable byte ID, name, comments and a person count.
 */
namespace DorroRel.Areas.CRM.Models {
    public class PersSegmentModel {
        public byte? ID { get; set; }
        public string Name { get; set; }
        public string Comments { get; set; }
        public int PersCount { get; set; }
    }
}
