namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// Kind of a contact entry; stored as a TinyInt, NotSet (0) until one is given.
    /// </summary>
    public enum ContactType : byte {
        NotSet = 0,
        Phone = 1,
        Mobile = 2,
        Fax = 3,
        Email = 4,
        WebPage = 5,
        SkypeAlias = 6,
        Chat = 7,
        Residence = 8,
        Other = 9
    }
}
