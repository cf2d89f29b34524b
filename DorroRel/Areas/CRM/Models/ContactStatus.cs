namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// How far a contact entry or site can be trusted; stored as a TinyInt, NotSet (0) until one
    /// is given.
    /// </summary>
    public enum ContactStatus : byte {
        NotSet = 0,
        Unconfirmed = 1,
        Confirmed = 2,
        Incomplete = 3,
        HavingProblems = 4,
        ToBeChanged = 5,
        Invalid = 6,
        NonExisting = 7
    }
}
