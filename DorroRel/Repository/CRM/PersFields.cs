/*
 * Reads and writes personal field definitions through stored procedures in the CRM schema. Each
 * method opens its own Sql.Database inside a using block, so nothing is shared between calls. Save
 * chooses update or insert depending on whether the model already has an ID, and a successful
 * insert writes the generated ID back into the model. Retrieve and the List methods map reader
 * rows to PersFieldModel with the same column mapping, leaving Field_Category and Field_Comments
 * unset when they are NULL. Each synchronous method has an async twin that calls the same
 * procedure with the same parameters.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using DorroRel.Areas.CRM.Models;

namespace DorroRel.Repository.CRM
{
    /// <summary>
    /// Stateless repository whose static methods each build, use and dispose their own database
    /// object, so callers can use them in any order.
    /// </summary>
    public static class PersFields
    {
        /// <summary>
        /// Updates through Pers_Field_Names_Upd when persField.ID has a value, and inserts through
        /// Pers_Field_Names_Ins when it is null. Returns true only when SaveRecord returns a number
        /// above zero; otherwise returns false and leaves the model's ID as it was.
        /// </summary>
        public static bool Save(PersFieldModel persField)
        {
            bool success = false;
            using (var db = new Sql.Database())
            {
                if (persField.ID.HasValue)
                {
                    // The update path sends the existing ID as an input; the other six parameters
                    // are the same on both paths.
                    db.AddParam("@FieldID", System.Data.SqlDbType.SmallInt).Value = persField.ID.Value;
                    db.AddParam("@FieldCategory", System.Data.SqlDbType.NVarChar, 64).Value = persField.Category;
                    db.AddParam("@FieldName", System.Data.SqlDbType.NVarChar, 64).Value = persField.Name;
                    db.AddParam("@FieldComments", System.Data.SqlDbType.NText).Value = persField.Comments;
                    db.AddParam("@IsUnique", System.Data.SqlDbType.Bit).Value = persField.IsUnique;
                    db.AddParam("@IsRetired", System.Data.SqlDbType.Bit).Value = persField.IsRetired;
                    // The enum is cast to byte to fit the TinyInt column.
                    db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)persField.FieldType;
                    if (db.SaveRecord("CRM.Pers_Field_Names_Upd", true) > 0) success = true;
                }
                else
                {
                    // No value is set here, only the Output direction, so the procedure must
                    // assign @FieldID for the new ID to come back.
                    db.AddParam("@FieldID", System.Data.SqlDbType.SmallInt).Direction = System.Data.ParameterDirection.Output;
                    db.AddParam("@FieldCategory", System.Data.SqlDbType.NVarChar, 64).Value = persField.Category;
                    db.AddParam("@FieldName", System.Data.SqlDbType.NVarChar, 64).Value = persField.Name;
                    db.AddParam("@FieldComments", System.Data.SqlDbType.NText).Value = persField.Comments;
                    db.AddParam("@IsUnique", System.Data.SqlDbType.Bit).Value = persField.IsUnique;
                    db.AddParam("@IsRetired", System.Data.SqlDbType.Bit).Value = persField.IsRetired;
                    db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)persField.FieldType;
                    // The insert call passes false as SaveRecord's second argument, while the
                    // update call passes true.
                    if (db.SaveRecord("CRM.Pers_Field_Names_Ins", false) > 0) success = true;

                    // The output is read only after a successful insert, and it goes into the
                    // model the caller passed in. The unboxing cast to short needs the returned
                    // value to be a SmallInt; for example, an output of 42 sets persField.ID to
                    // 42, so a later Save of the same model takes the update path.
                    if (success)
                        persField.ID = (short)db.Params["@FieldID"].Value;
                }
            }

            return success;
        }

        /// <summary>
        /// Same branching, parameters and ID write-back as Save, with the calls awaited. The caller
        /// sees the new ID only after the returned task completes.
        /// </summary>
        public static async Task<bool> SaveAsync(PersFieldModel persField)
        {
            bool success = false;

            using (var db = new Sql.Database())
            {
                if (persField.ID.HasValue)
                {
                    db.AddParam("@FieldID", System.Data.SqlDbType.SmallInt).Value = persField.ID.Value;
                    db.AddParam("@FieldCategory", System.Data.SqlDbType.NVarChar, 64).Value = persField.Category;
                    db.AddParam("@FieldName", System.Data.SqlDbType.NVarChar, 64).Value = persField.Name;
                    db.AddParam("@FieldComments", System.Data.SqlDbType.NText).Value = persField.Comments;
                    db.AddParam("@IsUnique", System.Data.SqlDbType.Bit).Value = persField.IsUnique;
                    db.AddParam("@IsRetired", System.Data.SqlDbType.Bit).Value = persField.IsRetired;
                    db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)persField.FieldType;
                    if (await db.SaveRecordAsync("CRM.Pers_Field_Names_Upd", true) > 0) success = true;
                }
                else
                {
                    db.AddParam("@FieldID", System.Data.SqlDbType.SmallInt).Direction = System.Data.ParameterDirection.Output;
                    db.AddParam("@FieldCategory", System.Data.SqlDbType.NVarChar, 64).Value = persField.Category;
                    db.AddParam("@FieldName", System.Data.SqlDbType.NVarChar, 64).Value = persField.Name;
                    db.AddParam("@FieldComments", System.Data.SqlDbType.NText).Value = persField.Comments;
                    db.AddParam("@IsUnique", System.Data.SqlDbType.Bit).Value = persField.IsUnique;
                    db.AddParam("@IsRetired", System.Data.SqlDbType.Bit).Value = persField.IsRetired;
                    db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)persField.FieldType;
                    if (await db.SaveRecordAsync("CRM.Pers_Field_Names_Ins", false) > 0) success = true;

                    if (success)
                        persField.ID = (short)db.Params["@FieldID"].Value;
                }
            }

            return success;
        }

        /// <summary>
        /// Fetches one definition by ID through Pers_Field_Names_Sel. Returns null when the
        /// procedure returns no row, and maps only the first row if it returns more than one.
        /// </summary>
        public static PersFieldModel Retrieve(short persFieldID)
        {
            PersFieldModel entity = null;
            using (var db = new Sql.Database())
            {
                db.AddParam("@FieldID", System.Data.SqlDbType.SmallInt).Value = persFieldID;
                var rdrReader = db.GetSqlDataReader("CRM.Pers_Field_Names_Sel", true);

                // A single Read rather than a loop, because only one record is expected.
                if (rdrReader.Read())
                {
                    entity = new PersFieldModel();
                    // These are unboxing casts, so each column's SQL type must match exactly:
                    // smallint to short, bit to bool, tinyint to byte. Field_Type_ID is unboxed to
                    // byte and then converted to the enum. For example, a stored 3 becomes byte 3
                    // and then the FieldType whose value is 3.
                    entity.ID = (short)rdrReader["Field_ID"];
                    // Nullable columns are checked against DBNull first; when they are NULL the
                    // property keeps its default instead of failing the cast.
                    if (rdrReader["Field_Category"] != System.DBNull.Value) entity.Category = (string)rdrReader["Field_Category"];
                    entity.Name = (string)rdrReader["Field_Name"];
                    if (rdrReader["Field_Comments"] != System.DBNull.Value) entity.Comments = (string)rdrReader["Field_Comments"];
                    entity.IsUnique = (bool)rdrReader["Is_Unique"];
                    entity.IsRetired = (bool)rdrReader["Is_Retired"];
                    entity.FieldType = (FieldType)(byte)rdrReader["Field_Type_ID"];
                }
                // The reader is disposed explicitly before the using block disposes the database
                // object that produced it.
                rdrReader.Dispose();
            }
            return entity;
        }

        /// <summary>
        /// Async form of Retrieve: same procedure and mapping, also returning null when no row
        /// comes back.
        /// </summary>
        public static async Task<PersFieldModel> RetrieveAsync(short persFieldID)
        {
            PersFieldModel entity = null;
            using (var db = new Sql.Database())
            {
                db.AddParam("@FieldID", System.Data.SqlDbType.SmallInt).Value = persFieldID;
                var rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Field_Names_Sel", true);

                if (await rdrReader.ReadAsync())
                {
                    entity = new PersFieldModel();
                    entity.ID = (short)rdrReader["Field_ID"];
                    if (rdrReader["Field_Category"] != System.DBNull.Value) entity.Category = (string)rdrReader["Field_Category"];
                    entity.Name = (string)rdrReader["Field_Name"];
                    if (rdrReader["Field_Comments"] != System.DBNull.Value) entity.Comments = (string)rdrReader["Field_Comments"];
                    entity.IsUnique = (bool)rdrReader["Is_Unique"];
                    entity.IsRetired = (bool)rdrReader["Is_Retired"];
                    entity.FieldType = (FieldType)(byte)rdrReader["Field_Type_ID"];
                }
                rdrReader.Dispose();
            }
            return entity;
        }

        /// <summary>
        /// Lists the definitions for one required field type through Pers_Field_Names_Grid_2.
        /// Returns an empty list, never null, when no rows match.
        /// </summary>
        public static List<PersFieldModel> List(FieldType typeOfField)
        {
            PersFieldModel item;
            var list = new List<PersFieldModel>();

            using (var db = new Sql.Database())
            {
                // The enum itself, not a byte cast as in Save, is assigned to the TinyInt
                // parameter.
                db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = typeOfField;

                var rdrReader = db.GetSqlDataReader("CRM.Pers_Field_Names_Grid_2", true);

                // Each row becomes a new model instance, added in the order the procedure returns
                // the rows.
                while (rdrReader.Read())
                {
                    item = new PersFieldModel();
                    item.ID = (short)rdrReader["Field_ID"];
                    if (rdrReader["Field_Category"] != System.DBNull.Value) item.Category = (string)rdrReader["Field_Category"];
                    item.Name = (string)rdrReader["Field_Name"];
                    if (rdrReader["Field_Comments"] != System.DBNull.Value) item.Comments = (string)rdrReader["Field_Comments"];
                    item.IsUnique = (bool)rdrReader["Is_Unique"];
                    item.IsRetired = (bool)rdrReader["Is_Retired"];
                    item.FieldType = (FieldType)(byte)rdrReader["Field_Type_ID"];
                    list.Add(item);
                }
                rdrReader.Dispose();
            }

            return list;
        }

        /// <summary>
        /// Async form of List, with the same procedure, parameter and mapping, and an empty list
        /// when there are no rows.
        /// </summary>
        public static async Task<List<PersFieldModel>> ListAsync(FieldType typeOfField)
        {
            PersFieldModel item;
            var list = new List<PersFieldModel>();

            using (var db = new Sql.Database())
            {
                db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = typeOfField;

                var rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Field_Names_Grid_2", true);

                while (await rdrReader.ReadAsync())
                {
                    item = new PersFieldModel();
                    item.ID = (short)rdrReader["Field_ID"];
                    if (rdrReader["Field_Category"] != System.DBNull.Value) item.Category = (string)rdrReader["Field_Category"];
                    item.Name = (string)rdrReader["Field_Name"];
                    if (rdrReader["Field_Comments"] != System.DBNull.Value) item.Comments = (string)rdrReader["Field_Comments"];
                    item.IsUnique = (bool)rdrReader["Is_Unique"];
                    item.IsRetired = (bool)rdrReader["Is_Retired"];
                    item.FieldType = (FieldType)(byte)rdrReader["Field_Type_ID"];
                    list.Add(item);
                }
                rdrReader.Dispose();
            }

            return list;
        }

        /// <summary>
        /// Lists definitions through Pers_Field_Names_Grid_1 with an optional type. The row mapping
        /// is the same as in List and Retrieve.
        /// </summary>
        public static List<PersFieldModel> ListAll(FieldType? typeOfField = null)
        {
            PersFieldModel item;
            var list = new List<PersFieldModel>();

            using (var db = new Sql.Database())
            {
                // When typeOfField is null the parameter's Value is a plain null, not DBNull. What
                // Grid_1 returns in that case is decided by the procedure.
                db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = typeOfField;

                var rdrReader = db.GetSqlDataReader("CRM.Pers_Field_Names_Grid_1", true);

                while (rdrReader.Read())
                {
                    item = new PersFieldModel();
                    item.ID = (short)rdrReader["Field_ID"];
                    if (rdrReader["Field_Category"] != System.DBNull.Value) item.Category = (string)rdrReader["Field_Category"];
                    item.Name = (string)rdrReader["Field_Name"];
                    if (rdrReader["Field_Comments"] != System.DBNull.Value) item.Comments = (string)rdrReader["Field_Comments"];
                    item.IsUnique = (bool)rdrReader["Is_Unique"];
                    item.IsRetired = (bool)rdrReader["Is_Retired"];
                    item.FieldType = (FieldType)(byte)rdrReader["Field_Type_ID"];
                    list.Add(item);
                }
                rdrReader.Dispose();
            }

            return list;
        }


        /// <summary>
        /// Async form of ListAll, with the same optional type, procedure and mapping.
        /// </summary>
        public static async Task<List<PersFieldModel>> ListAllAsync(FieldType? typeOfField = null)
        {
            PersFieldModel item;
            var list = new List<PersFieldModel>();

            using (var db = new Sql.Database())
            {
                db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = typeOfField;

                var rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Field_Names_Grid_1", true);

                while (await rdrReader.ReadAsync())
                {
                    item = new PersFieldModel();
                    item.ID = (short)rdrReader["Field_ID"];
                    if (rdrReader["Field_Category"] != System.DBNull.Value) item.Category = (string)rdrReader["Field_Category"];
                    item.Name = (string)rdrReader["Field_Name"];
                    if (rdrReader["Field_Comments"] != System.DBNull.Value) item.Comments = (string)rdrReader["Field_Comments"];
                    item.IsUnique = (bool)rdrReader["Is_Unique"];
                    item.IsRetired = (bool)rdrReader["Is_Retired"];
                    item.FieldType = (FieldType)(byte)rdrReader["Field_Type_ID"];
                    list.Add(item);
                }
                rdrReader.Dispose();
            }

            return list;
        }

        /// <summary>
        /// Returns the category strings that Pers_Field_Names_Grid_3 yields for the given type,
        /// which may be null. Only the first column of each row is read.
        /// </summary>
        public static List<string> ListCategories(FieldType? typeOfField)
        {
            var list = new List<string>();

            using (var db = new Sql.Database())
            {
                db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = typeOfField;

                var rdrReader = db.GetSqlDataReader("CRM.Pers_Field_Names_Grid_3", true);

                while (rdrReader.Read())
                {
                    // Rows whose first column is NULL are skipped, so the list can be shorter than
                    // the result set. Duplicates are not removed here; the list holds whatever the
                    // procedure returns.
                    if (rdrReader[0] != System.DBNull.Value) list.Add((string)rdrReader[0]);
                }
                rdrReader.Dispose();
            }

            return list;
        }

        /// <summary>
        /// Async form of ListCategories, which also skips NULL values and returns an empty list
        /// when there are no rows.
        /// </summary>
        public static async Task<List<string>> ListCategoriesAsync(FieldType? typeOfField)
        {
            var list = new List<string>();

            using (var db = new Sql.Database())
            {
                db.AddParam("@FieldTypeID", System.Data.SqlDbType.TinyInt).Value = typeOfField;

                var rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Field_Names_Grid_3", true);

                while (await rdrReader.ReadAsync())
                {
                    // The column is read by position, so this depends on the category being the
                    // first column Grid_3 returns.
                    if (rdrReader[0] != System.DBNull.Value) list.Add((string)rdrReader[0]);
                }
                rdrReader.Dispose();
            }
            return list;
        }
    }
}
