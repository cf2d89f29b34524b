using DorroRel.Areas.Billing.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Billing
{
    /// <summary>
    /// Static data access for the items of an invoice; every method opens its own Database in a
    /// using block, so no connection outlives a call.
    /// </summary>
    public static class InvoiceItems {
        /// <summary>
        /// Lists the items of one invoice in the order they were added; an empty list when there are none.
        /// </summary>
        public async static Task<List<InvoiceItemModel>> ListAsync(int invoiceID) {
            List<InvoiceItemModel> list = new List<InvoiceItemModel>();
            InvoiceItemModel invoiceItem;
            using(Database db = new Database()) {
                db.AddParam("@InvoiceID",SqlDbType.Int).Value = invoiceID;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Invoice_Items_Grid_1", true)) {
                    while (await rdrReader.ReadAsync()) {
                        invoiceItem = new InvoiceItemModel();
                        invoiceItem.ID = (long) rdrReader["Item_ID"];
                        invoiceItem.Name = (string) rdrReader["Item_Name"];
                        if (rdrReader["Unit_Measure"] != DBNull.Value) invoiceItem.UnitMeasure = (string) rdrReader["Unit_Measure"];
                        invoiceItem.Quantity = (decimal) rdrReader["Quantity"];
                        invoiceItem.UnitPrice = (decimal) rdrReader["Unit_Price"];
                        invoiceItem.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) invoiceItem.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(invoiceItem);
                    }
                }
            }
            return list;
        }
    }
}
