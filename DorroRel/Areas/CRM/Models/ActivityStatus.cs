namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// Status of an activity; stored as a TinyInt, NotSet (0) until one is given.
    /// </summary>
    public enum ActivityStatus : byte {
        NotSet = 0
    }
}
