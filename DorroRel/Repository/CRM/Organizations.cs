using DorroRel.Areas.CRM.Models;
using DorroRel.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace DorroRel.Repository.CRM
{
    /// <summary>
    /// Data access for organisations: which of its sites an organisation uses for its home, billing
    /// and shipping addresses. Each method takes the organisation first, then the site.
    /// </summary>
    public static class Organizations {
        /// <summary>
        /// Marks the site as the organisation's home address; a null updatedOn sends the local time
        /// now. True only when the procedure reports affected rows.
        /// </summary>
        public static bool SetAddressForHome(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            return SetSite("CRM.Orgs_Site_Home_Upd", organizationID, orgSiteID, updatedBy, updatedOn);
        }

        public static Task<bool> SetAddressForHomeAsync(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            return SetSiteAsync("CRM.Orgs_Site_Home_Upd", organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Marks the site as the organisation's billing address, like SetAddressForHome.
        /// </summary>
        public static bool SetAddressForBill(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            return SetSite("CRM.Orgs_Site_Bill_Upd", organizationID, orgSiteID, updatedBy, updatedOn);
        }

        public static Task<bool> SetAddressForBillAsync(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            return SetSiteAsync("CRM.Orgs_Site_Bill_Upd", organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Marks the site as the organisation's shipping address, like SetAddressForHome.
        /// </summary>
        public static bool SetAddressForShip(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            return SetSite("CRM.Orgs_Site_Ship_Upd", organizationID, orgSiteID, updatedBy, updatedOn);
        }

        public static Task<bool> SetAddressForShipAsync(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            return SetSiteAsync("CRM.Orgs_Site_Ship_Upd", organizationID, orgSiteID, updatedBy, updatedOn);
        }

        private static void AddSiteParams(Database db, int organizationID, int orgSiteID, string updatedBy, DateTime? updatedOn) {
            db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
            db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
            db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
            db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
        }

        private static bool SetSite(string procedure, int organizationID, int orgSiteID, string updatedBy, DateTime? updatedOn) {
            using(Database db = new Database()) {
                AddSiteParams(db, organizationID, orgSiteID, updatedBy, updatedOn);
                return db.SaveRecord(procedure,true) > 0;
            }
        }

        private static async Task<bool> SetSiteAsync(string procedure, int organizationID, int orgSiteID, string updatedBy, DateTime? updatedOn) {
            using(Database db = new Database()) {
                AddSiteParams(db, organizationID, orgSiteID, updatedBy, updatedOn);
                return await db.SaveRecordAsync(procedure,true) > 0;
            }
        }

        /// <summary>
        /// The organisations that meet the filter, by name; an empty list, without a database call,
        /// when the filter has no criteria. A * in the name or city pattern is a wildcard; without
        /// an exact match the name is searched anywhere in the name, and the contact always is.
        /// </summary>
        public static async Task<List<OrganizationModel>> LookupAsync(OrganizationModel.LookupFilter filter) {
            List<OrganizationModel> list = new List<OrganizationModel>();
            if (!filter.HasAnyCriteria) return list;
            OrganizationModel item;
            using(Database db = new Database()) {
                db.AddParam("@NamePattern",SqlDbType.NVarChar,128).Value = LikePattern(filter.NamePattern, !filter.NameExactMatch);
                db.AddParam("@NameExactMatch",SqlDbType.Bit).Value = filter.NameExactMatch;
                db.AddParam("@City",SqlDbType.NVarChar,64).Value = LikePattern(filter.City, false);
                db.AddParam("@Contact",SqlDbType.NVarChar,256).Value = LikePattern(filter.Contact, true);
                db.AddParam("@InSegments",SqlDbType.VarChar,1024).Value = (filter.InSegments != null && filter.InSegments.Count > 0) ? string.Join(",", filter.InSegments.Distinct()) : null;
                db.AddParam("@HasFlags",SqlDbType.VarChar,2048).Value = (filter.HasFlags != null && filter.HasFlags.Count > 0) ? string.Join(",", filter.HasFlags.Distinct()) : null;
                db.AddParam("@SearchOperator",SqlDbType.TinyInt).Value = (byte) filter.SearchOperator;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Orgs_Lookup", true)) {
                    while (await rdrReader.ReadAsync()) {
                        item = new OrganizationModel();
                        item.ID = (int) rdrReader["Organization_ID"];
                        item.SegmentID = (byte) rdrReader["Segment_ID"];
                        item.Segment = (string) rdrReader["Segment_Name"];
                        if (rdrReader["Parent_Org_ID"] != DBNull.Value) item.ParentOrgID = (int) rdrReader["Parent_Org_ID"];
                        item.Name = (string) rdrReader["Org_Name"];
                        if (rdrReader["Name_Prefix"] != DBNull.Value) item.NamePrefix = (string) rdrReader["Name_Prefix"];
                        if (rdrReader["Name_Suffix"] != DBNull.Value) item.NameSuffix = (string) rdrReader["Name_Suffix"];
                        if (rdrReader["Alternate_Names"] != DBNull.Value) item.AlternateNames = (string) rdrReader["Alternate_Names"];
                        if (rdrReader["Country_Of_Origin"] != DBNull.Value) item.CountryOfOrigin = (string) rdrReader["Country_Of_Origin"];
                        if (rdrReader["Site_ID_Headquarter"] != DBNull.Value) item.SiteIdHome = (int) rdrReader["Site_ID_Headquarter"];
                        if (rdrReader["Site_ID_Billing"] != DBNull.Value) item.SiteIdBill = (int) rdrReader["Site_ID_Billing"];
                        if (rdrReader["Site_ID_Shipping"] != DBNull.Value) item.SiteIdShip = (int) rdrReader["Site_ID_Shipping"];
                        if (rdrReader["Country"] != DBNull.Value) item.HQ_Country = (string) rdrReader["Country"];
                        if (rdrReader["Region"] != DBNull.Value) item.HQ_Region = (string) rdrReader["Region"];
                        if (rdrReader["State_Province"] != DBNull.Value) item.HQ_StateProvince = (string) rdrReader["State_Province"];
                        if (rdrReader["City"] != DBNull.Value) item.HQ_City = (string) rdrReader["City"];
                        if (rdrReader["Street_Address_1"] != DBNull.Value) item.HQ_Address = (string) rdrReader["Street_Address_1"];
                        item.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// A LIKE pattern from a search text: * becomes %, and anywhere wraps it in %; null when the
        /// text is blank, so the criterion is not used.
        /// </summary>
        internal static string LikePattern(string text, bool anywhere) {
            if (string.IsNullOrWhiteSpace(text)) return null;
            string pattern = text.Trim().Replace("*", "%");
            return anywhere ? "%" + pattern + "%" : pattern;
        }
    }
}
