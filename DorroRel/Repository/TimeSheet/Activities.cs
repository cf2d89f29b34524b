/*
 * Reads, lists and saves time-sheet activity types through stored procedures. ListAllAsync and
 * RetrieveAsync map reader rows into ActivityTypeModel the same way: required columns are cast
 * directly, and optional ones are checked against DBNull first. SaveAsync picks between the update
 * and insert procedures by whether the model already carries an ID. On insert, it copies the
 * database-generated key back into the model.
 */
using DorroRel.Areas.TimeSheet.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.TimeSheet
{
    /// <summary>
    /// Static data access for time-sheet activities; every method opens its own Database in a
    /// using block, so no connection outlives a call.
    /// </summary>
    public static class Activities {
        /// <summary>
        /// Activity types, each with a name and a category.
        /// </summary>
        public static class ActivityTypes {
            /// <summary>
            /// Lists every activity type; an empty list when there are none.
            /// </summary>
            public async static Task<List<ActivityModel.ActivityTypeModel>> ListAllAsync() {
                List<ActivityModel.ActivityTypeModel> list = new List<ActivityModel.ActivityTypeModel>();
                ActivityModel.ActivityTypeModel activityType;
                using(Database db = new Database()) {
                    // The reader is declared inside the Database block, so it is disposed before
                    // the database that produced it.
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("TimeSheet.Activity_Types_Grid_1", true)) {
                        while (await rdrReader.ReadAsync()) {
                            activityType = new ActivityModel.ActivityTypeModel();
                            // The unbox to short? works only when the column value is boxed as a
                            // short. The reader shim converts an unsigned ushort to Int16 for this
                            // reason; any other boxed type would throw InvalidCastException here.
                            activityType.ID = (short?) rdrReader["Activity_Type_ID"];
                            activityType.Name = (string) rdrReader["Activity_Type_Name"];
                            // Category and UpdatedBy may be NULL and are then left at their
                            // defaults. Name and UpdatedOn are cast directly, so a NULL in either
                            // column throws.
                            if (rdrReader["Activity_Category"] != DBNull.Value) activityType.Category = (string) rdrReader["Activity_Category"];
                            activityType.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != DBNull.Value) activityType.UpdatedBy = (string) rdrReader["Updated_By"];
                            list.Add(activityType);
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// Returns null when no row matches the ID.
            /// </summary>
            public async static Task<ActivityModel.ActivityTypeModel> RetrieveAsync(short activityTypeID) {
                // Stays null when the procedure returns no row, which is how callers detect a
                // missing ID.
                ActivityModel.ActivityTypeModel entity = null;
                using(Database db = new Database()) {
                    db.AddParam("@ActivityTypeID",SqlDbType.SmallInt).Value = activityTypeID;
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("TimeSheet.Activity_Types_Sel", true)) {
                        // Only the first row is read; any further rows are ignored.
                        if (await rdrReader.ReadAsync()) {
                            entity = new ActivityModel.ActivityTypeModel();
                            entity.ID = (short?) rdrReader["Activity_Type_ID"];
                            entity.Name = (string) rdrReader["Activity_Type_Name"];
                            if (rdrReader["Activity_Category"] != DBNull.Value) entity.Category = (string) rdrReader["Activity_Category"];
                            entity.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != DBNull.Value) entity.UpdatedBy = (string) rdrReader["Updated_By"];
                        }
                    }
                }
                return entity;
            }

            /// <summary>
            /// Updates the activity type when its ID is set, otherwise inserts it and fills in the
            /// new ID; true when the database reports a change.
            /// </summary>
            public async static Task<bool> SaveAsync(ActivityModel.ActivityTypeModel activityType) {
                bool success = false;
                using(Database db = new Database()) {
                    // A set ID means the row already exists. For example, ID 7 runs the update
                    // procedure, while a null ID falls to the insert branch.
                    if (activityType.ID.HasValue) {
                        db.AddParam("@ActivityTypeID",SqlDbType.SmallInt).Value = activityType.ID.Value;
                        db.AddParam("@ActivityTypeName",SqlDbType.NVarChar,64).Value = activityType.Name;
                        db.AddParam("@ActivityCategory",SqlDbType.NVarChar,64).Value = activityType.Category;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = activityType.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = activityType.UpdatedBy;
                        if (await db.SaveRecordAsync("TimeSheet.Activity_Types_Upd",true) > 0) success = true;
                    } else {
                        // The key is declared as an output parameter so the insert procedure can
                        // hand back the new SmallInt. No input value is sent for it.
                        db.AddParam("@ActivityTypeID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                        db.AddParam("@ActivityTypeName",SqlDbType.NVarChar,64).Value = activityType.Name;
                        db.AddParam("@ActivityCategory",SqlDbType.NVarChar,64).Value = activityType.Category;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = activityType.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = activityType.UpdatedBy;
                        // The result is true only when the procedure reports more than zero
                        // affected rows; zero leaves success false and the model's ID still null.
                        if (await db.SaveRecordAsync("TimeSheet.Activity_Types_Ins",false) > 0) success = true;
                        // The new key is read only once success is known.
                        if (success) activityType.ID = (short) db.Params["@ActivityTypeID"].Value;
                    }
                }
                // A false result on the update path leaves the model unchanged, so the caller can
                // retry or report it.
                return success;
            }
        }
    }
}
