/*
 * Maps time-sheet projects and project categories between stored procedures and models. Each
 * method fills the parameters of a fresh Database, runs one procedure and copies the reader's
 * columns onto ProjectModel or CategoryModel objects. Nullable columns are checked for DBNull
 * before the cast; the others must be present and hold exactly the boxed type the cast expects.
 * Search, the category reads and the category update let database errors reach the caller, and
 * only the category insert turns them into a false result.
 */
using DorroRel.Areas.TimeSheet.Models;
using DorroRel.Areas.TimeSheet.ViewModels.Projects;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using static Norvitor.Utils.SecurityHelper;
using static DorroRel.Repository.CRM.Organizations;

namespace DorroRel.Repository.TimeSheet
{
    /// <summary>
    /// Static data access for time-sheet projects; every method opens its own Database in a using
    /// block, so no connection outlives a call.
    /// </summary>
    public static class Projects {
        /// <summary>
        /// The projects that meet every criterion of the search page, latest scheduled first; an
        /// empty criterion does not filter. A * in a text is a wildcard; without an exact match the
        /// title is searched anywhere in the title, and the other texts always are.
        /// </summary>
        public async static Task<List<ProjectModel>> SearchAsync(Search_ViewModel criteria) {
            // Stays empty when the procedure returns no rows, so callers never get null.
            List<ProjectModel> list = new List<ProjectModel>();
            ProjectModel project;
            using(Database db = new Database()) {
                // Each text criterion goes through CleanupSqlSearchTextFilter and then
                // LikePattern. Only the title's second argument varies, so Exact changes the
                // title's pattern alone, and the other three texts always pass true.
                db.AddParam("@Title",SqlDbType.NVarChar,256).Value = LikePattern(CleanupSqlSearchTextFilter(criteria.Title), !criteria.Exact);
                db.AddParam("@Customer",SqlDbType.NVarChar,256).Value = LikePattern(CleanupSqlSearchTextFilter(criteria.Customer), true);
                // Any criterion that reaches its parameter as null is sent as SQL NULL, because
                // Database.Prepare turns null input values into DBNull before the call.
                db.AddParam("@ScheduledAfter",SqlDbType.DateTime).Value = criteria.After;
                db.AddParam("@ScheduledBefore",SqlDbType.DateTime).Value = criteria.Before;
                // The colon-separated IDs go as the comma-separated list the procedure splits.
                db.AddParam("@IDs",SqlDbType.VarChar,1024).Value = string.IsNullOrWhiteSpace(criteria.IDs) ? null : criteria.IDs.Replace(" ", "").Replace(':', ',');
                db.AddParam("@ProjectManager",SqlDbType.NVarChar,128).Value = LikePattern(CleanupSqlSearchTextFilter(criteria.ProjectManager), true);
                db.AddParam("@ContactDetails",SqlDbType.NVarChar,512).Value = LikePattern(CleanupSqlSearchTextFilter(criteria.ContactDetails), true);
                db.AddParam("@CategoryID",SqlDbType.SmallInt).Value = criteria.Category;
                // The (byte?) cast keeps a null Status null; any other Status is sent as the
                // enum's underlying number, to match TinyInt.
                db.AddParam("@Status",SqlDbType.TinyInt).Value = (byte?) criteria.Status;
                // With throwOnError true, a DbException propagates instead of yielding a null
                // reader, so the loop needs no null check.
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("TimeSheet.Projects_Search", true)) {
                    while (await rdrReader.ReadAsync()) {
                        project = new ProjectModel();
                        // Columns read without a DBNull check (ID, title, status, both scheduled
                        // dates, Updated_On) must never be NULL, or the cast throws
                        // InvalidCastException. Each cast also needs the exact boxed type, e.g. a
                        // short for Category_ID.
                        project.ID = (int) rdrReader["Project_ID"];
                        project.Title = (string) rdrReader["Project_Title"];
                        if (rdrReader["Organization_ID"] != DBNull.Value) project.OrganizationID = (int) rdrReader["Organization_ID"];
                        if (rdrReader["Person_ID"] != DBNull.Value) project.PersonID = (int) rdrReader["Person_ID"];
                        if (rdrReader["Customer_Name"] != DBNull.Value) project.CustomerName = (string) rdrReader["Customer_Name"];
                        if (rdrReader["End_Customer"] != DBNull.Value) project.EndCustomer = (string) rdrReader["End_Customer"];
                        if (rdrReader["Category_ID"] != DBNull.Value) project.CategoryID = (short) rdrReader["Category_ID"];
                        // The TinyInt arrives boxed as a byte and is unboxed as a byte before it
                        // becomes a ProjectStatus. A number with no named member is still kept as
                        // that number.
                        project.Status = (ProjectStatus) (byte) rdrReader["Project_Status"];
                        project.ScheduledStart = (DateTime) rdrReader["Scheduled_Start"];
                        project.ScheduledEnd = (DateTime) rdrReader["Scheduled_End"];
                        if (rdrReader["Started_On"] != DBNull.Value) project.StartedOn = (DateTime) rdrReader["Started_On"];
                        if (rdrReader["Ended_On"] != DBNull.Value) project.EndedOn = (DateTime) rdrReader["Ended_On"];
                        if (rdrReader["Project_Manager"] != DBNull.Value) project.ProjectManager = (string) rdrReader["Project_Manager"];
                        if (rdrReader["Contact_Details"] != DBNull.Value) project.ContactDetails = (string) rdrReader["Contact_Details"];
                        project.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) project.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(project);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Project categories.
        /// </summary>
        public static class Categories {
            /// <summary>
            /// Lists every project category; an empty list when there are none.
            /// </summary>
            public async static Task<List<ProjectModel.CategoryModel>> ListAllAsync() {
                List<ProjectModel.CategoryModel> list = new List<ProjectModel.CategoryModel>();
                ProjectModel.CategoryModel category;
                using(Database db = new Database()) {
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("TimeSheet.Project_Categories_Grid_1", true)) {
                        while (await rdrReader.ReadAsync()) {
                            category = new ProjectModel.CategoryModel();
                            // The (short?) cast unboxes a boxed short into the nullable ID. A NULL
                            // Category_ID would throw here, because only Updated_By is checked for
                            // DBNull.
                            category.ID = (short?) rdrReader["Category_ID"];
                            category.Name = (string) rdrReader["Category_Name"];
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
            public async static Task<ProjectModel.CategoryModel> RetrieveAsync(short categoryID) {
                ProjectModel.CategoryModel entity = null;
                using(Database db = new Database()) {
                    db.AddParam("@CategoryID",SqlDbType.SmallInt).Value = categoryID;
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("TimeSheet.Project_Categories_Sel", true)) {
                        // Only the first row is mapped and any further rows are ignored; with no
                        // row, entity stays null.
                        if (await rdrReader.ReadAsync()) {
                            entity = new ProjectModel.CategoryModel();
                            entity.ID = (short?) rdrReader["Category_ID"];
                            entity.Name = (string) rdrReader["Category_Name"];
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
            public async static Task<bool> SaveAsync(ProjectModel.CategoryModel category) {
                bool success = false;
                using(Database db = new Database()) {
                    // The branch depends on HasValue alone, so an ID of 0 still counts as set and
                    // goes to the update procedure.
                    if (category.ID.HasValue) {
                        db.AddParam("@CategoryID",SqlDbType.SmallInt).Value = category.ID.Value;
                        db.AddParam("@CategoryName",SqlDbType.NVarChar,64).Value = category.Name;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = category.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = category.UpdatedBy;
                        // Database errors reach the caller here. The call returns true only when
                        // ExecuteNonQuery's count is above zero, so a call that changes no row
                        // gives false without throwing.
                        if (await db.SaveRecordAsync("TimeSheet.Project_Categories_Upd",true) > 0) success = true;
                    } else {
                        // This parameter gets no value, because Database.Prepare replaces null
                        // only on input parameters; the procedure fills it.
                        db.AddParam("@CategoryID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                        db.AddParam("@CategoryName",SqlDbType.NVarChar,64).Value = category.Name;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = category.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = category.UpdatedBy;
                        // Unlike the update, throwOnError is false here, so a DbException comes
                        // back as 0 rows and false, and category.ID stays null. For a SmallInt
                        // output parameter, SqlParameter.Value returns a short, which the (short)
                        // cast below unboxes.
                        if (await db.SaveRecordAsync("TimeSheet.Project_Categories_Ins",false) > 0) success = true;
                        // The new key is read only once success is known.
                        if (success) category.ID = (short) db.Params["@CategoryID"].Value;
                    }
                }
                return success;
            }
        }
    }
}
