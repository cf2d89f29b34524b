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
    /// The flags set on persons: a flag is its row, so there is nothing to update.
    /// </summary>
    public static class PersFlags
    {
        /// <summary>
        /// Inserts the flag and receives the new key; false when the person already has it.
        /// </summary>
        public static async Task<bool> SaveAsync(PersFlagModel persFlag)
        {
            bool success = false;
            using (Database db = new Database())
            {
                db.AddParam("@RecordID", SqlDbType.BigInt).Direction = ParameterDirection.Output;
                db.AddParam("@PersonID", SqlDbType.Int).Value = persFlag.PersonID;
                db.AddParam("@FieldID", SqlDbType.SmallInt).Value = persFlag.FieldID;
                db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = persFlag.UpdatedOn;
                db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = persFlag.UpdatedBy;
                if (await db.SaveRecordAsync("CRM.Pers_Flag_Fields_Ins", false) > 0) success = true;
                if (success) persFlag.ID = (long)db.Params["@RecordID"].Value;
            }
            return success;
        }

        /// <summary>
        /// The person's flags with their field's category, name and comments; an empty list, never null.
        /// </summary>
        public static async Task<List<PersFlagModel>> ListAsync(int personID)
        {
            List<PersFlagModel> list = new List<PersFlagModel>();
            PersFlagModel item;
            using (Database db = new Database())
            {
                db.AddParam("@PersonID", SqlDbType.Int).Value = personID;
                using (SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Flag_Fields_Grid_1", true))
                    while (await rdrReader.ReadAsync())
                    {
                        item = new PersFlagModel();
                        item.ID = (long)rdrReader["Record_ID"];
                        item.PersonID = (int)rdrReader["Person_ID"];
                        item.FieldID = (short)rdrReader["Field_ID"];
                        if (rdrReader["Field_Category"] != DBNull.Value) item.Category = (string)rdrReader["Field_Category"];
                        item.Name = (string)rdrReader["Field_Name"];
                        if (rdrReader["Field_Comments"] != DBNull.Value) item.Comments = (string)rdrReader["Field_Comments"];
                        item.UpdatedOn = (DateTime)rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string)rdrReader["Updated_By"];
                        list.Add(item);
                    }
            }
            return list;
        }

        /// <summary>
        /// False when no flag has this ID.
        /// </summary>
        public static async Task<bool> DeleteAsync(long persFlagID)
        {
            using (Database db = new Database())
            {
                db.AddParam("@RecordID", SqlDbType.BigInt).Value = persFlagID;
                return await db.DeleteRecordAsync("CRM.Pers_Flag_Fields_Del", true) > 0;
            }
        }
    }
}
