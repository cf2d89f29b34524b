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
    /// The text values of persons, and the lookups for their fields; the field definitions are
    /// shared with the other field types, so those calls go to PersFields filtered by the String type.
    /// </summary>
    public static class PersStrings
    {
        /// <summary>
        /// The field categories available for text fields.
        /// </summary>
        public static List<string> ListCategories()
        {
            return PersFields.ListCategories(FieldType.String);
        }

        /// <summary>
        /// Async twin of ListCategories.
        /// </summary>
        public static async Task<List<string>> ListCategoriesAsync()
        {
            return await PersFields.ListCategoriesAsync(FieldType.String);
        }

        /// <summary>
        /// The field names that can be given to a person as text fields.
        /// </summary>
        public static async Task<List<PersFieldModel>> ListAvailableFieldNamesAsync()
        {
            return await PersFields.ListAsync(FieldType.String);
        }

        /// <summary>
        /// A null ID inserts and receives the new key; any value updates. True only when the
        /// procedure reports affected rows.
        /// </summary>
        public static async Task<bool> SaveAsync(PersStringModel persString)
        {
            bool success = false;
            using (Database db = new Database())
            {
                if (persString.ID.HasValue)
                {
                    db.AddParam("@RecordID", SqlDbType.BigInt).Value = persString.ID.Value;
                    db.AddParam("@FieldID", SqlDbType.SmallInt).Value = persString.FieldID;
                    db.AddParam("@FieldValue", SqlDbType.NVarChar, 1024).Value = persString.Value;
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = persString.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = persString.UpdatedBy;
                    if (await db.SaveRecordAsync("CRM.Pers_String_Fields_Upd", true) > 0) success = true;
                }
                else
                {
                    db.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                    db.AddParam("@PersonID", SqlDbType.Int).Value = persString.PersonID;
                    db.AddParam("@FieldID", SqlDbType.SmallInt).Value = persString.FieldID;
                    db.AddParam("@FieldValue", SqlDbType.NVarChar, 1024).Value = persString.Value;
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = persString.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = persString.UpdatedBy;
                    if (await db.SaveRecordAsync("CRM.Pers_String_Fields_Ins", false) > 0) success = true;
                    if (success) persString.ID = (long)db.Params["@RecordID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// The person's text values with their field's category and name; an empty list, never null.
        /// </summary>
        public static async Task<List<PersStringModel>> ListAsync(int personID)
        {
            List<PersStringModel> list = new List<PersStringModel>();
            PersStringModel item;
            using (Database db = new Database())
            {
                db.AddParam("@PersonID", SqlDbType.Int).Value = personID;
                using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_String_Fields_Grid_1", true))
                    while (await rdrReader.ReadAsync())
                    {
                        item = new PersStringModel();
                        item.ID = (long)rdrReader["Record_ID"];
                        item.PersonID = (int)rdrReader["Person_ID"];
                        item.FieldID = (short)rdrReader["Field_ID"];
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
        public static async Task<bool> DeleteAsync(long persStringID)
        {
            using (Database db = new Database())
            {
                db.AddParam("@RecordID", SqlDbType.BigInt).Value = persStringID;
                return await db.DeleteRecordAsync("CRM.Pers_String_Fields_Del", true) > 0;
            }
        }
    }
}
