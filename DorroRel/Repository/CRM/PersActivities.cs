/*
 * Copies person activity records and activity type records between the CRM model objects and SQL
 * Server stored procedures in the CRM schema. Each operation comes as a blocking method and an
 * awaitable twin that use the same parameters, procedure and field mapping. A save picks update or
 * insert by whether the model's ID is set, and after a successful insert it writes the new key
 * from an output parameter back into the same model object. Reads run a procedure through a data
 * reader and copy its columns into new models, leaving optional properties alone when a column is
 * NULL. The class holds no state: every method creates its own Database in a using block, so calls
 * don't depend on one another and need no set order.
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
    /// <summary>
    /// Static and without fields, so nothing carries over between calls. The nested ActivityTypes
    /// class repeats the same save, retrieve, list and delete shape for activity type records.
    /// </summary>
    public static class PersActivities
    {
        /// <summary>
        /// Returns true only when SaveRecord reports more than zero rows; a count of zero or less
        /// leaves the result false. A set ID updates that row through CRM.Pers_Activities_Upd, and
        /// a null ID inserts through CRM.Pers_Activities_Ins. The model object is changed only by a
        /// successful insert, which fills in its ID.
        /// </summary>
        public static bool Save(DorroRel.Areas.CRM.Models.PersActivityModel persActivity)
        {
            bool success = false;
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                // HasValue picks the branch, not the value itself, so an ID of 0 still counts as
                // an existing record and goes to the update procedure.
                if (persActivity.ID.HasValue)
                {
                    // On this path the key is an input that matches the long ID as BigInt; Save
                    // neither returns it nor alters it.
                    db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Value = persActivity.ID.Value;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = persActivity.PersonID;
                    // The enum is stored as its byte value, in a TinyInt.
                    db.AddParam("@ActivityStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)persActivity.Status;
                    // The NVarChar lengths given are 256 for the status comment, 1024 for the
                    // title and 128 for user names. The same lengths appear in the insert branch
                    // and in SaveAsync, so changing one means changing all of them together.
                    db.AddParam("@ActivityStatusComment", System.Data.SqlDbType.NVarChar, 256).Value = persActivity.StatusComment;
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = persActivity.TypeID;
                    db.AddParam("@Title", System.Data.SqlDbType.NVarChar, 1024).Value = persActivity.Title;
                    // Details is sent as NText with no length argument, unlike the bounded
                    // NVarChar fields around it.
                    db.AddParam("@Details", System.Data.SqlDbType.NText).Value = persActivity.Details;
                    // SQL Server's SmallDateTime keeps only minutes and covers 1900-01-01 through
                    // 2079-06-06. The four schedule and progress dates therefore lose their
                    // seconds and must fall in that range.
                    db.AddParam("@ScheduledFor", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ScheduledFor;
                    db.AddParam("@ReminderOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ReminderOn;
                    db.AddParam("@StartedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.StartedOn;
                    db.AddParam("@CompletedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.CompletedOn;
                    db.AddParam("@RequestedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.RequestedBy;
                    db.AddParam("@CompletedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.CompletedBy;
                    // The bool goes as Bit; Retrieve reads it back with an unguarded bool cast.
                    db.AddParam("@Billable", System.Data.SqlDbType.Bit).Value = persActivity.IsBillable;
                    // InvoiceIDs is passed as one non-Unicode VarChar string of up to 256, exactly
                    // as the model holds it; nothing here splits or parses it.
                    db.AddParam("@InvoiceIDs", System.Data.SqlDbType.VarChar, 256).Value = persActivity.InvoiceIDs;
                    db.AddParam("@DurationInMinutes", System.Data.SqlDbType.Int).Value = persActivity.DurationInMinutes;
                    // UpdatedOn comes from the local clock at call time, not from the model, and
                    // the model's UpdatedOn is not refreshed afterwards. For example, a save at
                    // 14:05:40 is stored as 14:06 after SmallDateTime rounding, and only a later
                    // Retrieve shows that value.
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.UpdatedBy;
                    // SaveRecord gets true as its second argument here and false in the insert
                    // branch. The row count it returns alone decides success.
                    if (db.SaveRecord("CRM.Pers_Activities_Upd", true) > 0) success = true;
                }

                else
                {
                    // On insert the key parameter is output-only, so no value is sent. After the
                    // call, the value the procedure puts into it is read back by name.
                    db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Direction = System.Data.ParameterDirection.Output;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = persActivity.PersonID;
                    db.AddParam("@ActivityStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)persActivity.Status;
                    db.AddParam("@ActivityStatusComment", System.Data.SqlDbType.NVarChar, 256).Value = persActivity.StatusComment;
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = persActivity.TypeID;
                    db.AddParam("@Title", System.Data.SqlDbType.NVarChar, 1024).Value = persActivity.Title;
                    db.AddParam("@Details", System.Data.SqlDbType.NText).Value = persActivity.Details;
                    db.AddParam("@ScheduledFor", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ScheduledFor;
                    db.AddParam("@ReminderOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ReminderOn;
                    db.AddParam("@StartedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.StartedOn;
                    db.AddParam("@CompletedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.CompletedOn;
                    db.AddParam("@RequestedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.RequestedBy;
                    db.AddParam("@CompletedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.CompletedBy;
                    db.AddParam("@Billable", System.Data.SqlDbType.Bit).Value = persActivity.IsBillable;
                    db.AddParam("@InvoiceIDs", System.Data.SqlDbType.VarChar, 256).Value = persActivity.InvoiceIDs;
                    db.AddParam("@DurationInMinutes", System.Data.SqlDbType.Int).Value = persActivity.DurationInMinutes;
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.UpdatedBy;
                    // The insert sends the same field list as the update; only the key parameter's
                    // direction and the procedure name differ.
                    if (db.SaveRecord("CRM.Pers_Activities_Ins", false) > 0) success = true;
                    // The key is copied back only after success, so a failed insert leaves ID null
                    // and a later Save inserts again instead of updating. The unboxing cast needs
                    // the output to come back as a long. An output of 1042, for example, makes ID
                    // 1042, and the next Save of this object takes the update branch.
                    if (success) persActivity.ID = (long)db.Params["@ActivityID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// Awaitable twin of Save with the same branches, parameters, procedures and ID write-back,
        /// but the database calls are awaited. The model is changed after the await, so callers
        /// should leave it alone until the task completes.
        /// </summary>
        public static async Task<bool> SaveAsync(DorroRel.Areas.CRM.Models.PersActivityModel persActivity)
        {
            bool success = false;
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                // Same rule as Save: an ID that is set, zero included, means update.
                if (persActivity.ID.HasValue)
                {
                    db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Value = persActivity.ID.Value;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = persActivity.PersonID;
                    db.AddParam("@ActivityStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)persActivity.Status;
                    db.AddParam("@ActivityStatusComment", System.Data.SqlDbType.NVarChar, 256).Value = persActivity.StatusComment;
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = persActivity.TypeID;
                    db.AddParam("@Title", System.Data.SqlDbType.NVarChar, 1024).Value = persActivity.Title;
                    db.AddParam("@Details", System.Data.SqlDbType.NText).Value = persActivity.Details;
                    db.AddParam("@ScheduledFor", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ScheduledFor;
                    db.AddParam("@ReminderOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ReminderOn;
                    db.AddParam("@StartedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.StartedOn;
                    db.AddParam("@CompletedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.CompletedOn;
                    db.AddParam("@RequestedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.RequestedBy;
                    db.AddParam("@CompletedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.CompletedBy;
                    db.AddParam("@Billable", System.Data.SqlDbType.Bit).Value = persActivity.IsBillable;
                    db.AddParam("@InvoiceIDs", System.Data.SqlDbType.VarChar, 256).Value = persActivity.InvoiceIDs;
                    db.AddParam("@DurationInMinutes", System.Data.SqlDbType.Int).Value = persActivity.DurationInMinutes;
                    // The timestamp is taken when the parameters are built, before the awaited
                    // call, not when the procedure runs.
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.UpdatedBy;
                    // Success needs the awaited row count to be above zero, exactly as in the
                    // blocking version.
                    if (await db.SaveRecordAsync("CRM.Pers_Activities_Upd", true) > 0) success = true;
                }

                else
                {
                    // The output key parameter is declared before the call so the procedure can
                    // fill it during the awaited insert.
                    db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Direction = System.Data.ParameterDirection.Output;
                    db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = persActivity.PersonID;
                    db.AddParam("@ActivityStatusID", System.Data.SqlDbType.TinyInt).Value = (byte)persActivity.Status;
                    db.AddParam("@ActivityStatusComment", System.Data.SqlDbType.NVarChar, 256).Value = persActivity.StatusComment;
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = persActivity.TypeID;
                    db.AddParam("@Title", System.Data.SqlDbType.NVarChar, 1024).Value = persActivity.Title;
                    db.AddParam("@Details", System.Data.SqlDbType.NText).Value = persActivity.Details;
                    db.AddParam("@ScheduledFor", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ScheduledFor;
                    db.AddParam("@ReminderOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.ReminderOn;
                    db.AddParam("@StartedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.StartedOn;
                    db.AddParam("@CompletedOn", System.Data.SqlDbType.SmallDateTime).Value = persActivity.CompletedOn;
                    db.AddParam("@RequestedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.RequestedBy;
                    db.AddParam("@CompletedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.CompletedBy;
                    db.AddParam("@Billable", System.Data.SqlDbType.Bit).Value = persActivity.IsBillable;
                    db.AddParam("@InvoiceIDs", System.Data.SqlDbType.VarChar, 256).Value = persActivity.InvoiceIDs;
                    db.AddParam("@DurationInMinutes", System.Data.SqlDbType.Int).Value = persActivity.DurationInMinutes;
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = persActivity.UpdatedBy;
                    if (await db.SaveRecordAsync("CRM.Pers_Activities_Ins", false) > 0) success = true;
                    // The ID is read from the output parameter only after the awaited insert
                    // reports rows; a failed insert leaves the model's ID null.
                    if (success) persActivity.ID = (long)db.Params["@ActivityID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// Returns null when the procedure yields no row. Only the first row is read and any
        /// further rows are ignored. The result is always a new model built from that row, never
        /// the caller's object.
        /// </summary>
        public static DorroRel.Areas.CRM.Models.PersActivityModel Retrieve(long activityID)
        {
            DorroRel.Areas.CRM.Models.PersActivityModel entity = null;
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Value = activityID;
                // The reader has its own using inside the Database using, so it is disposed before
                // the Database; the if statement below is that using's body.
                using (System.Data.SqlClient.SqlDataReader rdr = db.GetSqlDataReader("CRM.Pers_Activities_Sel", true))
                    if (rdr.Read())
                    {
                        entity = new DorroRel.Areas.CRM.Models.PersActivityModel();
                        // Unboxing casts need the exact CLR type the column carries: BigInt to
                        // long, Int to int, SmallInt to short, TinyInt to byte. A column of any
                        // other SQL type makes these casts throw InvalidCastException.
                        entity.ID = (long)rdr["Activity_ID"];
                        entity.PersonID = (int)rdr["Person_ID"];
                        // The status is unboxed as byte and then converted, so any TinyInt becomes
                        // an enum value without error, even one with no named member: a stored 7
                        // becomes (ActivityStatus)7.
                        entity.Status = (DorroRel.Areas.CRM.Models.ActivityStatus)(byte)rdr["Activity_Status_ID"];
                        // Optional columns are checked against DBNull before the cast; on NULL the
                        // property keeps whatever the newly constructed model holds.
                        if (rdr["Activity_Status_Comment"] != System.DBNull.Value) entity.StatusComment = (string)rdr["Activity_Status_Comment"];
                        entity.TypeID = (short)rdr["Activity_Type_ID"];
                        // Title is read with no DBNull check, as are the IDs, status, type,
                        // Billable and Updated_On. A NULL in any of these columns throws instead
                        // of producing a partly filled model.
                        entity.Title = (string)rdr["Title"];
                        if (rdr["Details"] != System.DBNull.Value) entity.Details = (string)rdr["Details"];
                        if (rdr["Scheduled_For"] != System.DBNull.Value) entity.ScheduledFor = (DateTime)rdr["Scheduled_For"];
                        if (rdr["Reminder_On"] != System.DBNull.Value) entity.ReminderOn = (DateTime)rdr["Reminder_On"];
                        if (rdr["Started_On"] != System.DBNull.Value) entity.StartedOn = (DateTime)rdr["Started_On"];
                        if (rdr["Completed_On"] != System.DBNull.Value) entity.CompletedOn = (DateTime)rdr["Completed_On"];
                        if (rdr["Requested_By"] != System.DBNull.Value) entity.RequestedBy = (string)rdr["Requested_By"];
                        if (rdr["Completed_By"] != System.DBNull.Value) entity.CompletedBy = (string)rdr["Completed_By"];
                        entity.IsBillable = (bool)rdr["Billable"];
                        if (rdr["Invoice_IDs"] != System.DBNull.Value) entity.InvoiceIDs = (string)rdr["Invoice_IDs"];
                        // Duration stays null when the column is NULL, so "not recorded" is told
                        // apart from zero.
                        if (rdr["Duration_In_Minutes"] != System.DBNull.Value) entity.DurationInMinutes = (int)rdr["Duration_In_Minutes"];
                        // Updated_On comes from the row, so this is where a caller sees the time
                        // Save stamped.
                        entity.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdr["Updated_By"];
                    }
            }
            // Still null if Read found no row.
            return entity;
        }

        /// <summary>
        /// Awaitable Retrieve: same procedure and column mapping, with the reader opened and
        /// advanced by awaited calls. It returns null when there is no row.
        /// </summary>
        public static async Task<DorroRel.Areas.CRM.Models.PersActivityModel> RetrieveAsync(long activityID)
        {
            DorroRel.Areas.CRM.Models.PersActivityModel entity = null;
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Value = activityID;
                // As in Retrieve, the reader is disposed before the Database that produced it.
                using (System.Data.SqlClient.SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Activities_Sel", true))
                    if (await rdrReader.ReadAsync())
                    {
                        entity = new DorroRel.Areas.CRM.Models.PersActivityModel();
                        entity.ID = (long)rdrReader["Activity_ID"];
                        entity.PersonID = (int)rdrReader["Person_ID"];
                        // Converts through byte to the enum, so an unnamed TinyInt value still
                        // loads without error.
                        entity.Status = (DorroRel.Areas.CRM.Models.ActivityStatus)(byte)rdrReader["Activity_Status_ID"];
                        if (rdrReader["Activity_Status_Comment"] != System.DBNull.Value) entity.StatusComment = (string)rdrReader["Activity_Status_Comment"];
                        entity.TypeID = (short)rdrReader["Activity_Type_ID"];
                        entity.Title = (string)rdrReader["Title"];
                        if (rdrReader["Details"] != System.DBNull.Value) entity.Details = (string)rdrReader["Details"];
                        if (rdrReader["Scheduled_For"] != System.DBNull.Value) entity.ScheduledFor = (DateTime)rdrReader["Scheduled_For"];
                        if (rdrReader["Reminder_On"] != System.DBNull.Value) entity.ReminderOn = (DateTime)rdrReader["Reminder_On"];
                        if (rdrReader["Started_On"] != System.DBNull.Value) entity.StartedOn = (DateTime)rdrReader["Started_On"];
                        if (rdrReader["Completed_On"] != System.DBNull.Value) entity.CompletedOn = (DateTime)rdrReader["Completed_On"];
                        if (rdrReader["Requested_By"] != System.DBNull.Value) entity.RequestedBy = (string)rdrReader["Requested_By"];
                        if (rdrReader["Completed_By"] != System.DBNull.Value) entity.CompletedBy = (string)rdrReader["Completed_By"];
                        entity.IsBillable = (bool)rdrReader["Billable"];
                        if (rdrReader["Invoice_IDs"] != System.DBNull.Value) entity.InvoiceIDs = (string)rdrReader["Invoice_IDs"];
                        if (rdrReader["Duration_In_Minutes"] != System.DBNull.Value) entity.DurationInMinutes = (int)rdrReader["Duration_In_Minutes"];
                        entity.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdrReader["Updated_By"];
                    }
            }
            // Null when ReadAsync returned false on the first call.
            return entity;
        }

        /// <summary>
        /// Returns one new model per row of CRM.Pers_Activities_Grid_1 for the given person, in the
        /// order the procedure returns them. With no rows the result is an empty list, not null.
        /// </summary>
        public static List<DorroRel.Areas.CRM.Models.PersActivityModel> List(int personID)
        {
            // One variable is reused, but a new model is created on each pass, so the list holds
            // distinct objects.
            DorroRel.Areas.CRM.Models.PersActivityModel item;
            List<DorroRel.Areas.CRM.Models.PersActivityModel> list = new List<DorroRel.Areas.CRM.Models.PersActivityModel>();
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = personID;
                using (System.Data.SqlClient.SqlDataReader rdr = db.GetSqlDataReader("CRM.Pers_Activities_Grid_1", true))
                    while (rdr.Read())
                    {
                        item = new DorroRel.Areas.CRM.Models.PersActivityModel();
                        // Same column mapping as Retrieve. A column change has to be made in all
                        // four activity read methods, or they will load different fields.
                        item.ID = (long)rdr["Activity_ID"];
                        item.PersonID = (int)rdr["Person_ID"];
                        item.Status = (DorroRel.Areas.CRM.Models.ActivityStatus)(byte)rdr["Activity_Status_ID"];
                        if (rdr["Activity_Status_Comment"] != System.DBNull.Value) item.StatusComment = (string)rdr["Activity_Status_Comment"];
                        item.TypeID = (short)rdr["Activity_Type_ID"];
                        item.Title = (string)rdr["Title"];
                        if (rdr["Details"] != System.DBNull.Value) item.Details = (string)rdr["Details"];
                        if (rdr["Scheduled_For"] != System.DBNull.Value) item.ScheduledFor = (DateTime)rdr["Scheduled_For"];
                        if (rdr["Reminder_On"] != System.DBNull.Value) item.ReminderOn = (DateTime)rdr["Reminder_On"];
                        if (rdr["Started_On"] != System.DBNull.Value) item.StartedOn = (DateTime)rdr["Started_On"];
                        if (rdr["Completed_On"] != System.DBNull.Value) item.CompletedOn = (DateTime)rdr["Completed_On"];
                        if (rdr["Requested_By"] != System.DBNull.Value) item.RequestedBy = (string)rdr["Requested_By"];
                        if (rdr["Completed_By"] != System.DBNull.Value) item.CompletedBy = (string)rdr["Completed_By"];
                        item.IsBillable = (bool)rdr["Billable"];
                        if (rdr["Invoice_IDs"] != System.DBNull.Value) item.InvoiceIDs = (string)rdr["Invoice_IDs"];
                        if (rdr["Duration_In_Minutes"] != System.DBNull.Value) item.DurationInMinutes = (int)rdr["Duration_In_Minutes"];
                        item.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdr["Updated_By"];
                        // Rows are added as read, with no filtering or sorting here.
                        list.Add(item);
                    }
            }
            // A new list on every call; callers may change it without touching any shared data.
            return list;
        }

        /// <summary>
        /// Awaitable List: same procedure, person filter and mapping, and also returns an empty
        /// list when there are no rows.
        /// </summary>
        public static async Task<List<DorroRel.Areas.CRM.Models.PersActivityModel>> ListAsync(int personID)
        {
            DorroRel.Areas.CRM.Models.PersActivityModel item;
            List<DorroRel.Areas.CRM.Models.PersActivityModel> list = new List<DorroRel.Areas.CRM.Models.PersActivityModel>();
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                db.AddParam("@PersonID", System.Data.SqlDbType.Int).Value = personID;
                using (System.Data.SqlClient.SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Activities_Grid_1", true))
                    while (await rdrReader.ReadAsync())
                    {
                        item = new DorroRel.Areas.CRM.Models.PersActivityModel();
                        item.ID = (long)rdrReader["Activity_ID"];
                        item.PersonID = (int)rdrReader["Person_ID"];
                        item.Status = (DorroRel.Areas.CRM.Models.ActivityStatus)(byte)rdrReader["Activity_Status_ID"];
                        if (rdrReader["Activity_Status_Comment"] != System.DBNull.Value) item.StatusComment = (string)rdrReader["Activity_Status_Comment"];
                        item.TypeID = (short)rdrReader["Activity_Type_ID"];
                        item.Title = (string)rdrReader["Title"];
                        if (rdrReader["Details"] != System.DBNull.Value) item.Details = (string)rdrReader["Details"];
                        if (rdrReader["Scheduled_For"] != System.DBNull.Value) item.ScheduledFor = (DateTime)rdrReader["Scheduled_For"];
                        if (rdrReader["Reminder_On"] != System.DBNull.Value) item.ReminderOn = (DateTime)rdrReader["Reminder_On"];
                        if (rdrReader["Started_On"] != System.DBNull.Value) item.StartedOn = (DateTime)rdrReader["Started_On"];
                        if (rdrReader["Completed_On"] != System.DBNull.Value) item.CompletedOn = (DateTime)rdrReader["Completed_On"];
                        if (rdrReader["Requested_By"] != System.DBNull.Value) item.RequestedBy = (string)rdrReader["Requested_By"];
                        if (rdrReader["Completed_By"] != System.DBNull.Value) item.CompletedBy = (string)rdrReader["Completed_By"];
                        item.IsBillable = (bool)rdrReader["Billable"];
                        if (rdrReader["Invoice_IDs"] != System.DBNull.Value) item.InvoiceIDs = (string)rdrReader["Invoice_IDs"];
                        if (rdrReader["Duration_In_Minutes"] != System.DBNull.Value) item.DurationInMinutes = (int)rdrReader["Duration_In_Minutes"];
                        item.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdrReader["Updated_By"];
                        list.Add(item);
                    }
            }
            // The list is complete only once the reader is exhausted; no partial result comes
            // back.
            return list;
        }

        /// <summary>
        /// Sends only the activity ID to CRM.Pers_Activities_Del and returns true when DeleteRecord
        /// reports more than zero rows. An ID that matches nothing gives false unless the procedure
        /// reports rows anyway.
        /// </summary>
        public static bool Delete(long activityID, string updatedBy = null, DateTime? updatedOn = null)
        {
            bool success = false;
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Value = activityID;
                // As with SaveRecord, the returned count alone decides the result.
                if (db.DeleteRecord("CRM.Pers_Activities_Del", true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Awaitable Delete: same single key parameter, procedure and success test.
        /// </summary>
        public static async Task<bool> DeleteAsync(long activityID, string updatedBy = null, DateTime? updatedOn = null)
        {
            bool success = false;
            using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
            {
                db.AddParam("@ActivityID", System.Data.SqlDbType.BigInt).Value = activityID;
                if (await db.DeleteRecordAsync("CRM.Pers_Activities_Del", true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Same pattern for activity type records, keyed by a short sent as SmallInt. It adds a
        /// category listing and two full listings that differ only in the procedure they run.
        /// </summary>
        public static class ActivityTypes
        {
            /// <summary>
            /// A set ID, zero included, updates through CRM.Pers_Activity_Types_Upd; a null ID
            /// inserts through CRM.Pers_Activity_Types_Ins. Returns true when SaveRecord reports
            /// rows, and only a successful insert changes the model, by setting its ID.
            /// </summary>
            public static bool Save(DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel activityType)
            {
                bool success = false;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                {
                    if (activityType.ID.HasValue)
                    {
                        db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = activityType.ID.Value;
                        // Name and category are both NVarChar 64; keep the four Save branches in
                        // step when either length changes.
                        db.AddParam("@ActivityTypeName", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Name;
                        db.AddParam("@ActivityTypeCategory", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Category;
                        // Comments goes as NText with no length.
                        db.AddParam("@ActivityTypeComments", System.Data.SqlDbType.NText).Value = activityType.Comments;
                        db.AddParam("@Discontinued", System.Data.SqlDbType.Bit).Value = activityType.IsDiscontinued;
                        // As in activity saves, the stored time comes from the local clock, not
                        // from the model's UpdatedOn.
                        db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                        db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = activityType.UpdatedBy;
                        if (db.SaveRecord("CRM.Pers_Activity_Types_Upd", true) > 0) success = true;
                    }

                    else
                    {
                        // The key is output-only here; the procedure supplies it during the
                        // insert.
                        db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Direction = System.Data.ParameterDirection.Output;
                        db.AddParam("@ActivityTypeName", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Name;
                        db.AddParam("@ActivityTypeCategory", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Category;
                        db.AddParam("@ActivityTypeComments", System.Data.SqlDbType.NText).Value = activityType.Comments;
                        db.AddParam("@Discontinued", System.Data.SqlDbType.Bit).Value = activityType.IsDiscontinued;
                        db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                        db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = activityType.UpdatedBy;
                        if (db.SaveRecord("CRM.Pers_Activity_Types_Ins", false) > 0) success = true;
                        // The short unboxing cast needs the output to come back as a SmallInt. A
                        // returned 12, for example, makes ID 12, and later saves of this object
                        // update that row.
                        if (success) activityType.ID = (short)db.Params["@ActivityTypeID"].Value;
                    }
                }
                return success;
            }

            /// <summary>
            /// Awaitable twin of this Save, with the same branching and key write-back after the
            /// awaited call.
            /// </summary>
            public static async Task<bool> SaveAsync(DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel activityType)
            {
                bool success = false;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                {
                    if (activityType.ID.HasValue)
                    {
                        db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = activityType.ID.Value;
                        db.AddParam("@ActivityTypeName", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Name;
                        db.AddParam("@ActivityTypeCategory", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Category;
                        db.AddParam("@ActivityTypeComments", System.Data.SqlDbType.NText).Value = activityType.Comments;
                        db.AddParam("@Discontinued", System.Data.SqlDbType.Bit).Value = activityType.IsDiscontinued;
                        db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                        db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = activityType.UpdatedBy;
                        if (await db.SaveRecordAsync("CRM.Pers_Activity_Types_Upd", true) > 0) success = true;
                    }

                    else
                    {
                        db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Direction = System.Data.ParameterDirection.Output;
                        db.AddParam("@ActivityTypeName", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Name;
                        db.AddParam("@ActivityTypeCategory", System.Data.SqlDbType.NVarChar, 64).Value = activityType.Category;
                        db.AddParam("@ActivityTypeComments", System.Data.SqlDbType.NText).Value = activityType.Comments;
                        db.AddParam("@Discontinued", System.Data.SqlDbType.Bit).Value = activityType.IsDiscontinued;
                        db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = System.DateTime.Now;
                        db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = activityType.UpdatedBy;
                        if (await db.SaveRecordAsync("CRM.Pers_Activity_Types_Ins", false) > 0) success = true;
                        // Set only after the awaited insert reports rows.
                        if (success) activityType.ID = (short)db.Params["@ActivityTypeID"].Value;
                    }
                }
                return success;
            }

            /// <summary>
            /// Returns null when CRM.Pers_Activity_Types_Sel yields no row; otherwise a new model
            /// from the first row only.
            /// </summary>
            public static DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel Retrieve(short activityTypeID)
            {
                DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel entity = null;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                {
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = activityTypeID;
                    using (System.Data.SqlClient.SqlDataReader rdr = db.GetSqlDataReader("CRM.Pers_Activity_Types_Sel", true))
                        if (rdr.Read())
                        {
                            entity = new DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel();
                            // The key, name, Discontinued and Updated_On are read without DBNull
                            // checks, so a NULL in any of them throws InvalidCastException.
                            entity.ID = (short)rdr["Activity_Type_ID"];
                            entity.Name = (string)rdr["Activity_Type_Name"];
                            // Category and comments stay at the model's defaults when their
                            // columns are NULL.
                            if (rdr["Activity_Type_Category"] != System.DBNull.Value) entity.Category = (string)rdr["Activity_Type_Category"];
                            if (rdr["Activity_Type_Comments"] != System.DBNull.Value) entity.Comments = (string)rdr["Activity_Type_Comments"];
                            entity.IsDiscontinued = (bool)rdr["Discontinued"];
                            entity.UpdatedOn = (DateTime)rdr["Updated_On"];
                            if (rdr["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdr["Updated_By"];
                        }
                }
                return entity;
            }

            /// <summary>
            /// Awaitable Retrieve for one type, with the same mapping and the same null result when
            /// there is no row.
            /// </summary>
            public static async Task<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> RetrieveAsync(short activityTypeID)
            {
                DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel entity = null;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                {
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = activityTypeID;
                    using (System.Data.SqlClient.SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Activity_Types_Sel", true))
                        if (await rdrReader.ReadAsync())
                        {
                            entity = new DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel();
                            entity.ID = (short)rdrReader["Activity_Type_ID"];
                            entity.Name = (string)rdrReader["Activity_Type_Name"];
                            if (rdrReader["Activity_Type_Category"] != System.DBNull.Value) entity.Category = (string)rdrReader["Activity_Type_Category"];
                            if (rdrReader["Activity_Type_Comments"] != System.DBNull.Value) entity.Comments = (string)rdrReader["Activity_Type_Comments"];
                            entity.IsDiscontinued = (bool)rdrReader["Discontinued"];
                            entity.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdrReader["Updated_By"];
                        }
                }
                return entity;
            }

            /// <summary>
            /// Reads the first column of each row by position, not by name, and skips NULLs.
            /// Strings are added as returned, so ordering and duplicate removal are left to the
            /// procedure. Rows "Call", NULL, "Visit" give a two-item list.
            /// </summary>
            public static List<string> ListCategories()
            {
                List<string> list = new List<string>();
                // No parameters are added before this call, so the procedure runs with none.
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                    using (SqlDataReader rdr = db.GetSqlDataReader("CRM.Pers_Activity_Types_Grid_3", true))
                        while (rdr.Read())
                            if (rdr[0] != DBNull.Value) list.Add((string)rdr[0]);
                return list;
            }

            /// <summary>
            /// Awaitable ListCategories: same ordinal read and NULL skipping, and an empty list
            /// when there are no rows.
            /// </summary>
            public static async Task<List<string>> ListCategoriesAsync()
            {
                List<string> list = new List<string>();
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                    using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Activity_Types_Grid_3", true))
                        while (await rdrReader.ReadAsync())
                            if (rdrReader[0] != DBNull.Value) list.Add((string)rdrReader[0]);
                return list;
            }

            /// <summary>
            /// Builds one model per row of CRM.Pers_Activity_Types_Grid_2 with the same mapping as
            /// Retrieve. ListAll does the same over Grid_1, and the only difference between them is
            /// which procedure runs.
            /// </summary>
            public static List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> List()
            {
                List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> list = new List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel>();
                DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel item;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                    using (SqlDataReader rdr = db.GetSqlDataReader("CRM.Pers_Activity_Types_Grid_2", true))
                        while (rdr.Read())
                        {
                            item = new DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel();
                            item.ID = (short)rdr["Activity_Type_ID"];
                            item.Name = (string)rdr["Activity_Type_Name"];
                            if (rdr["Activity_Type_Category"] != System.DBNull.Value) item.Category = (string)rdr["Activity_Type_Category"];
                            if (rdr["Activity_Type_Comments"] != System.DBNull.Value) item.Comments = (string)rdr["Activity_Type_Comments"];
                            item.IsDiscontinued = (bool)rdr["Discontinued"];
                            item.UpdatedOn = (DateTime)rdr["Updated_On"];
                            if (rdr["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdr["Updated_By"];
                            // A new model on each pass, so list entries never share an object.
                            list.Add(item);
                        }
                return list;
            }

            /// <summary>
            /// Awaitable List over Grid_2 with the same mapping; it returns an empty list when
            /// there are no rows.
            /// </summary>
            public static async Task<List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel>> ListAsync()
            {
                DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel item;
                List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> list = new List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel>();
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                    using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Activity_Types_Grid_2", true))
                        while (await rdrReader.ReadAsync())
                        {
                            item = new DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel();
                            item.ID = (short)rdrReader["Activity_Type_ID"];
                            item.Name = (string)rdrReader["Activity_Type_Name"];
                            if (rdrReader["Activity_Type_Category"] != System.DBNull.Value) item.Category = (string)rdrReader["Activity_Type_Category"];
                            if (rdrReader["Activity_Type_Comments"] != System.DBNull.Value) item.Comments = (string)rdrReader["Activity_Type_Comments"];
                            item.IsDiscontinued = (bool)rdrReader["Discontinued"];
                            item.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdrReader["Updated_By"];
                            list.Add(item);
                        }

                return list;
            }

            /// <summary>
            /// Same mapping as List, run against CRM.Pers_Activity_Types_Grid_1; any difference in
            /// which rows come back lies in that procedure's result.
            /// </summary>
            public static List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> ListAll()
            {
                List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> list = new List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel>();
                DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel item;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                    using (SqlDataReader rdr = db.GetSqlDataReader("CRM.Pers_Activity_Types_Grid_1", true))
                        while (rdr.Read())
                        {
                            item = new DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel();
                            item.ID = (short)rdr["Activity_Type_ID"];
                            item.Name = (string)rdr["Activity_Type_Name"];
                            if (rdr["Activity_Type_Category"] != System.DBNull.Value) item.Category = (string)rdr["Activity_Type_Category"];
                            if (rdr["Activity_Type_Comments"] != System.DBNull.Value) item.Comments = (string)rdr["Activity_Type_Comments"];
                            item.IsDiscontinued = (bool)rdr["Discontinued"];
                            item.UpdatedOn = (DateTime)rdr["Updated_On"];
                            if (rdr["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdr["Updated_By"];
                            list.Add(item);
                        }
                return list;
            }

            /// <summary>
            /// Awaitable ListAll over Grid_1, with the same per-row mapping and an empty list for
            /// no rows.
            /// </summary>
            public static async Task<List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel>> ListAllAsync()
            {
                DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel item;
                List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel> list = new List<DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel>();

                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                    using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Activity_Types_Grid_1", true))
                        while (await rdrReader.ReadAsync())
                        {
                            item = new DorroRel.Areas.CRM.Models.PersActivityModel.ActivityTypeModel();
                            item.ID = (short)rdrReader["Activity_Type_ID"];
                            item.Name = (string)rdrReader["Activity_Type_Name"];
                            if (rdrReader["Activity_Type_Category"] != System.DBNull.Value) item.Category = (string)rdrReader["Activity_Type_Category"];
                            if (rdrReader["Activity_Type_Comments"] != System.DBNull.Value) item.Comments = (string)rdrReader["Activity_Type_Comments"];
                            item.IsDiscontinued = (bool)rdrReader["Discontinued"];
                            item.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdrReader["Updated_By"];
                            list.Add(item);
                        }

                return list;
            }

            /// <summary>
            /// Sends the ID, a Discontinued flag that is true unless the caller passes false, the
            /// caller's name and a time to CRM.Pers_Activity_Types_Del. Success means DeleteRecord
            /// reported more than zero rows.
            /// </summary>
            public static bool Delete(short activityTypeID, bool isDiscontinued = true, string updatedBy = null, DateTime? updatedOn = null)
            {
                bool success = false;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                {
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = activityTypeID;
                    // The flag is sent as given, so a caller passing false sends Discontinued 0
                    // through this same procedure.
                    db.AddParam("@Discontinued", System.Data.SqlDbType.Bit).Value = isDiscontinued;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = updatedBy;
                    // A time given by the caller is used; otherwise local now is used. Delete(5)
                    // with no other arguments sends ID 5, Discontinued true and the current local
                    // time, stored to the minute as SmallDateTime.
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : System.DateTime.Now);
                    if (db.DeleteRecord("CRM.Pers_Activity_Types_Del", true) > 0) success = true;
                }
                return success;
            }

            /// <summary>
            /// Awaitable Delete: the same four parameters, the same fallback to local now and the
            /// same row-count test.
            /// </summary>
            public static async Task<bool> DeleteAsync(short activityTypeID, bool isDiscontinued = true, string updatedBy = null, DateTime? updatedOn = null)
            {
                bool success = false;
                using (DorroRel.Sql.Database db = new DorroRel.Sql.Database())
                {
                    db.AddParam("@ActivityTypeID", System.Data.SqlDbType.SmallInt).Value = activityTypeID;
                    db.AddParam("@Discontinued", System.Data.SqlDbType.Bit).Value = isDiscontinued;
                    db.AddParam("@UpdatedBy", System.Data.SqlDbType.NVarChar, 128).Value = updatedBy;
                    // When updatedOn is null the current time is taken before the await, as in the
                    // blocking version.
                    db.AddParam("@UpdatedOn", System.Data.SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : System.DateTime.Now);
                    if (await db.DeleteRecordAsync("CRM.Pers_Activity_Types_Del", true) > 0) success = true;
                }
                return success;
            }
        }
    }
}
