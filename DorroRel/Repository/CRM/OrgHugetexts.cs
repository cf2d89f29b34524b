/*
 * Saves, lists and deletes an organisation's large text field values through CRM stored
 * procedures, keyed by a BigInt record ID. SaveAsync updates or inserts depending on whether the
 * model has an ID. ListAsync returns every value of one organisation, joined with its field's
 * category and name. DeleteAsync removes one value by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using DorroRel.Areas.CRM.Models;
using DorroRel.Sql;

namespace DorroRel.Repository.CRM
{
    /// <summary>
    /// The formatted text (HTML) values of organisations.
    /// </summary>
    public static class OrgHugetexts
    {
        /// <summary>
        /// A null ID inserts and receives the new key; any value updates. True only when the
        /// procedure reports affected rows.
        /// </summary>
        public static async Task<bool> SaveAsync(OrgHugetextModel orgHugetext)
        {
            bool success = false;
            using (Database db = new Database())
            {
                // The update sends no OrganizationID, so a value stays with the organisation it
                // was inserted for; changing the model's OrganizationID has no effect here.
                if (orgHugetext.ID.HasValue)
                {
                    db.AddParam("@RecordID", SqlDbType.BigInt).Value = orgHugetext.ID.Value;
                    db.AddParam("@FieldID", SqlDbType.SmallInt).Value = orgHugetext.FieldID;
                    // The value goes as NText with no size given, unlike the 128-character
                    // UpdatedBy.
                    db.AddParam("@FieldValue", SqlDbType.NText).Value = orgHugetext.Value;
                    // UpdatedOn comes from the model rather than the clock, so the caller must set
                    // it before saving.
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = orgHugetext.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = orgHugetext.UpdatedBy;
                    if (await db.SaveRecordAsync("CRM.Orgs_Hugetext_Fields_Upd", true) > 0) success = true;
                }
                else
                {
                    db.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                    db.AddParam("@OrganizationID", SqlDbType.Int).Value = orgHugetext.OrganizationID;
                    db.AddParam("@FieldID", SqlDbType.SmallInt).Value = orgHugetext.FieldID;
                    db.AddParam("@FieldValue", SqlDbType.NText).Value = orgHugetext.Value;
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = orgHugetext.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = orgHugetext.UpdatedBy;
                    if (await db.SaveRecordAsync("CRM.Orgs_Hugetext_Fields_Ins", false) > 0) success = true;
                    // The output is cast to long to match BigInt, and only after a positive count,
                    // so a failed insert leaves the ID null.
                    if (success) orgHugetext.ID = (long)db.Params["@RecordID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// The organisation's values with their field's category and name; an empty list, never null.
        /// </summary>
        public static async Task<List<OrgHugetextModel>> ListAsync(int organizationID)
        {
            List<OrgHugetextModel> list = new List<OrgHugetextModel>();
            OrgHugetextModel item;
            using (Database db = new Database())
            {
                db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;
                using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Hugetext_Fields_Grid_1", true))
                    while (await rdrReader.ReadAsync())
                    {
                        item = new OrgHugetextModel();
                        // Record_ID, Organization_ID, Field_ID, Field_Name, Field_Value and
                        // Updated_On are cast without a DBNull check, so a NULL in any of them
                        // throws InvalidCastException.
                        item.ID = (long)rdrReader["Record_ID"];
                        item.OrganizationID = (int)rdrReader["Organization_ID"];
                        item.FieldID = (short)rdrReader["Field_ID"];
                        // Category is the only field column that may be NULL; it then stays null
                        // on the model.
                        if (rdrReader["Field_Category"] != DBNull.Value) item.Category = (string)rdrReader["Field_Category"];
                        item.Name = (string)rdrReader["Field_Name"];
                        item.Value = (string)rdrReader["Field_Value"];
                        item.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string)rdrReader["Updated_By"];
                        list.Add(item);
                    }
            }
            return list;
        }

        /// <summary>
        /// False when no value has this ID.
        /// </summary>
        public static async Task<bool> DeleteAsync(long recordID)
        {
            using (Database db = new Database())
            {
                db.AddParam("@RecordID", SqlDbType.BigInt).Value = recordID;
                // Returning inside the using block still disposes the Database before the caller
                // gets the result.
                return await db.DeleteRecordAsync("CRM.Orgs_Hugetext_Fields_Del", true) > 0;
            }
        }
    }
}
