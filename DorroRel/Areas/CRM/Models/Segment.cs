/*
 * Plain segment record with a non-nullable byte ID, a name and a comment.
 */
namespace DorroRel.Areas.CRM.Models {
    public class Segment {
        public byte ID { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
    }
}
