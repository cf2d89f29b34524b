namespace DorroRel.Areas.TimeSheet.Models {
    /// <summary>
    /// Stage of a project; stored as a TinyInt.
    /// </summary>
    public enum ProjectStatus : byte {
        Planned = 0,
        InProgress = 1,
        OnHold = 2,
        Completed = 3,
        Cancelled = 4
    }
}
