namespace DorroRel.Areas.Archiving.Models {
    /// <summary>
    /// State of an archived document; stored as a TinyInt.
    /// </summary>
    public enum DocumentStatus : byte {
        Active = 0,
        Expired = 1,
        Closed = 2
    }
}
