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
    /// Data access for the segments of organisations; keys are TinyInt and read back with a (byte) cast.
    /// </summary>
    public static class OrgSegments {
        /// <summary>
        /// A null ID inserts and receives the new key; any value updates. True only when the
        /// procedure reports affected rows.
        /// </summary>
        public static async Task<bool> SaveAsync(OrgSegmentModel segment) {
            bool success = false;
            using(Database db = new Database()) {
                if (segment.ID.HasValue) {
                    db.AddParam("@SegmentID",SqlDbType.TinyInt).Value = segment.ID.Value;
                    db.AddParam("@SegmentName",SqlDbType.NVarChar,64).Value = segment.Name;
                    db.AddParam("@SegmentComments",SqlDbType.NVarChar,256).Value = segment.Comments;
                    if (await db.SaveRecordAsync("CRM.Orgs_Segments_Upd",true) > 0) success = true;
                } else {
                    db.AddParam("@SegmentID",SqlDbType.TinyInt).Direction = ParameterDirection.Output;
                    db.AddParam("@SegmentName",SqlDbType.NVarChar,64).Value = segment.Name;
                    db.AddParam("@SegmentComments",SqlDbType.NVarChar,256).Value = segment.Comments;
                    if (await db.SaveRecordAsync("CRM.Orgs_Segments_Ins",false) > 0) success = true;
                    // The output key is read only after a successful insert.
                    if (success) segment.ID = (byte) db.Params["@SegmentID"].Value;
                }
            }
            return success;
        }

        /// <summary>
        /// Returns null when no segment has this ID; the count is not filled in.
        /// </summary>
        public static async Task<OrgSegmentModel> RetrieveAsync(byte segmentID) {
            OrgSegmentModel entity = null;
            using(Database db = new Database()) {
                db.AddParam("@SegmentID",SqlDbType.TinyInt).Value = segmentID;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Segments_Sel", true)) {
                    if (await rdrReader.ReadAsync()) {
                        entity = new OrgSegmentModel();
                        entity.ID = (byte?) rdrReader["Segment_ID"];
                        entity.Name = (string) rdrReader["Segment_Name"];
                        if (rdrReader["Segment_Comments"] != DBNull.Value) entity.Comments = (string) rdrReader["Segment_Comments"];
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// Every segment with the number of organisations in it; an empty list, never null.
        /// </summary>
        public static async Task<List<OrgSegmentModel>> ListWithCountsAsync() {
            List<OrgSegmentModel> list = new List<OrgSegmentModel>();
            OrgSegmentModel item;
            using(Database db = new Database()) {
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Segments_Grid_1", true)) {
                    while (await rdrReader.ReadAsync()) {
                        item = new OrgSegmentModel();
                        item.ID = (byte?) rdrReader["Segment_ID"];
                        item.Name = (string) rdrReader["Segment_Name"];
                        if (rdrReader["Segment_Comments"] != DBNull.Value) item.Comments = (string) rdrReader["Segment_Comments"];
                        item.OrgsCount = (int) rdrReader["Orgs_Count"];
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The procedure refuses to delete a segment that still holds a organisation and then reports
        /// no rows, so the result is false. Only the key is sent; updatedBy is not passed on.
        /// </summary>
        public static async Task<bool> DeleteAsync(byte segmentID, string updatedBy = null) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@SegmentID",SqlDbType.TinyInt).Value = segmentID;
                if (await db.DeleteRecordAsync("CRM.Orgs_Segments_Del",true) > 0) success = true;
            }
            return success;
        }
    }
}
