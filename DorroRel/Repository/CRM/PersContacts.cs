/*
 * Maps PersContactModel objects to and from the CRM contact stored procedures, with a synchronous
 * and an asynchronous twin for each operation. Each method opens its own Sql.Database in a using
 * block, adds named parameters and calls one procedure. Save chooses update or insert by whether
 * the model already has an ID. Retrieve and List copy reader rows into new models, and Delete
 * removes a row by ID. No state is shared between calls, but an insert writes the generated key
 * back onto the caller's model, so saving the same object again takes the update path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;

namespace DorroRel.Repository.CRM
{
    /// <summary>
    /// Static, with no fields, so each call stands alone and concurrent calls share nothing in this
    /// class.
    /// </summary>
    public static class PersContacts
    {
        /// <summary>
        /// Saves a record to the PersContacts table in the CRM schema, returning true if successful.
        /// </summary>
        public static bool Save(Areas.CRM.Models.PersContactModel contact)
        {
            // Stays false unless the procedure reports at least one affected row, so a zero count
            // and a failed save look the same to the caller.
            bool success = false;

            // A fresh database object per call; the using block disposes it on every exit path,
            // including exceptions thrown by the casts or the procedure.
            using (Sql.Database db = new Sql.Database())
            {
                // A model with an ID is treated as an existing row and updated; a null ID means a
                // new row. Setting an ID by hand on a new model would send it down the update path
                // instead.
                if (contact.ID.HasValue)
                {
                    // The update path passes the key as an input value; the insert path declares
                    // the same name as an output instead.
                    db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Value = contact.ID.Value;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = contact.PersonID;
                    db.AddParam("@SiteID", System.Data.SqlDbType.Int).Value = contact.SiteID;
                    db.AddParam("@Contact", System.Data.SqlDbType.NVarChar, 256).Value = contact.Contact;
                    db.AddParam("@Comments", System.Data.SqlDbType.NVarChar, 256).Value = contact.Comments;
                    // Enums are sent as TinyInt through an explicit byte cast, so in an unchecked
                    // context a value above 255 keeps only its low byte (256 becomes 0).
                    db.AddParam("@ContactTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Type;
                    db.AddParam("@ContactStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Status;
                    // SmallDateTime has a narrower range than DateTime and rounds to the minute,
                    // so UpdatedOn may be stored slightly different from what was sent, and
                    // out-of-range values are refused by SQL Server.
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = contact.UpdatedOn;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = contact.UpdatedBy;

                    // SaveRecord returns a count; any positive value counts as success.
                    if (db.SaveRecord("CRM.Pers_Contacts_Upd", true) > 0) success = true;
                }
                else
                {
                    // Declared as output and given no value; the insert procedure is expected to
                    // fill it with the new row's key.
                    db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Direction = System.Data.ParameterDirection.Output;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = contact.PersonID;
                    db.AddParam("@SiteID", System.Data.SqlDbType.Int).Value = contact.SiteID;
                    db.AddParam("@Contact", System.Data.SqlDbType.NVarChar, 256).Value = contact.Contact;
                    db.AddParam("@Comments", System.Data.SqlDbType.NVarChar, 256).Value = contact.Comments;
                    db.AddParam("@ContactTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Type;
                    db.AddParam("@ContactStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Status;
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = contact.UpdatedOn;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = contact.UpdatedBy;

                    // The insert passes false as the second argument where the update passes true;
                    // both go through the same SaveRecord call otherwise.
                    if (db.SaveRecord("CRM.Pers_Contacts_Ins", false) > 0) success = true;
                    // Only after a successful insert is the output read back, so a failed insert
                    // leaves contact.ID null. Example: a new model with ID null is inserted, the
                    // output holds 42, contact.ID becomes 42, and a second Save then runs the
                    // update procedure.
                    if (success) contact.ID = (long)db.Params["@ContactID"].Value;
                }
            }

            return success;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Saves a record to the PersContacts table in the CRM schema, returning true if successful.
        /// </summary>
        public static async Task<bool> SaveAsync(Areas.CRM.Models.PersContactModel contact)
        {
            // Same flow as Save, with the database call awaited.
            bool success = false;

            using (Sql.Database db = new Sql.Database())
            {
                // Same rule as the synchronous version: a present ID means update, a null ID means
                // insert.
                if (contact.ID.HasValue)
                {
                    db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Value = contact.ID.Value;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = contact.PersonID;
                    db.AddParam("@SiteID", System.Data.SqlDbType.Int).Value = contact.SiteID;
                    db.AddParam("@Contact", System.Data.SqlDbType.NVarChar, 256).Value = contact.Contact;
                    db.AddParam("@Comments", System.Data.SqlDbType.NVarChar, 256).Value = contact.Comments;
                    db.AddParam("@ContactTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Type;
                    db.AddParam("@ContactStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Status;
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = contact.UpdatedOn;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = contact.UpdatedBy;

                    // Any positive count from the awaited update sets success.
                    if (await db.SaveRecordAsync("CRM.Pers_Contacts_Upd", true) > 0) success = true;
                }
                else
                {
                    // Output parameter for the generated key, read back after the awaited insert.
                    db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Direction = System.Data.ParameterDirection.Output;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = contact.PersonID;
                    db.AddParam("@SiteID", System.Data.SqlDbType.Int).Value = contact.SiteID;
                    db.AddParam("@Contact", System.Data.SqlDbType.NVarChar, 256).Value = contact.Contact;
                    db.AddParam("@Comments", System.Data.SqlDbType.NVarChar, 256).Value = contact.Comments;
                    db.AddParam("@ContactTypeID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Type;
                    db.AddParam("@ContactStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)contact.Status;
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = contact.UpdatedOn;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = contact.UpdatedBy;

                    if (await db.SaveRecordAsync("CRM.Pers_Contacts_Ins", false) > 0) success = true;
                    // The key is copied onto the caller's model only when the insert succeeded,
                    // matching Save.
                    if (success) contact.ID = (long)db.Params["@ContactID"].Value;
                }
            }

            return success;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Returns a populated PersContactModel object based on a record retrieved 
        /// from the PersContacts table in the CRM schema that matches the specified key values.
        /// </summary>
        public static Areas.CRM.Models.PersContactModel Retrieve(long contactID)
        {
            // Stays null when no row matches, so callers must check for null rather than expect an
            // exception.
            Areas.CRM.Models.PersContactModel item = null;

            using (Sql.Database db = new Sql.Database())
            {
                db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Value = contactID;
                // Only the first row is read; any further rows the procedure returns are ignored.
                var rdr = db.GetSqlDataReader("CRM.Pers_Contacts_Sel", true);
                if (rdr.Read())
                {
                    item = new Areas.CRM.Models.PersContactModel();

                    // These casts unbox, so each column's runtime type must match exactly: BigInt
                    // to long, Int to int, TinyInt to byte. A wider column type would throw
                    // InvalidCastException.
                    item.ID = (long)rdr["Contact_ID"];
                    item.PersonID = (int)rdr["Person_ID"];
                    // Site_ID, Comments and Updated_By are nullable; when the column is DBNull the
                    // model property keeps its default. The other columns are cast directly and
                    // would throw on DBNull.
                    if (rdr["Site_ID"] != DBNull.Value) item.SiteID = (int)rdr["Site_ID"];
                    item.Contact = ((string)rdr["Contact"]);
                    if (rdr["Comments"] != DBNull.Value) item.Comments = ((string)rdr["Comments"]);
                    // The byte is converted to the enum without checking that it is a defined
                    // member, so an unknown code yields an unnamed enum value rather than an
                    // error.
                    item.Type = (Areas.CRM.Models.ContactType)(byte)rdr["Contact_Type_ID"];
                    item.Status = (Areas.CRM.Models.ContactStatus)(byte)rdr["Contact_Status_ID"];
                    item.UpdatedOn = (DateTime)rdr["Updated_On"];
                    if (rdr["Updated_By"] != DBNull.Value) item.UpdatedBy = ((string)rdr["Updated_By"]);
                }

                // Disposes the reader before the database object is disposed at the end of the
                // using block; this explicit call runs only on the normal path.
                rdr.Dispose();
            }

            // Either a fully populated model or null.
            return item;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Returns a populated PersContactModel object based on a record retrieved 
        /// from the PersContacts table in the CRM schema that matches the specified key values.
        /// </summary>
        public static async Task<Areas.CRM.Models.PersContactModel> RetrieveAsync(long contactID)
        {
            // Null unless the awaited read finds a row.
            Areas.CRM.Models.PersContactModel entity = null;

            using (Sql.Database db = new Sql.Database())
            {
                db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Value = contactID;
                var rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Contacts_Sel", true);
                // Reads at most one row, as in Retrieve.
                if (await rdrReader.ReadAsync())
                {
                    entity = new Areas.CRM.Models.PersContactModel();

                    entity.ID = (long)rdrReader["Contact_ID"];
                    entity.PersonID = (int)rdrReader["Person_ID"];
                    if (rdrReader["Site_ID"] != DBNull.Value) entity.SiteID = (int)rdrReader["Site_ID"];
                    entity.Contact = ((string)rdrReader["Contact"]);
                    if (rdrReader["Comments"] != DBNull.Value) entity.Comments = ((string)rdrReader["Comments"]);
                    entity.Type = (Areas.CRM.Models.ContactType)(byte)rdrReader["Contact_Type_ID"];
                    entity.Status = (Areas.CRM.Models.ContactStatus)(byte)rdrReader["Contact_Status_ID"];
                    entity.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                    if (rdrReader["Updated_By"] != DBNull.Value) entity.UpdatedBy = ((string)rdrReader["Updated_By"]);
                }

                rdrReader.Dispose();
            }

            return entity;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Returns a List collection of PersContactModel objects based on persons matching
        ///  the specified parameter values.
        /// </summary>
        public static List<Areas.CRM.Models.PersContactModel> List(int personID)
        {
            Areas.CRM.Models.PersContactModel item;
            // Created before the query, so a person with no contacts gets an empty list, never
            // null.
            List<Areas.CRM.Models.PersContactModel> list = new List<Areas.CRM.Models.PersContactModel>();

            using (Sql.Database db = new Sql.Database())
            {
                db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = personID;
                var rdr = db.GetSqlDataReader("CRM.Pers_Contacts_Grid_1", true);
                // One model per row, in the order the procedure returns them.
                while (rdr.Read())
                {
                    // A new model is built per row, so list entries never share an instance.
                    item = new Areas.CRM.Models.PersContactModel();

                    item.ID = (long)rdr["Contact_ID"];
                    item.PersonID = (int)rdr["Person_ID"];
                    if (rdr["Site_ID"] != DBNull.Value) item.SiteID = (int)rdr["Site_ID"];
                    item.Contact = ((string)rdr["Contact"]);
                    if (rdr["Comments"] != DBNull.Value) item.Comments = ((string)rdr["Comments"]);
                    item.Type = (Areas.CRM.Models.ContactType)(byte)rdr["Contact_Type_ID"];
                    item.Status = (Areas.CRM.Models.ContactStatus)(byte)rdr["Contact_Status_ID"];
                    item.UpdatedOn = (DateTime)rdr["Updated_On"];
                    if (rdr["Updated_By"] != DBNull.Value) item.UpdatedBy = ((string)rdr["Updated_By"]);
                    // Same column mapping and DBNull rules as Retrieve.
                    list.Add(item);
                }

                rdr.Dispose();
            }

            // The list is fully built before returning; the reader is already closed.
            return list;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Returns a List collection of PersContactModel objects based on persons matching
        ///  the specified parameter values.
        /// </summary>
        public static async Task<List<Areas.CRM.Models.PersContactModel>> ListAsync(int personID)
        {
            // Empty list when nothing matches, as in List.
            List<Areas.CRM.Models.PersContactModel> list = new List<Areas.CRM.Models.PersContactModel>();
            Areas.CRM.Models.PersContactModel item;

            using (Sql.Database db = new Sql.Database())
            {
                db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = personID;
                var rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Contacts_Grid_1", true);
                // Rows are awaited one at a time and mapped exactly as in List.
                while (await rdrReader.ReadAsync())
                {
                    item = new Areas.CRM.Models.PersContactModel();

                    item.ID = (long)rdrReader["Contact_ID"];
                    item.PersonID = (int)rdrReader["Person_ID"];
                    if (rdrReader["Site_ID"] != DBNull.Value) item.SiteID = (int)rdrReader["Site_ID"];
                    item.Contact = ((string)rdrReader["Contact"]);
                    if (rdrReader["Comments"] != DBNull.Value) item.Comments = ((string)rdrReader["Comments"]);
                    item.Type = (Areas.CRM.Models.ContactType)(byte)rdrReader["Contact_Type_ID"];
                    item.Status = (Areas.CRM.Models.ContactStatus)(byte)rdrReader["Contact_Status_ID"];
                    item.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                    if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = ((string)rdrReader["Updated_By"]);
                    list.Add(item);
                }

                rdrReader.Dispose();
            }

            return list;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Permanently deletes a row from the PersContacts table in the CRM schema, returning true if successful.
        /// </summary>
        public static bool Delete(long persContactID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // True only when the procedure reports at least one deleted row; deleting an ID that
            // does not exist returns false.
            bool success = false;

            using (Sql.Database db = new Sql.Database())
            {
                // Only the key is sent; updatedBy and updatedOn are not passed to the procedure.
                db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Value = persContactID;

                // DeleteRecord returns a count; any positive count sets success.
                if (db.DeleteRecord("CRM.Pers_Contacts_Del", true) > 0) success = true;
            }

            return success;
        }

        //--------------------------------------------------------------------------------

        /// <summary>
        /// Permanently deletes a row from the PersContacts table in the CRM schema, returning true if successful.
        /// </summary>
        public static async Task<bool> DeleteAsync(long persContactID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // Same result rule as Delete: true only for a positive affected-row count.
            bool success = false;

            using (Sql.Database db = new Sql.Database())
            {
                // Only the key reaches the procedure.
                db.AddParam("@ContactID", System.Data.SqlDbType.BigInt).Value = persContactID;

                // The awaited delete counts as successful for any positive count.
                if (await db.DeleteRecordAsync("CRM.Pers_Contacts_Del", true) > 0) success = true;
            }

            // Returned after the database object has been disposed.
            return success;
        }

        //--------------------------------------------------------------------------------

    }
}
