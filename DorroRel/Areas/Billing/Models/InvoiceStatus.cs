namespace DorroRel.Areas.Billing.Models {
    /// <summary>
    /// Where an invoice is in its life; stored as a TinyInt.
    /// </summary>
    public enum InvoiceStatus : byte {
        Draft = 0,
        Validated = 1,
        Paid = 2,
        Cancelled = 3
    }
}
