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
    /// Static data access for invoices, as far as the invoice lists read them; every method opens
    /// its own Database in a using block, so no connection outlives a call.
    /// </summary>
    public static class Invoices {
        /// <summary>
        /// Lists the validated invoices in one currency, or in every currency when it is null.
        /// </summary>
        public async static Task<List<InvoiceModel>> ListValidatedAsync(string currency) {
            List<InvoiceModel> list = new List<InvoiceModel>();
            using(Database db = new Database()) {
                db.AddParam("@Currency",SqlDbType.Char,3).Value = string.IsNullOrEmpty(currency) ? null : currency;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Invoices_Grid_Validated", true)) {
                    while (await rdrReader.ReadAsync()) list.Add(Read(rdrReader));
                }
            }
            return list;
        }

        /// <summary>
        /// Returns one invoice with its totals, or null when there is none with that ID.
        /// </summary>
        public async static Task<InvoiceModel> RetrieveAsync(int invoiceID) {
            InvoiceModel invoice = null;
            using(Database db = new Database()) {
                db.AddParam("@InvoiceID",SqlDbType.Int).Value = invoiceID;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Invoices_Sel", true)) {
                    if (await rdrReader.ReadAsync()) invoice = Read(rdrReader);
                }
            }
            return invoice;
        }

        private static InvoiceModel Read(SqlDataReader rdrReader) {
            InvoiceModel invoice = new InvoiceModel();
            invoice.ID = (int) rdrReader["Invoice_ID"];
            invoice.IssueDate = (DateTime) rdrReader["Issue_Date"];
            if (rdrReader["Due_Date"] != DBNull.Value) invoice.DueDate = (DateTime) rdrReader["Due_Date"];
            if (rdrReader["Accounting_ID"] != DBNull.Value) invoice.AccountingID = (string) rdrReader["Accounting_ID"];
            invoice.VATpercentage = (decimal) rdrReader["VAT_Percentage"];
            invoice.Currency = (string) rdrReader["Currency"];
            invoice.Type = (InvoiceType) (byte) rdrReader["Invoice_Type_ID"];
            invoice.Status = (InvoiceStatus) (byte) rdrReader["Invoice_Status_ID"];
            if (rdrReader["Organization_ID"] != DBNull.Value) invoice.OrganizationID = (int) rdrReader["Organization_ID"];
            if (rdrReader["Person_ID"] != DBNull.Value) invoice.PersonID = (int) rdrReader["Person_ID"];
            if (rdrReader["Customer_Name"] != DBNull.Value) invoice.CustomerName = (string) rdrReader["Customer_Name"];
            invoice.TotalValue = (decimal) rdrReader["Total_Value"];
            invoice.TotalPayed = (decimal) rdrReader["Total_Payed"];
            invoice.UpdatedOn = (DateTime) rdrReader["Updated_On"];
            if (rdrReader["Updated_By"] != DBNull.Value) invoice.UpdatedBy = (string) rdrReader["Updated_By"];
            return invoice;
        }
    }
}
