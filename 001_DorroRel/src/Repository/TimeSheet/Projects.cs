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
    /// Static data access for time-sheet projects; every method opens its own Database in a using
    /// block, so no connection outlives a call.
    /// </summary>
    public static class Projects {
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
                    if (category.ID.HasValue) {
                        db.AddParam("@CategoryID",SqlDbType.SmallInt).Value = category.ID.Value;
                        db.AddParam("@CategoryName",SqlDbType.NVarChar,64).Value = category.Name;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = category.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = category.UpdatedBy;
                        if (await db.SaveRecordAsync("TimeSheet.Project_Categories_Upd",true) > 0) success = true;
                    } else {
                        db.AddParam("@CategoryID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                        db.AddParam("@CategoryName",SqlDbType.NVarChar,64).Value = category.Name;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = category.UpdatedOn;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = category.UpdatedBy;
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
