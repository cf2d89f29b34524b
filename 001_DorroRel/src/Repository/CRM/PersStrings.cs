using System.Collections.Generic;
using System.Threading.Tasks;
using DorroRel.Areas.CRM.Models;

namespace DorroRel.Repository.CRM
{
    /// <summary>
    /// Lookups for the text fields of persons; the field definitions are shared with the other
    /// field types, so each call goes to PersFields filtered by the String type.
    /// </summary>
    public static class PersStrings
    {
        /// <summary>
        /// The field categories available for text fields.
        /// </summary>
        public static List<string> ListCategories()
        {
            return PersFields.ListCategories(FieldType.String);
        }

        /// <summary>
        /// Async twin of ListCategories.
        /// </summary>
        public static async Task<List<string>> ListCategoriesAsync()
        {
            return await PersFields.ListCategoriesAsync(FieldType.String);
        }

        /// <summary>
        /// The field names that can be given to a person as text fields.
        /// </summary>
        public static async Task<List<PersFieldModel>> ListAvailableFieldNamesAsync()
        {
            return await PersFields.ListAsync(FieldType.String);
        }
    }
}
