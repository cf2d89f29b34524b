/*
 * Reads and writes organization site rows through stored procedures. Each method opens its own
 * Database object for one call and disposes it before returning. Save and SaveAsync choose an
 * update or an insert by whether the model already has an ID, and after a successful insert they
 * write the new key from an output parameter back into the same model, so a later save of that
 * model takes the update path. Retrieve, ListAll and ListOther fill OrgSiteModel instances with
 * identical mapping code: some columns are required, and DBNull is skipped for the rest. The
 * MarkFor methods contain no database code; they pass the call to the Organizations repository
 * with the two ID arguments in the opposite order, and every operation has a synchronous and an
 * awaitable form with the same parameters and results.
 */
using System;
using System.Threading.Tasks;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using DorroRel.Sql;
using DorroRel.Areas.CRM.Models;

namespace DorroRel.Repository.CRM
{
    /// <summary>
    /// Provides maintenance operations for organization sites (locations).
    /// </summary>
    public static class OrgSites
    {

        /// <summary>
        /// Inserts or updates the specified organization site.
        /// </summary>
        /// <param name="orgSite"></param>
        /// <returns></returns>
        public static bool Save(OrgSiteModel orgSite)
        {
            // Stays false unless the procedure call returns a value above zero, so a call that
            // returns zero or less reports failure without raising an exception here.
            bool success = false;

            // One Database instance holds the parameters for one procedure call, and the using
            // block disposes it on every exit path, including when SaveRecord throws.
            using (Database db = new Database())
            {

                // A model with no ID is treated as new. A successful insert below sets the ID, so
                // calling Save twice with the same model inserts once and then updates the row it
                // created.
                if (orgSite.ID.HasValue)
                {
                    // Existing Record:

                    db.AddParam("@SiteID", SqlDbType.Int).Value = orgSite.ID.Value;
                    // The update branch sends the same fifteen data parameters as the insert
                    // branch, with @SiteID as an input here instead of an output. A column added
                    // to the procedures must be added to both branches here and to both branches
                    // of SaveAsync.
                    db.AddParam("@OrganizationID", SqlDbType.Int).Value = orgSite.OrganizationID;
                    // The enum is sent as a byte to match the TinyInt parameter. Retrieve reverses
                    // this by unboxing a byte and casting it back, so a member with value 3 is
                    // stored as 3 and read back as the same member.
                    db.AddParam("@ContactStatusID", SqlDbType.TinyInt).Value = (byte)orgSite.ContactStatus;
                    db.AddParam("@SiteName", SqlDbType.NVarChar, 128).Value = orgSite.SiteName;
                    // Country is a fixed-length three-character parameter. The other text fields
                    // are NVarChar 128, except City at 64 and the postal code, which is VarChar 32
                    // and so carries no Unicode type.
                    db.AddParam("@Country", SqlDbType.Char, 3).Value = orgSite.Country;
                    db.AddParam("@Region", SqlDbType.NVarChar, 128).Value = orgSite.Region;
                    db.AddParam("@StateProvince", SqlDbType.NVarChar, 128).Value = orgSite.StateProvince;
                    db.AddParam("@City", SqlDbType.NVarChar, 64).Value = orgSite.City;
                    db.AddParam("@StreetAddress1", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress1;
                    db.AddParam("@StreetAddress2", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress2;
                    db.AddParam("@StreetAddress3", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress3;
                    db.AddParam("@Department", SqlDbType.NVarChar, 128).Value = orgSite.Department;
                    db.AddParam("@Directions", SqlDbType.NVarChar, 128).Value = orgSite.Directions;
                    db.AddParam("@ZIPPostCode", SqlDbType.VarChar, 32).Value = orgSite.ZipPostCode;
                    // SmallDateTime keeps minutes but not seconds, so an UpdatedOn value with
                    // seconds does not come back unchanged when Retrieve reads it.
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = orgSite.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = orgSite.UpdatedBy;

                    // The update passes true as throwOnError and the insert passes false.
                    if (db.SaveRecord("CRM.Orgs_Sites_Upd", true) > 0) success = true;

                }
                else
                {
                    // New Record:

                    db.AddParam("@SiteID", SqlDbType.Int).Direction = ParameterDirection.Output;
                    // The insert gives @SiteID no value and marks it as an output; once the call
                    // completes, the code below reads the new key from this parameter.
                    db.AddParam("@OrganizationID", SqlDbType.Int).Value = orgSite.OrganizationID;
                    // Apart from @SiteID, the parameter list matches the update branch name for
                    // name, type for type and size for size.
                    db.AddParam("@ContactStatusID", SqlDbType.TinyInt).Value = (byte)orgSite.ContactStatus;
                    db.AddParam("@SiteName", SqlDbType.NVarChar, 128).Value = orgSite.SiteName;
                    db.AddParam("@Country", SqlDbType.Char, 3).Value = orgSite.Country;
                    db.AddParam("@Region", SqlDbType.NVarChar, 128).Value = orgSite.Region;
                    db.AddParam("@StateProvince", SqlDbType.NVarChar, 128).Value = orgSite.StateProvince;
                    db.AddParam("@City", SqlDbType.NVarChar, 64).Value = orgSite.City;
                    db.AddParam("@StreetAddress1", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress1;
                    db.AddParam("@StreetAddress2", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress2;
                    db.AddParam("@StreetAddress3", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress3;
                    db.AddParam("@Department", SqlDbType.NVarChar, 128).Value = orgSite.Department;
                    db.AddParam("@Directions", SqlDbType.NVarChar, 128).Value = orgSite.Directions;
                    db.AddParam("@ZIPPostCode", SqlDbType.VarChar, 32).Value = orgSite.ZipPostCode;
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = orgSite.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = orgSite.UpdatedBy;

                    // Only a result above zero counts as success. When it does not, the output
                    // parameter is never read and the model's ID stays null.
                    if (db.SaveRecord("CRM.Orgs_Sites_Ins", false) > 0) success = true;

                    // The new key is copied into the caller's model only after success, because
                    // after a failed insert the output parameter need not hold an int and the
                    // unboxing cast would throw.
                    if (success)
                        orgSite.ID = (int)db.Params["@SiteID"].Value;

                }
            }

            // On a successful insert the caller's model now has its ID set. The return value is
            // the only signal of whether the update or insert worked.
            return success;
        }

        /// <summary>
        /// Inserts or updates the specified organization site.
        /// </summary>
        /// <param name="orgSite"></param>
        /// <returns></returns>
        public static async Task<bool> SaveAsync(OrgSiteModel orgSite)
        {
            // Follows Save step for step but awaits SaveRecordAsync, so the same branch choice,
            // parameter list and ID write-back rules apply. An edit to either method's parameters
            // must be copied to the other.
            bool success = false;

            // The using block ends only after the awaited call has finished, so the Database is
            // disposed once the procedure call is complete.
            using (Database db = new Database())
            {

                // As in Save, a null ID selects the insert branch and any value selects the update
                // branch.
                if (orgSite.ID.HasValue)
                {
                    // Existing Record:

                    db.AddParam("@SiteID", SqlDbType.Int).Value = orgSite.ID.Value;
                    // Same fifteen data parameters with the same types and sizes as the update
                    // branch in Save.
                    db.AddParam("@OrganizationID", SqlDbType.Int).Value = orgSite.OrganizationID;
                    db.AddParam("@ContactStatusID", SqlDbType.TinyInt).Value = (byte)orgSite.ContactStatus;
                    db.AddParam("@SiteName", SqlDbType.NVarChar, 128).Value = orgSite.SiteName;
                    db.AddParam("@Country", SqlDbType.Char, 3).Value = orgSite.Country;
                    db.AddParam("@Region", SqlDbType.NVarChar, 128).Value = orgSite.Region;
                    db.AddParam("@StateProvince", SqlDbType.NVarChar, 128).Value = orgSite.StateProvince;
                    db.AddParam("@City", SqlDbType.NVarChar, 64).Value = orgSite.City;
                    db.AddParam("@StreetAddress1", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress1;
                    db.AddParam("@StreetAddress2", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress2;
                    db.AddParam("@StreetAddress3", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress3;
                    db.AddParam("@Department", SqlDbType.NVarChar, 128).Value = orgSite.Department;
                    db.AddParam("@Directions", SqlDbType.NVarChar, 128).Value = orgSite.Directions;
                    db.AddParam("@ZIPPostCode", SqlDbType.VarChar, 32).Value = orgSite.ZipPostCode;
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = orgSite.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = orgSite.UpdatedBy;

                    // The awaited result goes through the same above-zero test as in the
                    // synchronous update.
                    if (await db.SaveRecordAsync("CRM.Orgs_Sites_Upd", true) > 0)
                        success = true;

                }
                else
                {
                    // New Record:

                    db.AddParam("@SiteID", SqlDbType.Int).Direction = ParameterDirection.Output;
                    // Parameters are added in the same order, and with the same types and sizes,
                    // as in Save's insert branch.
                    db.AddParam("@OrganizationID", SqlDbType.Int).Value = orgSite.OrganizationID;
                    db.AddParam("@ContactStatusID", SqlDbType.TinyInt).Value = (byte)orgSite.ContactStatus;
                    db.AddParam("@SiteName", SqlDbType.NVarChar, 128).Value = orgSite.SiteName;
                    db.AddParam("@Country", SqlDbType.Char, 3).Value = orgSite.Country;
                    db.AddParam("@Region", SqlDbType.NVarChar, 128).Value = orgSite.Region;
                    db.AddParam("@StateProvince", SqlDbType.NVarChar, 128).Value = orgSite.StateProvince;
                    db.AddParam("@City", SqlDbType.NVarChar, 64).Value = orgSite.City;
                    db.AddParam("@StreetAddress1", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress1;
                    db.AddParam("@StreetAddress2", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress2;
                    db.AddParam("@StreetAddress3", SqlDbType.NVarChar, 128).Value = orgSite.StreetAddress3;
                    db.AddParam("@Department", SqlDbType.NVarChar, 128).Value = orgSite.Department;
                    db.AddParam("@Directions", SqlDbType.NVarChar, 128).Value = orgSite.Directions;
                    db.AddParam("@ZIPPostCode", SqlDbType.VarChar, 32).Value = orgSite.ZipPostCode;
                    db.AddParam("@UpdatedOn", SqlDbType.SmallDateTime).Value = orgSite.UpdatedOn;
                    db.AddParam("@UpdatedBy", SqlDbType.NVarChar, 128).Value = orgSite.UpdatedBy;

                    // throwOnError is false on the insert, as in the synchronous Save.
                    if (await db.SaveRecordAsync("CRM.Orgs_Sites_Ins", false) > 0)
                        success = true;

                    // Reads the output key only after a successful insert, for the same reason as
                    // in Save. The caller's model is changed in place even though the method
                    // returns a Task.
                    if (success)
                        orgSite.ID = (int)db.Params["@SiteID"].Value;

                }
            }

            // The Task's result is true only when the awaited procedure call returned a value
            // above zero.
            return success;
        }

        /// <summary>
        /// Retrieves data and returns instance of OrgSiteModel class.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <returns>An instance of the OrgSiteModel class</returns>
        public static OrgSiteModel Retrieve(int orgSiteID)
        {
            // Null is the not-found result: it stays null when the procedure returns no row.
            OrgSiteModel entity = null;

            using (Database db = new Database())
            {
                // The site key is the only input. The procedure name here and the column names
                // below must match the database exactly.
                db.AddParam("@SiteID", SqlDbType.Int).Value = orgSiteID;

                // The reader is nested inside the Database block so it is disposed first. The row
                // must be read fully before either block ends.
                using (SqlDataReader rdr = db.GetSqlDataReader("CRM.Orgs_Sites_Sel", true))
                {

                    // Only the first row is read; any further rows the procedure returns are
                    // ignored.
                    if (rdr.Read())
                    {
                        entity = new OrgSiteModel();
                        // Site_ID, Organization_ID, Contact_Status_ID, Country, City and
                        // Updated_On are cast without a DBNull check. A NULL in any of them makes
                        // the cast throw, so no partial model is returned.
                        entity.ID = (int)rdr["Site_ID"];
                        entity.OrganizationID = (int)rdr["Organization_ID"];
                        // The inner cast unboxes the column as a byte, which works only when the
                        // value arrives as a byte from a TinyInt column. A boxed int or short
                        // would throw here even if its value fits.
                        entity.ContactStatus = (ContactStatus)(byte)rdr["Contact_Status_ID"];
                        // Nullable columns are copied only when present. On DBNull the property
                        // keeps the value OrgSiteModel starts with.
                        if (rdr["Site_Name"] != System.DBNull.Value) entity.SiteName = (string)rdr["Site_Name"];
                        entity.Country = (string)rdr["Country"];
                        if (rdr["Region"] != System.DBNull.Value) entity.Region = (string)rdr["Region"];
                        if (rdr["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdr["State_Province"];
                        entity.City = (string)rdr["City"];
                        if (rdr["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdr["Street_Address_1"];
                        if (rdr["Street_Address_2"] != System.DBNull.Value) entity.StreetAddress2 = (string)rdr["Street_Address_2"];
                        if (rdr["Street_Address_3"] != System.DBNull.Value) entity.StreetAddress3 = (string)rdr["Street_Address_3"];
                        if (rdr["Department"] != System.DBNull.Value) entity.Department = (string)rdr["Department"];
                        if (rdr["Directions"] != System.DBNull.Value) entity.Directions = (string)rdr["Directions"];
                        if (rdr["ZIP_Post_Code"] != System.DBNull.Value) entity.ZipPostCode = (string)rdr["ZIP_Post_Code"];
                        // Updated_On must come back as a DateTime and must not be NULL; it is the
                        // last required column.
                        entity.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdr["Updated_By"];
                    }

                }

            }

            // Callers must check for null before using the result.
            return entity;
        }

        /// <summary>
        /// Retrieves data and returns instance of OrgSiteModel class.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <returns>An instance of the OrgSiteModel class</returns>
        public static async Task<OrgSiteModel> RetrieveAsync(int orgSiteID)
        {
            // Returns null for a missing site, the same as Retrieve.
            OrgSiteModel entity = null;

            using (Database db = new Database())
            {
                db.AddParam("@SiteID", SqlDbType.Int).Value = orgSiteID;

                // Opens the reader asynchronously with the same procedure and flag as Retrieve.
                // The mapping inside is a copy of Retrieve's and must be kept in step with it.
                using (SqlDataReader rdr = await db.GetSqlDataReaderAsync("CRM.Orgs_Sites_Sel", true))
                {

                    // ReadAsync is awaited once, so only the first row becomes the result.
                    if (await rdr.ReadAsync())
                    {
                        entity = new OrgSiteModel();
                        entity.ID = (int)rdr["Site_ID"];
                        entity.OrganizationID = (int)rdr["Organization_ID"];
                        // Same byte unboxing as in Retrieve; the column must arrive as a byte.
                        entity.ContactStatus = (ContactStatus)(byte)rdr["Contact_Status_ID"];
                        if (rdr["Site_Name"] != System.DBNull.Value) entity.SiteName = (string)rdr["Site_Name"];
                        entity.Country = (string)rdr["Country"];
                        if (rdr["Region"] != System.DBNull.Value) entity.Region = (string)rdr["Region"];
                        if (rdr["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdr["State_Province"];
                        entity.City = (string)rdr["City"];
                        if (rdr["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdr["Street_Address_1"];
                        if (rdr["Street_Address_2"] != System.DBNull.Value) entity.StreetAddress2 = (string)rdr["Street_Address_2"];
                        if (rdr["Street_Address_3"] != System.DBNull.Value) entity.StreetAddress3 = (string)rdr["Street_Address_3"];
                        if (rdr["Department"] != System.DBNull.Value) entity.Department = (string)rdr["Department"];
                        if (rdr["Directions"] != System.DBNull.Value) entity.Directions = (string)rdr["Directions"];
                        if (rdr["ZIP_Post_Code"] != System.DBNull.Value) entity.ZipPostCode = (string)rdr["ZIP_Post_Code"];
                        entity.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdr["Updated_By"];
                    }

                }

            }

            // The result is null when ReadAsync found no row.
            return entity;
        }

        /// <summary>
        /// Returns every row the first grid procedure produces for one organization. With no rows
        /// the result is an empty list, never null, unlike Retrieve's null for a missing site.
        /// </summary>
        public static List<OrgSiteModel> ListAll(int organizationID)
        {
            // Declared once outside the loop but given a new instance for each row, so each list
            // entry is a separate object. Reusing one instance would leave every entry showing the
            // last row's values.
            OrgSiteModel entity;
            List<OrgSiteModel> list = new List<OrgSiteModel>();

            using (Database db = new Database())
            {
                // The filter is the organization key, not a site key, so one call can return many
                // sites.
                db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;

                // Uses the first grid procedure. ListOther uses the second one, with the same
                // parameter and the same column mapping.
                using (SqlDataReader rdr = db.GetSqlDataReader("CRM.Orgs_Sites_Grid_1", true))
                {
                    // Loops until Read returns false and adds one model per row, in the order the
                    // procedure returns them.
                    while (rdr.Read())
                    {
                        entity = new OrgSiteModel();
                        // Columns are handled as in Retrieve: the six required ones are cast
                        // directly, and the rest are guarded against DBNull.
                        entity.ID = (int)rdr["Site_ID"];
                        entity.OrganizationID = (int)rdr["Organization_ID"];
                        entity.ContactStatus = (ContactStatus)(byte)rdr["Contact_Status_ID"];
                        if (rdr["Site_Name"] != System.DBNull.Value) entity.SiteName = (string)rdr["Site_Name"];
                        entity.Country = (string)rdr["Country"];
                        if (rdr["Region"] != System.DBNull.Value) entity.Region = (string)rdr["Region"];
                        if (rdr["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdr["State_Province"];
                        entity.City = (string)rdr["City"];
                        if (rdr["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdr["Street_Address_1"];
                        if (rdr["Street_Address_2"] != System.DBNull.Value) entity.StreetAddress2 = (string)rdr["Street_Address_2"];
                        if (rdr["Street_Address_3"] != System.DBNull.Value) entity.StreetAddress3 = (string)rdr["Street_Address_3"];
                        if (rdr["Department"] != System.DBNull.Value) entity.Department = (string)rdr["Department"];
                        if (rdr["Directions"] != System.DBNull.Value) entity.Directions = (string)rdr["Directions"];
                        if (rdr["ZIP_Post_Code"] != System.DBNull.Value) entity.ZipPostCode = (string)rdr["ZIP_Post_Code"];
                        entity.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdr["Updated_By"];
                        // The model is added only after all of its fields are set. A cast that
                        // throws partway through a row abandons the whole list rather than
                        // returning the rows read so far.
                        list.Add(entity);
                    }

                }
            }

            // The list holds zero or more fully populated models.
            return list;
        }

        /// <summary>
        /// Asynchronous form of ListAll, with the same procedure, parameter, mapping and empty-list
        /// result.
        /// </summary>
        public static async Task<List<OrgSiteModel>> ListAllAsync(int organizationID)
        {
            List<OrgSiteModel> list = new List<OrgSiteModel>();
            OrgSiteModel item;

            using (Database db = new Database())
            {
                // Same organization filter as ListAll.
                db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;

                using (SqlDataReader rdr = await db.GetSqlDataReaderAsync("CRM.Orgs_Sites_Grid_1", true))
                {

                    // Each awaited ReadAsync moves to the next row. The loop body is identical to
                    // ListAll's apart from the variable name.
                    while (await rdr.ReadAsync())
                    {
                        item = new OrgSiteModel();
                        item.ID = (int)rdr["Site_ID"];
                        item.OrganizationID = (int)rdr["Organization_ID"];
                        item.ContactStatus = (ContactStatus)(byte)rdr["Contact_Status_ID"];
                        if (rdr["Site_Name"] != System.DBNull.Value) item.SiteName = (string)rdr["Site_Name"];
                        item.Country = (string)rdr["Country"];
                        if (rdr["Region"] != System.DBNull.Value) item.Region = (string)rdr["Region"];
                        if (rdr["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdr["State_Province"];
                        item.City = (string)rdr["City"];
                        if (rdr["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdr["Street_Address_1"];
                        if (rdr["Street_Address_2"] != System.DBNull.Value) item.StreetAddress2 = (string)rdr["Street_Address_2"];
                        if (rdr["Street_Address_3"] != System.DBNull.Value) item.StreetAddress3 = (string)rdr["Street_Address_3"];
                        if (rdr["Department"] != System.DBNull.Value) item.Department = (string)rdr["Department"];
                        if (rdr["Directions"] != System.DBNull.Value) item.Directions = (string)rdr["Directions"];
                        if (rdr["ZIP_Post_Code"] != System.DBNull.Value) item.ZipPostCode = (string)rdr["ZIP_Post_Code"];
                        item.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdr["Updated_By"];
                        // As in ListAll, a new item is added for each row, so the entries never
                        // share an instance.
                        list.Add(item);
                    }

                }
            }

            // Empty when the organization has no rows from this procedure.
            return list;
        }

        /// <summary>
        /// Excludes home and bill addresses.
        /// </summary>
        /// <param name="organizationID"></param>
        /// <returns></returns>
        public static List<OrgSiteModel> ListOther(int organizationID)
        {
            // Receives a new instance for each row, as in ListAll.
            OrgSiteModel entity;
            List<OrgSiteModel> list = new List<OrgSiteModel>();

            using (Database db = new Database())
            {
                // The only input is the organization key, as in ListAll.
                db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;

                // Only the procedure name differs from ListAll. The row mapping is the same, so
                // the returned objects carry no marker of which procedure produced them.
                using (SqlDataReader rdr = db.GetSqlDataReader("CRM.Orgs_Sites_Grid_2", true))
                {
                    // When no rows match, the list comes back empty rather than null.
                    while (rdr.Read())
                    {
                        entity = new OrgSiteModel();
                        entity.ID = (int)rdr["Site_ID"];
                        entity.OrganizationID = (int)rdr["Organization_ID"];
                        entity.ContactStatus = (ContactStatus)(byte)rdr["Contact_Status_ID"];
                        if (rdr["Site_Name"] != System.DBNull.Value) entity.SiteName = (string)rdr["Site_Name"];
                        entity.Country = (string)rdr["Country"];
                        if (rdr["Region"] != System.DBNull.Value) entity.Region = (string)rdr["Region"];
                        if (rdr["State_Province"] != System.DBNull.Value) entity.StateProvince = (string)rdr["State_Province"];
                        entity.City = (string)rdr["City"];
                        if (rdr["Street_Address_1"] != System.DBNull.Value) entity.StreetAddress1 = (string)rdr["Street_Address_1"];
                        if (rdr["Street_Address_2"] != System.DBNull.Value) entity.StreetAddress2 = (string)rdr["Street_Address_2"];
                        if (rdr["Street_Address_3"] != System.DBNull.Value) entity.StreetAddress3 = (string)rdr["Street_Address_3"];
                        if (rdr["Department"] != System.DBNull.Value) entity.Department = (string)rdr["Department"];
                        if (rdr["Directions"] != System.DBNull.Value) entity.Directions = (string)rdr["Directions"];
                        if (rdr["ZIP_Post_Code"] != System.DBNull.Value) entity.ZipPostCode = (string)rdr["ZIP_Post_Code"];
                        entity.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) entity.UpdatedBy = (string)rdr["Updated_By"];
                        // Rows are added in the order the procedure returns them.
                        list.Add(entity);
                    }

                }
            }

            return list;
        }

        /// <summary>
        /// Excludes home and bill addresses.
        /// </summary>
        /// <param name="organizationID"></param>
        /// <returns></returns>
        public static async Task<List<OrgSiteModel>> ListOtherAsync(int organizationID)
        {
            // Created up front, so an organization with no matching rows gets an empty list.
            List<OrgSiteModel> list = new List<OrgSiteModel>();
            OrgSiteModel item;

            using (Database db = new Database())
            {
                db.AddParam("@OrganizationID", SqlDbType.Int).Value = organizationID;

                // Same procedure and flag as ListOther, opened asynchronously.
                using (SqlDataReader rdr = await db.GetSqlDataReaderAsync("CRM.Orgs_Sites_Grid_2", true))
                {

                    // The loop body matches ListOther's mapping and must be kept in step with it.
                    while (await rdr.ReadAsync())
                    {
                        item = new OrgSiteModel();
                        item.ID = (int)rdr["Site_ID"];
                        item.OrganizationID = (int)rdr["Organization_ID"];
                        item.ContactStatus = (ContactStatus)(byte)rdr["Contact_Status_ID"];
                        if (rdr["Site_Name"] != System.DBNull.Value) item.SiteName = (string)rdr["Site_Name"];
                        item.Country = (string)rdr["Country"];
                        if (rdr["Region"] != System.DBNull.Value) item.Region = (string)rdr["Region"];
                        if (rdr["State_Province"] != System.DBNull.Value) item.StateProvince = (string)rdr["State_Province"];
                        item.City = (string)rdr["City"];
                        if (rdr["Street_Address_1"] != System.DBNull.Value) item.StreetAddress1 = (string)rdr["Street_Address_1"];
                        if (rdr["Street_Address_2"] != System.DBNull.Value) item.StreetAddress2 = (string)rdr["Street_Address_2"];
                        if (rdr["Street_Address_3"] != System.DBNull.Value) item.StreetAddress3 = (string)rdr["Street_Address_3"];
                        if (rdr["Department"] != System.DBNull.Value) item.Department = (string)rdr["Department"];
                        if (rdr["Directions"] != System.DBNull.Value) item.Directions = (string)rdr["Directions"];
                        if (rdr["ZIP_Post_Code"] != System.DBNull.Value) item.ZipPostCode = (string)rdr["ZIP_Post_Code"];
                        item.UpdatedOn = (DateTime)rdr["Updated_On"];
                        if (rdr["Updated_By"] != System.DBNull.Value) item.UpdatedBy = (string)rdr["Updated_By"];
                        list.Add(item);
                    }

                }
            }

            // The Task's result is never null.
            return list;
        }

        /// <summary>
        /// Sets the specified organization site as the
        /// default site used for the organization's
        /// home address.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <param name="organizationID"></param>
        /// <param name="updatedBy"></param>
        /// <param name="updatedOn"></param>
        /// <returns></returns>
        public static bool MarkForHome(int orgSiteID, int organizationID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // The argument order changes here. This method takes the site ID first, but
            // SetAddressForHome takes the organization ID first, so swapping the names at this
            // call would put each ID in the other's slot.
            return Organizations.SetAddressForHome(organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Sets the specified organization site as the
        /// default site used for the organization's
        /// home address.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <param name="organizationID"></param>
        /// <param name="updatedBy"></param>
        /// <param name="updatedOn"></param>
        /// <returns></returns>
        public static async Task<bool> MarkForHomeAsync(int orgSiteID, int organizationID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // Awaits the Organizations call and returns its result unchanged. The optional
            // updatedBy and updatedOn are passed on as given, null included.
            return await Organizations.SetAddressForHomeAsync(organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Sets the specified organization site as the
        /// default site used for billing purposes.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <param name="organizationID"></param>
        /// <param name="updatedBy"></param>
        /// <param name="updatedOn"></param>
        /// <returns></returns>
        public static bool MarkForBill(int orgSiteID, int organizationID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // Same ID order swap as MarkForHome, using the bill-address setter on Organizations.
            return Organizations.SetAddressForBill(organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Sets the specified organization site as the
        /// default site used for billing purposes.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <param name="organizationID"></param>
        /// <param name="updatedBy"></param>
        /// <param name="updatedOn"></param>
        /// <returns></returns>
        public static async Task<bool> MarkForBillAsync(int orgSiteID, int organizationID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // Awaits the async bill-address setter with the organization ID first and returns its
            // result.
            return await Organizations.SetAddressForBillAsync(organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Sets the specified organization site as the
        /// default site used for shipping purposes.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <param name="organizationID"></param>
        /// <param name="updatedBy"></param>
        /// <param name="updatedOn"></param>
        /// <returns></returns>
        public static bool MarkForShip(int orgSiteID, int organizationID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // Same ID order swap as the other MarkFor methods, using the ship-address setter. No
            // check is made here that the site belongs to the organization.
            return Organizations.SetAddressForShip(organizationID, orgSiteID, updatedBy, updatedOn);
        }

        /// <summary>
        /// Sets the specified organization site as the
        /// default site used for shipping purposes.
        /// </summary>
        /// <param name="orgSiteID"></param>
        /// <param name="organizationID"></param>
        /// <param name="updatedBy"></param>
        /// <param name="updatedOn"></param>
        /// <returns></returns>
        public static async Task<bool> MarkForShipAsync(int orgSiteID, int organizationID, string updatedBy = null, DateTime? updatedOn = null)
        {
            // Awaits the async ship-address setter and passes through its result and the optional
            // audit arguments unchanged.
            return await Organizations.SetAddressForShipAsync(organizationID, orgSiteID, updatedBy, updatedOn);
        }

    }
}
