using DorroRel.Models;
using DorroRel.Sql;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace DorroRel.Repository.Geography
{
    /// <summary>
    /// Read-only access to the list of countries.
    /// </summary>
    public static class Countries {
        /// <summary>
        /// Every country, in the order the procedure gives; an empty list, never null.
        /// </summary>
        public static async Task<List<CountryModel>> ListAsync() {
            List<CountryModel> list = new List<CountryModel>();
            CountryModel item;
            using(Database db = new Database()) {
                using(SqlDataReader rdrReader = await db.GetSqlDataReaderAsync("Geography.Countries_Grid_1", true)) {
                    while (await rdrReader.ReadAsync()) {
                        item = new CountryModel();
                        item.ID = (string) rdrReader["Country_ID"];
                        item.Name = (string) rdrReader["Country_Name"];
                        list.Add(item);
                    }
                }
            }
            return list;
        }
    }
}
