/*
 * Searches persons through the CRM.Pers_Lookup procedure. LookupAsync turns the filter into
 * patterns, comma-joined lists and an operator code, then maps each result row, including the home
 * address columns, to a PersonModel. Pattern building is left to Organizations.LikePattern, with
 * the flag chosen per criterion.
 */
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
    /// Data access for persons; every call opens its own Database in a using block.
    /// </summary>
    public static class Persons {
        /// <summary>
        /// The persons that meet the filter, by last and first name; an empty list, without a
        /// database call, when the filter has no criteria. The patterns follow the same rules as
        /// Organizations.LookupAsync.
        /// </summary>
        public static async Task<List<PersonModel>> LookupAsync(PersonModel.LookupFilter filter) {
            List<PersonModel> list = new List<PersonModel>();
            if (!filter.HasAnyCriteria) return list;
            PersonModel item;
            using(Database db = new Database()) {
                // The name pattern's second argument is the inverse of NameExactMatch, and the
                // flag itself is also sent, so exact and partial name searches differ both in the
                // pattern and in the procedure's input; City always passes false and Contact
                // always true.
                db.AddParam("@NamePattern",SqlDbType.NVarChar,128).Value = Organizations.LikePattern(filter.NamePattern, !filter.NameExactMatch);
                db.AddParam("@NameExactMatch",SqlDbType.Bit).Value = filter.NameExactMatch;
                db.AddParam("@City",SqlDbType.NVarChar,64).Value = Organizations.LikePattern(filter.City, false);
                db.AddParam("@Contact",SqlDbType.NVarChar,256).Value = Organizations.LikePattern(filter.Contact, true);
                // Duplicates are removed before joining, so values 3, 5 and 3 are sent as "3,5"; a
                // null or empty list sends null instead of an empty string.
                db.AddParam("@InSegments",SqlDbType.VarChar,1024).Value = (filter.InSegments != null && filter.InSegments.Count > 0) ? string.Join(",", filter.InSegments.Distinct()) : null;
                db.AddParam("@HasFlags",SqlDbType.VarChar,2048).Value = (filter.HasFlags != null && filter.HasFlags.Count > 0) ? string.Join(",", filter.HasFlags.Distinct()) : null;
                // The operator's numeric value is narrowed to a byte for the TinyInt parameter.
                db.AddParam("@SearchOperator",SqlDbType.TinyInt).Value = (byte) filter.SearchOperator;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("CRM.Pers_Lookup", true)) {
                    while (await rdrReader.ReadAsync()) {
                        item = new PersonModel();
                        // ID, segment ID and segment name, first and last name, and Updated_On
                        // have no DBNull check and throw on NULL; every other column is optional.
                        item.ID = (int) rdrReader["Person_ID"];
                        item.SegmentID = (byte) rdrReader["Segment_ID"];
                        item.Segment = (string) rdrReader["Segment_Name"];
                        item.FirstName = (string) rdrReader["First_Name"];
                        item.LastName = (string) rdrReader["Last_Name"];
                        if (rdrReader["Name_Prefix"] != DBNull.Value) item.NamePrefix = (string) rdrReader["Name_Prefix"];
                        if (rdrReader["Name_Suffix"] != DBNull.Value) item.NameSuffix = (string) rdrReader["Name_Suffix"];
                        if (rdrReader["Nicknames"] != DBNull.Value) item.Nicknames = (string) rdrReader["Nicknames"];
                        if (rdrReader["Country_Of_Origin"] != DBNull.Value) item.CountryOfOrigin = (string) rdrReader["Country_Of_Origin"];
                        // Each of the three site IDs stays null on the model when the row has no
                        // such site.
                        if (rdrReader["Site_ID_Home"] != DBNull.Value) item.SiteIdHome = (int) rdrReader["Site_ID_Home"];
                        if (rdrReader["Site_ID_Billing"] != DBNull.Value) item.SiteIdBill = (int) rdrReader["Site_ID_Billing"];
                        if (rdrReader["Site_ID_Shipping"] != DBNull.Value) item.SiteIdShip = (int) rdrReader["Site_ID_Shipping"];
                        // Country, Region, State_Province, City and Street_Address_1 map to the
                        // Home_ properties only.
                        if (rdrReader["Country"] != DBNull.Value) item.Home_Country = (string) rdrReader["Country"];
                        if (rdrReader["Region"] != DBNull.Value) item.Home_Region = (string) rdrReader["Region"];
                        if (rdrReader["State_Province"] != DBNull.Value) item.Home_StateProvince = (string) rdrReader["State_Province"];
                        if (rdrReader["City"] != DBNull.Value) item.Home_City = (string) rdrReader["City"];
                        if (rdrReader["Street_Address_1"] != DBNull.Value) item.Home_Address = (string) rdrReader["Street_Address_1"];
                        item.UpdatedOn = (DateTime) rdrReader["Updated_On"];
                        if (rdrReader["Updated_By"] != DBNull.Value) item.UpdatedBy = (string) rdrReader["Updated_By"];
                        list.Add(item);
                    }
                }
            }
            return list;
        }
    }
}
