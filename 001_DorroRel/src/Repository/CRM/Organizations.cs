using DorroRel.Sql;
using System;
using System.Data;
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
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
                db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
                db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                if (db.SaveRecord("CRM.Orgs_Site_Home_Upd",true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Async twin of SetAddressForHome.
        /// </summary>
        public static async Task<bool> SetAddressForHomeAsync(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
                db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
                db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                if (await db.SaveRecordAsync("CRM.Orgs_Site_Home_Upd",true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Marks the site as the organisation's billing address, like SetAddressForHome.
        /// </summary>
        public static bool SetAddressForBill(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
                db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
                db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                if (db.SaveRecord("CRM.Orgs_Site_Bill_Upd",true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Async twin of SetAddressForBill.
        /// </summary>
        public static async Task<bool> SetAddressForBillAsync(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
                db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
                db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                if (await db.SaveRecordAsync("CRM.Orgs_Site_Bill_Upd",true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Marks the site as the organisation's shipping address, like SetAddressForHome.
        /// </summary>
        public static bool SetAddressForShip(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
                db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
                db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                if (db.SaveRecord("CRM.Orgs_Site_Ship_Upd",true) > 0) success = true;
            }
            return success;
        }

        /// <summary>
        /// Async twin of SetAddressForShip.
        /// </summary>
        public static async Task<bool> SetAddressForShipAsync(int organizationID, int orgSiteID, string updatedBy = null, DateTime? updatedOn = null) {
            bool success = false;
            using(Database db = new Database()) {
                db.AddParam("@OrganizationID",SqlDbType.Int).Value = organizationID;
                db.AddParam("@SiteID",SqlDbType.Int).Value = orgSiteID;
                db.AddParam("@UpdatedOn",SqlDbType.SmallDateTime).Value = (updatedOn.HasValue ? updatedOn.Value : DateTime.Now);
                db.AddParam("@UpdatedBy",SqlDbType.NVarChar,128).Value = updatedBy;
                if (await db.SaveRecordAsync("CRM.Orgs_Site_Ship_Upd",true) > 0) success = true;
            }
            return success;
        }
    }
}
