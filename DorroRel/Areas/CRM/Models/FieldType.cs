namespace DorroRel.Areas.CRM.Models {
    /// <summary>
    /// Kind of a custom field; stored as a TinyInt, so the values start at 1 and stay below 256.
    /// </summary>
    public enum FieldType : byte {
        Flag = 1,
        Integer = 2,
        Decimal = 3,
        String = 4,
        HugeString = 5
    }
}
