/*
 * Reads, saves and deletes handover transport records through Billing stored procedures, mapping
 * between reader columns and HandoverTransportModel. ListAsync maps every row. SaveAsync chooses
 * update or insert by whether the model has an ID and, on insert, writes the generated key back
 * onto the model the caller passed. DeleteAsync removes one row by key. No state is shared between
 * calls.
 */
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
    /// Static data access for the means of transport of handed-over goods; every method opens its
    /// own Database in a using block, so no connection outlives a call.
    /// </summary>
    public static class HandoverTransports {
        /// <summary>
        /// Lists every transport; an empty list when there are none.
        /// </summary>
        public async static Task<List<HandoverTransportModel>> ListAsync() {
            List<HandoverTransportModel> list = new List<HandoverTransportModel>();
            HandoverTransportModel handoverTransport;
            using(Database db = new Database()) {
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Billing.Handover_Transports_Grid_1", true)) {
                    // The single variable declared above gets a new model on every row, so each
                    // list entry is a separate object.
                    while (await rdrReader.ReadAsync()) {
                        handoverTransport = new HandoverTransportModel();
                        // Record_ID, Transport_Name and Updated_On are cast without a DBNull
                        // check, so a NULL in any of them throws InvalidCastException; the four
                        // details and Updated_By stay null on the model when their column is NULL.
                        handoverTransport.ID = (short?) rdrReader["Record_ID"];
                        handoverTransport.Name = (string) rdrReader["Transport_Name"];
                        if (rdrReader["Transport_Detail_1"] != DBNull.Value) handoverTransport.Detail1 = (string) rdrReader["Transport_Detail_1"];
                        if (rdrReader["Transport_Detail_2"] != DBNull.Value) handoverTransport.Detail2 = (string) rdrReader["Transport_Detail_2"];
                        if (rdrReader["Transport_Detail_3"] != DBNull.Value) handoverTransport.Detail3 = (string) rdrReader["Transport_Detail_3"];
                        if (rdrReader["Transport_Detail_4"] != DBNull.Value) handoverTransport.Detail4 = (string) rdrReader["Transport_Detail_4"];
                        handoverTransport.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) handoverTransport.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(handoverTransport);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Updates the transport when its ID is set, otherwise inserts it and fills in the new ID;
        /// true when the database reports a change.
        /// </summary>
        public async static Task<bool> SaveAsync(HandoverTransportModel handoverTransport) {
            bool success = false;
            using(Database db = new Database()) {
                // A model whose ID is 0 still counts as set and goes to the update procedure; only
                // a null ID inserts.
                if (handoverTransport.ID.HasValue) {
                    db.AddParam("@RecordID",SqlDbType.SmallInt).Value = handoverTransport.ID.Value;
                    db.AddParam("@TransportName",SqlDbType.NVarChar,128).Value = handoverTransport.Name;
                    db.AddParam("@TransportDetail1",SqlDbType.NVarChar,64).Value = handoverTransport.Detail1;
                    db.AddParam("@TransportDetail2",SqlDbType.NVarChar,64).Value = handoverTransport.Detail2;
                    db.AddParam("@TransportDetail3",SqlDbType.NVarChar,64).Value = handoverTransport.Detail3;
                    db.AddParam("@TransportDetail4",SqlDbType.NVarChar,64).Value = handoverTransport.Detail4;
                    // UpdatedOn is taken from the model as supplied rather than stamped here, and
                    // the SmallDateTime parameter rounds it to the minute and has a narrower range
                    // than DateTime.
                    db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = handoverTransport.UpdatedOn;
                    db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = handoverTransport.UpdatedBy;
                    // Any positive count is success, so a procedure reporting several rows still
                    // gives true.
                    if (await db.SaveRecordAsync("Billing.Handover_Transports_Upd",true) > 0) success = true;
                } else {
                    // On insert the key parameter is output-only; no value is sent and the
                    // procedure fills it.
                    db.AddParam("@RecordID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                    db.AddParam("@TransportName",SqlDbType.NVarChar,128).Value = handoverTransport.Name;
                    db.AddParam("@TransportDetail1",SqlDbType.NVarChar,64).Value = handoverTransport.Detail1;
                    db.AddParam("@TransportDetail2",SqlDbType.NVarChar,64).Value = handoverTransport.Detail2;
                    db.AddParam("@TransportDetail3",SqlDbType.NVarChar,64).Value = handoverTransport.Detail3;
                    db.AddParam("@TransportDetail4",SqlDbType.NVarChar,64).Value = handoverTransport.Detail4;
                    db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = handoverTransport.UpdatedOn;
                    db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = handoverTransport.UpdatedBy;
                    // A count of zero or less leaves success false and the model's ID still null.
                    if (await db.SaveRecordAsync("Billing.Handover_Transports_Ins",false) > 0) success = true;
                    // The new key is read only once success is known.
                    if (success) handoverTransport.ID = (short) db.Params["@RecordID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// Deletes one transport; false when no row matched.
        /// </summary>
        public async static Task<bool> DeleteAsync(short recordID) {
            bool success = false;
            using(Database db = new Database()) {
                // The key goes as SmallInt, matching the short ID kept on the model.
                db.AddParam("@RecordID",SqlDbType.SmallInt).Value = recordID;
                if (await db.DeleteRecordAsync("Billing.Handover_Transports_Del",true) > 0) success = true;
            }
            return success;
        }
    }
}
