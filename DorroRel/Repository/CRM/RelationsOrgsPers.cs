/*
 * Reads relations between organisations and persons, and keeps up the relation-type lookup,
 * through CRM stored procedures. ListByJobTypeAsync flattens each relation row, with its type,
 * person and organisation columns, into one RelationOrgsPersModel. The nested RelationTypes class
 * saves types by update or insert, lists them through three Grid procedures (one list also in a
 * synchronous form), and deletes them. All its lists share ReadRelationType for the column
 * mapping, so a change there reaches every list. Each call has its own Database, so nothing is
 * shared between calls.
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
    /// Data access for the relations between organisations and persons; every call opens its own
    /// Database in a using block.
    /// </summary>
    public static class RelationsOrgsPers {
        /// <summary>
        /// The relations whose job (relation) type is this one, with the person and the
        /// organisation, by person; an empty list, never null.
        /// </summary>
        public static async Task<List<RelationOrgsPersModel>> ListByJobTypeAsync(short jobTypeID) {
            List<RelationOrgsPersModel> list = new List<RelationOrgsPersModel>();
            RelationOrgsPersModel item;
            using(Database db = new Database()) {
                // The job type ID is bound to @RelationTypeID: job type and relation type are the
                // same key, and the model keeps the job naming.
                db.AddParam("@RelationTypeID",SqlDbType.SmallInt).Value = jobTypeID;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Pers_Relations_Grid_2", true)) {
                    while (await rdrReader.ReadAsync()) {
                        item = new RelationOrgsPersModel();
                        // Relation_ID is a BigInt read as long, while the type key is a short; any
                        // column cast without a DBNull check throws InvalidCastException on NULL.
                        item.ID = (long) rdrReader["Relation_ID"];
                        item.OrganizationID = (int) rdrReader["Organization_ID"];
                        item.PersonID = (int) rdrReader["Person_ID"];
                        if (rdrReader["Position_Title"] != DBNull.Value) item.PositionTitle = (string) rdrReader["Position_Title"];
                        item.JobTypeID = (short) rdrReader["Relation_Type_ID"];
                        item.JobTypeName = (string) rdrReader["Relation_Type_Name"];
                        if (rdrReader["Relation_Type_Category"] != DBNull.Value) item.JobTypeCategory = (string) rdrReader["Relation_Type_Category"];
                        // Person and organisation names, both segment IDs and both segment names
                        // are required; prefixes, suffixes, nicknames, alternative names and the
                        // position title stay null when NULL.
                        item.PersFirstName = (string) rdrReader["Pers_First_Name"];
                        item.PersLastName = (string) rdrReader["Pers_Last_Name"];
                        if (rdrReader["Pers_Prefix"] != DBNull.Value) item.PersPrefix = (string) rdrReader["Pers_Prefix"];
                        if (rdrReader["Pers_Suffix"] != DBNull.Value) item.PersSuffix = (string) rdrReader["Pers_Suffix"];
                        if (rdrReader["Pers_Nicknames"] != DBNull.Value) item.PersNicknames = (string) rdrReader["Pers_Nicknames"];
                        // Segment IDs are TinyInt columns unboxed as byte.
                        item.PersSegmentID = (byte) rdrReader["Pers_Segment_ID"];
                        item.PersSegment = (string) rdrReader["Pers_Segment"];
                        item.OrgName = (string) rdrReader["Org_Name"];
                        if (rdrReader["Org_Prefix"] != DBNull.Value) item.OrgPrefix = (string) rdrReader["Org_Prefix"];
                        if (rdrReader["Org_Suffix"] != DBNull.Value) item.OrgSuffix = (string) rdrReader["Org_Suffix"];
                        if (rdrReader["Org_Altnames"] != DBNull.Value) item.OrgAltnames = (string) rdrReader["Org_Altnames"];
                        item.OrgSegmentID = (byte) rdrReader["Org_Segment_ID"];
                        item.OrgSegment = (string) rdrReader["Org_Segment"];
                        item.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The relation (job) type lookup; keys are SmallInt and read back with a (short) cast.
        /// </summary>
        public static class RelationTypes {
            /// <summary>
            /// A null ID inserts and receives the new key; any value updates. True only when the
            /// procedure reports affected rows.
            /// </summary>
            public static async Task<bool> SaveAsync(RelationOrgsPersModel.RelationTypeModel relationType) {
                bool success = false;
                using(Database db = new Database()) {
                    // A set ID, even 0, goes to update; only a null ID inserts.
                    if (relationType.ID.HasValue) {
                        db.AddParam("@RelationTypeID",SqlDbType.SmallInt).Value = relationType.ID.Value;
                        db.AddParam("@RelationTypeCategory",SqlDbType.NVarChar,64).Value = relationType.Category;
                        db.AddParam("@RelationTypeName",SqlDbType.NVarChar,64).Value = relationType.Name;
                        // Comments goes as NText with no size given, the other text parameters
                        // with explicit lengths.
                        db.AddParam("@RelationTypeComments",SqlDbType.NText).Value = relationType.Comments;
                        // Discontinued is sent on insert too, so a new type can be created already
                        // discontinued.
                        db.AddParam("@Discontinued",SqlDbType.Bit).Value = relationType.Discontinued;
                        // DateTime.Now is sent on both branches, so the caller's UpdatedOn is
                        // never used.
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = DateTime.Now;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = relationType.UpdatedBy;
                        if (await db.SaveRecordAsync("CRM.Orgs_Pers_Relation_Types_Upd",true) > 0) success = true;
                    } else {
                        db.AddParam("@RelationTypeID",SqlDbType.SmallInt).Direction = ParameterDirection.Output;
                        db.AddParam("@RelationTypeCategory",SqlDbType.NVarChar,64).Value = relationType.Category;
                        db.AddParam("@RelationTypeName",SqlDbType.NVarChar,64).Value = relationType.Name;
                        db.AddParam("@RelationTypeComments",SqlDbType.NText).Value = relationType.Comments;
                        db.AddParam("@Discontinued",SqlDbType.Bit).Value = relationType.Discontinued;
                        db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = DateTime.Now;
                        db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = relationType.UpdatedBy;
                        // A count of zero or less leaves success false and the model's ID null.
                        if (await db.SaveRecordAsync("CRM.Orgs_Pers_Relation_Types_Ins",false) > 0) success = true;
                        // The output key is read only after a successful insert.
                        if (success) relationType.ID = (short) db.Params["@RelationTypeID"].Value;
                    }
                }
                return success;
            }

            /// <summary>
            /// Every type, discontinued ones included, through Grid_1.
            /// </summary>
            public static async Task<List<RelationOrgsPersModel.RelationTypeModel>> ListAllAsync() {
                // Rows go through the shared ReadRelationType, so this list and both Grid_2 lists
                // give identical objects for the same row.
                List<RelationOrgsPersModel.RelationTypeModel> list = new List<RelationOrgsPersModel.RelationTypeModel>();
                using(Database db = new Database()) {
                    // Grid_1 takes no category parameter, unlike Grid_2 in List and ListAsync.
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Pers_Relation_Types_Grid_1", true)) {
                        while (await rdrReader.ReadAsync()) list.Add(ReadRelationType(rdrReader));
                    }
                }
                return list;
            }

            /// <summary>
            /// The types still in use, through Grid_2; a null category is sent as DBNull and lists
            /// every category.
            /// </summary>
            public static List<RelationOrgsPersModel.RelationTypeModel> List(string category = null) {
                List<RelationOrgsPersModel.RelationTypeModel> list = new List<RelationOrgsPersModel.RelationTypeModel>();
                using(Database db = new Database()) {
                    // The (object) cast gives the conditional operator a common type for a string
                    // and DBNull.Value; without it the line does not compile.
                    db.AddParam("@RelationTypeCategory",SqlDbType.NVarChar,64).Value = category != null ? (object) category : DBNull.Value;
                    // This synchronous version blocks the calling thread for the whole query,
                    // using GetSqlDataReader and Read where ListAsync uses their async forms.
                    using(SqlDataReader rdrReader = db.GetSqlDataReader("CRM.Orgs_Pers_Relation_Types_Grid_2", true)) {
                        while (rdrReader.Read()) list.Add(ReadRelationType(rdrReader));
                    }
                }
                return list;
            }

            /// <summary>
            /// Async twin of List, with the same Grid_2 procedure and category rule.
            /// </summary>
            public static async Task<List<RelationOrgsPersModel.RelationTypeModel>> ListAsync(string category = null) {
                List<RelationOrgsPersModel.RelationTypeModel> list = new List<RelationOrgsPersModel.RelationTypeModel>();
                using(Database db = new Database()) {
                    // The DBNull rule is the same as in List, so both return the same rows for the
                    // same category.
                    db.AddParam("@RelationTypeCategory",SqlDbType.NVarChar,64).Value = category != null ? (object) category : DBNull.Value;
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Pers_Relation_Types_Grid_2", true)) {
                        while (await rdrReader.ReadAsync()) list.Add(ReadRelationType(rdrReader));
                    }
                }
                return list;
            }

            /// <summary>
            /// Reads the first column by position; NULL categories are skipped.
            /// </summary>
            public static async Task<List<string>> ListCategoriesAsync() {
                List<string> list = new List<string>();
                using(Database db = new Database()) {
                    using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Pers_Relation_Types_Grid_3", true)) {
                        while (await rdrReader.ReadAsync()) {
                            // Because the column is taken by position, reordering the procedure's
                            // output changes what is returned, and a non-string first column
                            // throws InvalidCastException.
                            if (rdrReader[0] != DBNull.Value) list.Add((string) rdrReader[0]);
                        }
                    }
                }
                return list;
            }

            /// <summary>
            /// The procedure refuses to delete a type that relations still use and then reports no
            /// rows, so the result is false. A null updatedOn sends the local time now.
            /// </summary>
            public static async Task<bool> DeleteAsync(short relationTypeID, bool isDiscontinued = true, string updatedBy = null, DateTime? updatedOn = null) {
                bool success = false;
                using(Database db = new Database()) {
                    // The discontinued flag and the audit user and time go to the procedure along
                    // with the key; isDiscontinued defaults to true and updatedBy to null.
                    db.AddParam("@RelationTypeID",SqlDbType.SmallInt).Value = relationTypeID;
                    db.AddParam("@Discontinued",SqlDbType.Bit).Value = isDiscontinued;
                    db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                    // The time goes as SmallDateTime, so it is rounded to the minute.
                    db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                    // Any positive count is success; a type still in use and an unknown ID both
                    // give false, so the two cases cannot be told apart here.
                    if (await db.DeleteRecordAsync("CRM.Orgs_Pers_Relation_Types_Del",true) > 0) success = true;
                }
                return success;
            }

            /// <summary>
            /// Column mapping shared by every list; Name, Discontinued and Updated_On must not be
            /// NULL.
            /// </summary>
            private static RelationOrgsPersModel.RelationTypeModel ReadRelationType(SqlDataReader rdrReader) {
                // The reader must already be on a row; the method only reads the current row and
                // never advances it, so it serves both the Read and the ReadAsync loops.
                RelationOrgsPersModel.RelationTypeModel item = new RelationOrgsPersModel.RelationTypeModel();
                // The (short?) cast unboxes a SmallInt value; a NULL key throws
                // InvalidCastException instead of giving a null ID.
                item.ID = (short?) rdrReader["Relation_Type_ID"];
                if (rdrReader["Relation_Type_Category"] != DBNull.Value) item.Category = (string) rdrReader["Relation_Type_Category"];
                item.Name = (string) rdrReader["Relation_Type_Name"];
                if (rdrReader["Relation_Type_Comments"] != DBNull.Value) item.Comments = (string) rdrReader["Relation_Type_Comments"];
                item.Discontinued = (bool) rdrReader["Discontinued"];
                item.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string) rdrReader["Updated_By"];
                // Each call builds a new model, so no two list entries share an object.
                return item;
            }
        }
    }
}
