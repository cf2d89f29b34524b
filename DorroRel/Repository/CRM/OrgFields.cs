/*
 * Stores and loads organisation field definitions as OrgFieldModel objects through stored
 * procedures run by the Database helper. Each method opens its own Database in a using block, adds
 * parameters, runs one procedure, and maps reader columns onto model properties, so no state is
 * shared between calls. Save chooses update or insert by whether the model already has an ID, and
 * after an insert it writes the new ID back into the model. Each synchronous method has an async
 * twin that sends the same parameters and maps the same columns.
 */
using DorroRel.Areas.CRM.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.CRM
{
    public static class OrgFields {
        /// <summary>
        /// Returns true only when SaveRecord reports a count above zero. An update that touches no
        /// row therefore returns false rather than throwing.
        /// </summary>
        public static bool Save(OrgFieldModel orgField) {
            bool success = false;
            using(Database db = new Database()) {
                if (orgField.ID.HasValue) {
                    // The ID goes out as SmallInt to match the short model ID. A model with ID 42
                    // is sent as 42 and identifies the row to update.
                    db.AddParam("@FieldID",SqlDbType.SmallInt).Value = orgField.ID.Value;
                    db.AddParam("@FieldCategory",SqlDbType.NVarChar,64).Value = orgField.Category;
                    db.AddParam("@FieldName",SqlDbType.NVarChar,64).Value = orgField.Name;
                    db.AddParam("@FieldComments",SqlDbType.NText).Value = orgField.Comments;
                    db.AddParam("@IsUnique",SqlDbType.Bit).Value = orgField.IsUnique;
                    db.AddParam("@IsRetired",SqlDbType.Bit).Value = orgField.IsRetired;
                    // The enum's underlying type is byte, stored as a TinyInt.
                    db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = (byte) orgField.FieldType;
                    // The update and insert calls pass different second arguments to SaveRecord,
                    // so keep each call as it is when editing either branch.
                    if (db.SaveRecord("CRM.Orgs_Field_Names_Upd",true) > 0) success = true;
                } else {
                    // The output parameter gets no value here, because the insert procedure fills
                    // it. It must be added before SaveRecord runs so that its value can be read
                    // back afterwards.
                    db.AddParam("@FieldID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                    db.AddParam("@FieldCategory",SqlDbType.NVarChar,64).Value = orgField.Category;
                    db.AddParam("@FieldName",SqlDbType.NVarChar,64).Value = orgField.Name;
                    db.AddParam("@FieldComments",SqlDbType.NText).Value = orgField.Comments;
                    db.AddParam("@IsUnique",SqlDbType.Bit).Value = orgField.IsUnique;
                    db.AddParam("@IsRetired",SqlDbType.Bit).Value = orgField.IsRetired;
                    db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = (byte) orgField.FieldType;
                    if (db.SaveRecord("CRM.Orgs_Field_Names_Ins",false) > 0) success = true;
                    // The ID is read only after a successful insert, so a failed insert leaves the
                    // model's ID null. The direct cast to short expects the output value to come
                    // back as a boxed short.
                    if (success) orgField.ID = (short) db.Params["@FieldID"].Value;
                }
            }
            // When a branch reports zero rows, the model is returned unchanged and false is
            // returned.
            return success;
        }

        /// <summary>
        /// Follows the same update-or-insert rule as Save, awaiting SaveRecordAsync instead.
        /// </summary>
        public async static Task<bool> SaveAsync(OrgFieldModel orgField) {
            bool success = false;
            using(Database db = new Database()) {
                if (orgField.ID.HasValue) {
                    db.AddParam("@FieldID",SqlDbType.SmallInt).Value = orgField.ID.Value;
                    db.AddParam("@FieldCategory",SqlDbType.NVarChar,64).Value = orgField.Category;
                    db.AddParam("@FieldName",SqlDbType.NVarChar,64).Value = orgField.Name;
                    db.AddParam("@FieldComments",SqlDbType.NText).Value = orgField.Comments;
                    db.AddParam("@IsUnique",SqlDbType.Bit).Value = orgField.IsUnique;
                    db.AddParam("@IsRetired",SqlDbType.Bit).Value = orgField.IsRetired;
                    db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = (byte) orgField.FieldType;
                    if (await db.SaveRecordAsync("CRM.Orgs_Field_Names_Upd",true) > 0) success = true;
                } else {
                    db.AddParam("@FieldID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                    db.AddParam("@FieldCategory",SqlDbType.NVarChar,64).Value = orgField.Category;
                    db.AddParam("@FieldName",SqlDbType.NVarChar,64).Value = orgField.Name;
                    db.AddParam("@FieldComments",SqlDbType.NText).Value = orgField.Comments;
                    db.AddParam("@IsUnique",SqlDbType.Bit).Value = orgField.IsUnique;
                    db.AddParam("@IsRetired",SqlDbType.Bit).Value = orgField.IsRetired;
                    db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = (byte) orgField.FieldType;
                    if (await db.SaveRecordAsync("CRM.Orgs_Field_Names_Ins",false) > 0) success = true;
                    // The new ID is set on the caller's model before the task completes, so it is
                    // visible once the await returns.
                    if (success) orgField.ID = (short) db.Params["@FieldID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// Returns null when the procedure yields no row. Only the first row is read, and any
        /// further rows are ignored.
        /// </summary>
        public static OrgFieldModel Retrieve(short orgFieldID) {
            OrgFieldModel orgField = null;
            using(Database db = new Database()) {
                db.AddParam("@FieldID", SqlDbType.SmallInt).Value = orgFieldID;
                using(SqlDataReader rdrReader = db.GetSqlDataReader("CRM.Orgs_Field_Names_Sel", true))
                {
                    if (rdrReader.Read()) {
                        orgField = new OrgFieldModel();
                        // Field_ID is cast without a DBNull check, so a null ID column would throw
                        // InvalidCastException.
                        orgField.ID = (short?) rdrReader["Field_ID"];
                        // Category and Comments are the only columns checked for DBNull, and a
                        // null leaves the property at its default. Name, the two flags and the
                        // type ID are cast directly, so a DBNull in any of them throws.
                        if (rdrReader["Field_Category"] != DBNull.Value) orgField.Category = (string) rdrReader["Field_Category"];
                        orgField.Name = (string) rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) orgField.Comments = (string) rdrReader["Field_Comments"];
                        orgField.IsUnique = (bool) rdrReader["Is_Unique"];
                        orgField.IsRetired = (bool) rdrReader["Is_Retired"];
                        // The column arrives as a byte, the enum's underlying type.
                        orgField.FieldType = (FieldType) (byte) rdrReader["Field_Type_ID"];
                    }
                }
            }
            // Stays null when no row matched the requested ID.
            return orgField;
        }

        /// <summary>
        /// Mirrors Retrieve, with the same null-on-no-row result and the same column rules, using
        /// ReadAsync for the row.
        /// </summary>
        public static async Task<OrgFieldModel> RetrieveAsync(short orgFieldID) {
            OrgFieldModel entity = null;
            using(Database db = new Database()) {
                db.AddParam("@FieldID", SqlDbType.SmallInt).Value = orgFieldID;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Field_Names_Sel", true))
                {
                    if (await rdrReader.ReadAsync()) {
                        entity = new OrgFieldModel();
                        entity.ID = (short?) rdrReader["Field_ID"];
                        if (rdrReader["Field_Category"] != DBNull.Value) entity.Category = (string) rdrReader["Field_Category"];
                        entity.Name = (string) rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) entity.Comments = (string) rdrReader["Field_Comments"];
                        entity.IsUnique = (bool) rdrReader["Is_Unique"];
                        entity.IsRetired = (bool) rdrReader["Is_Retired"];
                        entity.FieldType = (FieldType) (byte) rdrReader["Field_Type_ID"];
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// Needs a concrete field type, sent as its byte value. Every row returned by the procedure
        /// becomes one model, and an empty result gives an empty list, never null.
        /// </summary>
        public static List<OrgFieldModel> List(FieldType typeOfField) {
            List< OrgFieldModel > list = new List<OrgFieldModel>();
            // Declared once outside the loop, but each row assigns a fresh instance, so the list
            // never holds the same object twice.
            OrgFieldModel orgField;
            using(Database db = new Database()) {
                db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = (byte) typeOfField;
                using(SqlDataReader rdrReader = db.GetSqlDataReader("CRM.Orgs_Field_Names_Grid_2", true)) {
                    while (rdrReader.Read()) {
                        // A new model per row matters. Reusing one instance would fill the list
                        // with references to a single object holding the last row's values.
                        orgField = new OrgFieldModel();
                        orgField.ID = (short?) rdrReader["Field_ID"];
                        if (rdrReader["Field_Category"] != DBNull.Value) orgField.Category = (string) rdrReader["Field_Category"];
                        orgField.Name = (string) rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) orgField.Comments = (string) rdrReader["Field_Comments"];
                        orgField.IsUnique = (bool) rdrReader["Is_Unique"];
                        orgField.IsRetired = (bool) rdrReader["Is_Retired"];
                        orgField.FieldType = (FieldType) (byte) rdrReader["Field_Type_ID"];
                        list.Add(orgField);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Async twin of List, sending the same required type filter and following the same per-row
        /// mapping and empty-list behaviour.
        /// </summary>
        public async static Task<List<OrgFieldModel>> ListAsync(FieldType typeOfField) {
            List< OrgFieldModel > list = new List<OrgFieldModel>();
            OrgFieldModel orgField;
            using(Database db = new Database()) {
                db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = (byte) typeOfField;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Field_Names_Grid_2", true)) {
                    while (await rdrReader.ReadAsync()) {
                        orgField = new OrgFieldModel();
                        orgField.ID = (short?) rdrReader["Field_ID"];
                        if (rdrReader["Field_Category"] != DBNull.Value) orgField.Category = (string) rdrReader["Field_Category"];
                        orgField.Name = (string) rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) orgField.Comments = (string) rdrReader["Field_Comments"];
                        orgField.IsUnique = (bool) rdrReader["Is_Unique"];
                        orgField.IsRetired = (bool) rdrReader["Is_Retired"];
                        orgField.FieldType = (FieldType) (byte) rdrReader["Field_Type_ID"];
                        list.Add(orgField);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Takes an optional type. A null type is sent as DBNull instead of a byte, and the
        /// procedure decides what a null filter returns.
        /// </summary>
        public static List<OrgFieldModel> ListAll(FieldType? typeOfField = null) {
            List<OrgFieldModel> list = new List<OrgFieldModel>();
            OrgFieldModel orgField;
            using(Database db = new Database()) {
                // The cast to object gives both branches of the conditional a common type, since
                // byte and DBNull have none. A type whose underlying value is 3 is sent as the
                // boxed byte 3, and null is sent as DBNull.Value.
                db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = typeOfField.HasValue ? (object) (byte) typeOfField.Value : DBNull.Value;
                using(SqlDataReader rdrReader = db.GetSqlDataReader("CRM.Orgs_Field_Names_Grid_1", true)) {
                    while (rdrReader.Read()) {
                        orgField = new OrgFieldModel();
                        orgField.ID = (short?) rdrReader["Field_ID"];
                        if (rdrReader["Field_Category"] != DBNull.Value) orgField.Category = (string) rdrReader["Field_Category"];
                        orgField.Name = (string) rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) orgField.Comments = (string) rdrReader["Field_Comments"];
                        orgField.IsUnique = (bool) rdrReader["Is_Unique"];
                        orgField.IsRetired = (bool) rdrReader["Is_Retired"];
                        orgField.FieldType = (FieldType) (byte) rdrReader["Field_Type_ID"];
                        list.Add(orgField);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Async twin of ListAll, with the same optional filter and the same DBNull handling for a
        /// null type.
        /// </summary>
        public async static Task<List<OrgFieldModel>> ListAllAsync(FieldType? typeOfField = null)
        {
            List<OrgFieldModel> list = new List<OrgFieldModel>();
            OrgFieldModel orgField;
            using(Database db = new Database()) {
                // Same boxing rule as in ListAll, because a SqlDbType.TinyInt parameter cannot
                // take a null byte directly.
                db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = typeOfField.HasValue ? (object) (byte) typeOfField.Value : DBNull.Value;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Field_Names_Grid_1", true)) {
                    while (await rdrReader.ReadAsync()) {
                        orgField = new OrgFieldModel();
                        orgField.ID = (short?) rdrReader["Field_ID"];
                        if (rdrReader["Field_Category"] != DBNull.Value) orgField.Category = (string) rdrReader["Field_Category"];
                        orgField.Name = (string) rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) orgField.Comments = (string) rdrReader["Field_Comments"];
                        orgField.IsUnique = (bool) rdrReader["Is_Unique"];
                        orgField.IsRetired = (bool) rdrReader["Is_Retired"];
                        orgField.FieldType = (FieldType) (byte) rdrReader["Field_Type_ID"];
                        list.Add(orgField);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Reads only the first column of each row, whatever its name. The optional type filter is
        /// sent the same way as in ListAll.
        /// </summary>
        public static List<string> ListCategories(FieldType? typeOfField) {
            List<string> list = new List<string>();
            using(Database db = new Database()) {
                db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = typeOfField.HasValue ? (object) (byte) typeOfField.Value : DBNull.Value;
                using(SqlDataReader rdrReader = db.GetSqlDataReader("CRM.Orgs_Field_Names_Grid_3", true)) {
                    while (rdrReader.Read()) {
                        // DBNull values are skipped, so the list can hold fewer entries than rows
                        // returned. No de-duplication happens here, so repeated values from the
                        // procedure stay repeated.
                        if (rdrReader[0] != DBNull.Value) list.Add((string) rdrReader[0]);
                    }
                }
            }
            // Returns an empty list, not null, when the procedure yields no non-null values.
            return list;
        }

        /// <summary>
        /// Async twin of ListCategories, following the same first-column, null-skipping rule for
        /// every row.
        /// </summary>
        public async static Task<List<string>> ListCategoriesAsync(FieldType? typeOfField) {
            List<string> list = new List<string>();
            using(Database db = new Database()) {
                db.AddParam("@FieldTypeID",SqlDbType.TinyInt).Value = typeOfField.HasValue ? (object) (byte) typeOfField.Value : DBNull.Value;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Field_Names_Grid_3", true)) {
                    while (await rdrReader.ReadAsync()) {
                        // Same DBNull skip as the synchronous version, so null category values
                        // never reach the list.
                        if (rdrReader[0] != DBNull.Value) list.Add((string) rdrReader[0]);
                    }
                }
            }
            return list;
        }
    }
}
