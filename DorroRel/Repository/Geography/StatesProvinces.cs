using DorroRel.Models;
using DorroRel.Sql;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Geography
{
    /// <summary>
    /// Read-only access to the states and provinces of the countries.
    /// </summary>
    public static class StatesProvinces {
        /// <summary>
        /// The states and provinces of one country; an empty list, never null, when it has none.
        /// </summary>
        public static async Task<List<StateProvinceModel>> ListAsync(string countryID) {
            List<StateProvinceModel> list = new List<StateProvinceModel>();
            StateProvinceModel item;
            using(Database db = new Database()) {
                db.AddParam("@CountryID",SqlDbType.Char,3).Value = countryID;
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Geography.States_Provinces_Grid_1", true)) {
                    while (await rdrReader.ReadAsync()) {
                        item = new StateProvinceModel();
                        item.ID = (int) rdrReader["State_Province_ID"];
                        item.CountryID = (string) rdrReader["Country_ID"];
                        item.Name = (string) rdrReader["State_Province_Name"];
                        list.Add(item);
                    }
                }
            }
            return list;
        }
    }
}
