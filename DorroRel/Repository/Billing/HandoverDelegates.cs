using DorroRel.Areas.Billing.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Billing
{
    /// <summary>
    /// Static data access for the delegates who take goods over on an invoice; every method opens
    /// its own Database in a using block, so no connection outlives a call.
    /// </summary>
    public static class HandoverDelegates {
        /// <summary>
        /// Lists every delegate; an empty list when there are none.
        /// </summary>
        public async static Task<List<HandoverDelegateModel>> ListAsync() {
            List<HandoverDelegateModel> list = new List<HandoverDelegateModel>();
            HandoverDelegateModel handoverDelegate;
            using(Database db = new Database()) {
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Handover_Delegates_Grid_1", true)) {
                    while (await rdrReader.ReadAsync()) {
                        handoverDelegate = new HandoverDelegateModel();
                        handoverDelegate.ID = (short?) rdrReader["Record_ID"];
                        handoverDelegate.Name = (string) rdrReader["Delegate_Name"];
                        if (rdrReader["Delegate_ID_1"] != DBNull.Value) handoverDelegate.ID1 = (string) rdrReader["Delegate_ID_1"];
                        if (rdrReader["Delegate_ID_2"] != DBNull.Value) handoverDelegate.ID2 = (string) rdrReader["Delegate_ID_2"];
                        if (rdrReader["Delegate_ID_3"] != DBNull.Value) handoverDelegate.ID3 = (string) rdrReader["Delegate_ID_3"];
                        handoverDelegate.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) handoverDelegate.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(handoverDelegate);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Updates the delegate when its ID is set, otherwise inserts it and fills in the new ID;
        /// true when the database reports a change.
        /// </summary>
        public async static Task<bool> SaveAsync(HandoverDelegateModel handoverDelegate) {
            bool success = false;
            using(Database db = new Database()) {
                if (handoverDelegate.ID.HasValue) {
                    db.AddParam("@RecordID",SqlDbType.SmallInt).Value = handoverDelegate.ID.Value;
                    db.AddParam("@DelegateName",SqlDbType.NVarChar,128).Value = handoverDelegate.Name;
                    db.AddParam("@DelegateID1",SqlDbType.NVarChar,64).Value = handoverDelegate.ID1;
                    db.AddParam("@DelegateID2",SqlDbType.NVarChar,64).Value = handoverDelegate.ID2;
                    db.AddParam("@DelegateID3",SqlDbType.NVarChar,64).Value = handoverDelegate.ID3;
                    db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = handoverDelegate.UpdatedOn;
                    db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = handoverDelegate.UpdatedBy;
                    if (await db.SaveRecordAsync("Billing.Handover_Delegates_Upd",true) > 0) success = true;
                } else {
                    db.AddParam("@RecordID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                    db.AddParam("@DelegateName",SqlDbType.NVarChar,128).Value = handoverDelegate.Name;
                    db.AddParam("@DelegateID1",SqlDbType.NVarChar,64).Value = handoverDelegate.ID1;
                    db.AddParam("@DelegateID2",SqlDbType.NVarChar,64).Value = handoverDelegate.ID2;
                    db.AddParam("@DelegateID3",SqlDbType.NVarChar,64).Value = handoverDelegate.ID3;
                    db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = handoverDelegate.UpdatedOn;
                    db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = handoverDelegate.UpdatedBy;
                    if (await db.SaveRecordAsync("Billing.Handover_Delegates_Ins",false) > 0) success = true;
                    // The new key is read only once success is known.
                    if (success) handoverDelegate.ID = (short) db.Params["@RecordID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// Deletes one delegate; false when no row matched.
        /// </summary>
        public async static Task<bool> DeleteAsync(short recordID) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@RecordID",SqlDbType.SmallInt).Value = recordID;
                if (await db.DeleteRecordAsync("Billing.Handover_Delegates_Del",true) > 0) success = true;
            }
            return success;
        }
    }
}
