/*
 * Stores and reads the organisation activity-type lookup through CRM stored procedures, mapping
 * between reader columns and OrgActivityModel.ActivityTypeModel. SaveAsync picks update or insert
 * from the ID and writes a generated key back onto the caller's model. RetrieveAsync returns one
 * type or null, and ListAllAsync returns every type, both with the same column mapping. Each
 * method opens and disposes its own Database, so calls share no state.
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
    /// Data access for the activities logged against organisations; every call opens its own
    /// Database in a using block.
    /// </summary>
    public static class OrgActivities {
        /// <summary>
        /// The organisation activity-type lookup, the twin of PersActivities.ActivityTypes; keys
        /// are SmallInt and read back with a (short) cast.
        /// </summary>
        public static class ActivityTypes {
            /// <summary>
            /// A null ID inserts and receives the new key; any value updates. True only when the
            /// procedure reports affected rows.
            /// </summary>
            public static async Task<bool> SaveAsync(OrgActivityModel.ActivityTypeModel activityType) {
                bool success = false;
                using(Database db = new Database()) {
                    // Both branches stamp UpdatedOn with this process's local DateTime.Now, so the
                    // model's own UpdatedOn is never sent and still holds its old value after the
                    // save.
                    if (activityType.ID.HasValue) {
                        db.AddParam("@ActivityTypeID",SqlDbType.SmallInt).Value = activityType.ID.Value;
                        db.AddParam("@ActivityTypeName",SqlDbType.NVarChar,64).Value = activityType.Name;
                        db.AddParam("@ActivityTypeCategory",SqlDbType.NVarChar,64).Value = activityType.Category;
                        // Comments goes as NText with no size given, unlike the 64-character name
                        // and category.
                        db.AddParam("@ActivityTypeComments",SqlDbType.NText).Value = activityType.Comments;
                        // IsDiscontinued is sent on both branches, so a type can be inserted
                        // already discontinued.
                        db.AddParam("@Discontinued",SqlDbType.Bit).Value = activityType.IsDiscontinued;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = DateTime.Now;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = activityType.UpdatedBy;
                        // The update also gives false when the procedure reports no rows, for
                        // example for an ID that matches nothing.
                        if (await db.SaveRecordAsync("CRM.Orgs_Activity_Types_Upd",true) > 0) success = true;
                    } else {
                        // The output parameter is declared first, but its value is only read after
                        // SaveRecordAsync returns.
                        db.AddParam("@ActivityTypeID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                        db.AddParam("@ActivityTypeName",SqlDbType.NVarChar,64).Value = activityType.Name;
                        db.AddParam("@ActivityTypeCategory",SqlDbType.NVarChar,64).Value = activityType.Category;
                        db.AddParam("@ActivityTypeComments",SqlDbType.NText).Value = activityType.Comments;
                        db.AddParam("@Discontinued",SqlDbType.Bit).Value = activityType.IsDiscontinued;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = DateTime.Now;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = activityType.UpdatedBy;
                        // Zero reported rows leaves the ID null, so the same model would again
                        // take the insert branch on a later save.
                        if (await db.SaveRecordAsync("CRM.Orgs_Activity_Types_Ins",false) > 0) success = true;
                        // The output key is read only after a successful insert.
                        if (success) activityType.ID = (short) db.Params["@ActivityTypeID"].Value;
                    }
                }
                return success;
            }

            /// <summary>
            /// Returns null when no type has this ID.
            /// </summary>
            public static async Task<OrgActivityModel.ActivityTypeModel> RetrieveAsync(short activityTypeID) {
                OrgActivityModel.ActivityTypeModel entity = null;
                using(Database db = new Database()) {
                    db.AddParam("@ActivityTypeID",SqlDbType.SmallInt).Value = activityTypeID;
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Activity_Types_Sel", true)) {
                        // Only the first row is read; any further rows the procedure returns are
                        // ignored.
                        if (await rdrReader.ReadAsync()) {
                            entity = new OrgActivityModel.ActivityTypeModel();
                            // ID, Name, Discontinued and Updated_On are cast directly and throw
                            // InvalidCastException on NULL; Category, Comments and Updated_By are
                            // left null when their column is NULL.
                            entity.ID = (short?) rdrReader["Activity_Type_ID"];
                            entity.Name = (string) rdrReader["Activity_Type_Name"];
                            if (rdrReader["Activity_Type_Category"] != DBNull.Value) entity.Category = (string) rdrReader["Activity_Type_Category"];
                            if (rdrReader["Activity_Type_Comments"] != DBNull.Value) entity.Comments = (string) rdrReader["Activity_Type_Comments"];
                            entity.IsDiscontinued = (bool) rdrReader["Discontinued"];
                            entity.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != DBNull.Value) entity.UpdatedBy = (string) rdrReader["Updated_By"];
                        }
                    }
                }
                return entity;
            }

            /// <summary>
            /// Every type, discontinued ones included; an empty list, never null, when there are
            /// none.
            /// </summary>
            public static async Task<List<OrgActivityModel.ActivityTypeModel>> ListAllAsync() {
                List<OrgActivityModel.ActivityTypeModel> list = new List<OrgActivityModel.ActivityTypeModel>();
                // item is reassigned on each row, so every list entry is a distinct object.
                OrgActivityModel.ActivityTypeModel item;
                using(Database db = new Database()) {
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Activity_Types_Grid_1", true)) {
                        while (await rdrReader.ReadAsync()) {
                            // This mapping repeats RetrieveAsync column for column; a column
                            // change must be made in both places, or the two methods will
                            // disagree.
                            item = new OrgActivityModel.ActivityTypeModel();
                            item.ID = (short?) rdrReader["Activity_Type_ID"];
                            item.Name = (string) rdrReader["Activity_Type_Name"];
                            if (rdrReader["Activity_Type_Category"] != DBNull.Value) item.Category = (string) rdrReader["Activity_Type_Category"];
                            if (rdrReader["Activity_Type_Comments"] != DBNull.Value) item.Comments = (string) rdrReader["Activity_Type_Comments"];
                            item.IsDiscontinued = (bool) rdrReader["Discontinued"];
                            item.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                            if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string) rdrReader["Updated_By"];
                            list.Add(item);
                        }
                    }
                }
                return list;
            }
        }
    }
}
