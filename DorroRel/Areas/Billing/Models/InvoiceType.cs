namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// Kind of invoice; stored as a TinyInt.
    /// </summary>
    public enum InvoiceType : byte {
        Invoice = 1,
        Proforma = 2,
        CreditNote = 3
    }
}
