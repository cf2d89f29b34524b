/*
 * Reads archived documents and their categories from stored procedures into model objects, and
 * inserts or updates categories. Each method creates a Database, adds any parameters, and then
 * either reads rows with a SqlDataReader or runs a save procedure. Nullable columns are checked
 * against DBNull before they are cast; all other columns are cast directly. Saving picks update or
 * insert by whether the category already has an ID, and after an insert it writes the output key
 * back into the caller's model object. No state is kept between calls.
 */
using DorroRel.Areas.Archiving.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Archiving
{
    /// <summary>
    /// Static data access for archived documents and their categories; every method opens its own
    /// Database in a using block, so no connection outlives a call.
    /// </summary>
    public static class Documents {
        /// <summary>
        /// Lists the most recently added documents, newest first, at most maxNumRows of them; an
        /// empty list when there are none.
        /// </summary>
        public async static Task<List<DocumentModel>> ListLatestAsync(short maxNumRows) {
            // The list is created before the query, so a result with no rows still returns an
            // empty list, not null.
            List<DocumentModel> list = new List<DocumentModel>();
            DocumentModel document;
            // Disposing in this order closes the reader first and then the Database.
            using(Database db = new Database()) {
                // The short argument is sent as SmallInt; for example, 20 asks the procedure for
                // up to 20 rows.
                db.AddParam("@MaxNumRows",SqlDbType.SmallInt).Value = maxNumRows;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Archiving.Documents_Grid_1", true)) {
                    // Each row gets a new DocumentModel, so the list entries are separate objects
                    // even though one variable is reused.
                    while (await rdrReader.ReadAsync()) {
                        document = new DocumentModel();
                        // Columns read without a DBNull check must never be null. An unboxing cast
                        // throws InvalidCastException on DBNull, and also when the column's type
                        // differs from the cast, for example an int column cast to long.
                        document.ID = (long) rdrReader["Document_ID"];
                        document.Title = (string) rdrReader["Title"];
                        // When a guarded column is null, the property keeps whatever value a new
                        // DocumentModel starts with.
                        if (rdrReader["External_URL"] != DBNull.Value) document.ExternalUrl = (string) rdrReader["External_URL"];
                        document.DocumentDate = (DateTime) rdrReader["Document_Date"];
                        if (rdrReader["Expiring_Date"] != DBNull.Value) document.ExpiringDate = (DateTime) rdrReader["Expiring_Date"];
                        if (rdrReader["Closing_Date"] != DBNull.Value) document.ClosingDate = (DateTime) rdrReader["Closing_Date"];
                        if (rdrReader["External_ID"] != DBNull.Value) document.ExternalID = (string) rdrReader["External_ID"];
                        // Unboxing to short works only if the column is a smallint.
                        if (rdrReader["Category_ID"] != DBNull.Value) document.CategoryID = (short) rdrReader["Category_ID"];
                        // The column arrives as a byte and is unboxed to byte before the enum cast.
                        if (rdrReader["Document_Status_ID"] != DBNull.Value) document.Status = (DocumentStatus) (byte) rdrReader["Document_Status_ID"];
                        document.AddedOn = (DateTime) rdrReader["Added_On"];
                        document.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) document.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(document);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Document categories, each a category name with one sub-category.
        /// </summary>
        public static class Categories {
            /// <summary>
            /// Lists every category; an empty list when there are none.
            /// </summary>
            public async static Task<List<DocumentModel.CategoryModel>> ListAllAsync() {
                // Starts empty, so a procedure that returns no rows gives an empty list.
                List<DocumentModel.CategoryModel> list = new List<DocumentModel.CategoryModel>();
                DocumentModel.CategoryModel category;
                using(Database db = new Database()) {
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Archiving.Document_Categories_Grid_1", true)) {
                        while (await rdrReader.ReadAsync()) {
                            category = new DocumentModel.CategoryModel();
                            // Casting to short? still throws on DBNull, so Category_ID is expected
                            // to be non-null.
                            category.ID = (short?) rdrReader["Category_ID"];
                            category.Name = (string) rdrReader["Category_Name"];
                            if (rdrReader["Sub_Category"] != DBNull.Value) category.SubCategory = (string) rdrReader["Sub_Category"];
                            category.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != DBNull.Value) category.UpdatedBy = (string) rdrReader["Updated_By"];
                            list.Add(category);
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Returns null when no row matches the ID.
            /// </summary>
            public async static Task<DocumentModel.CategoryModel> RetrieveAsync(short categoryID) {
                // Stays null unless a row is read, which gives the not-found result.
                DocumentModel.CategoryModel entity = null;
                using(Database db = new Database()) {
                    db.AddParam("@CategoryID",SqlDbType.SmallInt).Value = categoryID;
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Archiving.Document_Categories_Sel", true)) {
                        // Uses if rather than while, so only the first row is mapped and any
                        // further rows are ignored.
                        if (await rdrReader.ReadAsync()) {
                            entity = new DocumentModel.CategoryModel();
                            entity.ID = (short?) rdrReader["Category_ID"];
                            entity.Name = (string) rdrReader["Category_Name"];
                            if (rdrReader["Sub_Category"] != DBNull.Value) entity.SubCategory = (string) rdrReader["Sub_Category"];
                            entity.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != DBNull.Value) entity.UpdatedBy = (string) rdrReader["Updated_By"];
                        }
                    }
                }
                return entity;
            }

            /// <summary>
            /// Updates the category when its ID is set, otherwise inserts it and fills in the new
            /// ID; true when the database reports a change.
            /// </summary>
            public async static Task<bool> SaveAsync(DocumentModel.CategoryModel category) {
                bool success = false;
                using(Database db = new Database()) {
                    // Any ID value, including 0, takes the update path. For example, ID 5 updates
                    // row 5, while a null ID inserts a new row.
                    if (category.ID.HasValue) {
                        db.AddParam("@CategoryID",SqlDbType.SmallInt).Value = category.ID.Value;
                        db.AddParam("@CategoryName",SqlDbType.NVarChar,64).Value = category.Name;
                        db.AddParam("@SubCategory",SqlDbType.NVarChar,64).Value = category.SubCategory;
                        // A SmallDateTime holds only minutes and covers roughly 1900 to 2079. A
                        // default DateTime (year 1) is out of range and fails when sent.
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = category.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = category.UpdatedBy;
                        // A count of zero or less, such as when no row has this ID, leaves success
                        // false.
                        if (await db.SaveRecordAsync("Archiving.Document_Categories_Upd",true) > 0) success = true;
                    } else {
                        // No value is sent here; the insert procedure fills this output parameter
                        // with the new key.
                        db.AddParam("@CategoryID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                        db.AddParam("@CategoryName",SqlDbType.NVarChar,64).Value = category.Name;
                        db.AddParam("@SubCategory",SqlDbType.NVarChar,64).Value = category.SubCategory;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = category.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = category.UpdatedBy;
                        // Name, SubCategory and the audit fields are sent the same way as in the
                        // update branch.
                        if (await db.SaveRecordAsync("Archiving.Document_Categories_Ins",false) > 0) success = true;
                        // The new key is read only once success is known.
                        if (success) category.ID = (short) db.Params["@CategoryID"].Value;
                    }
                }
                // On failure the category's ID stays null, so saving the same model again tries
                // another insert.
                return success;
            }
        }
    }
}
