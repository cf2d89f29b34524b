/*
 * Keeps process-wide static caches of person string-field categories and of available field names.
 * Each cache is reloaded from the repository once it is more than 600 seconds old. Callers get the
 * cached reference, which a later refresh replaces.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;

using DorroRel.Areas.CRM.Models;

namespace DorroRel.Areas.CRM.Normalization {
    public static class PersStrings {

        #region [ Categories ]

        private static IEnumerable<string> _categories = null;
        private static DateTime _categories_lastUpdate;
        /// <summary>
        /// The first call loads with the synchronous ListCategories and stamps the time. Later
        /// calls reload asynchronously once stamp plus 600 seconds is before now. For example, with
        /// a load at 10:00:00, a call at 10:10:01 refreshes and a call at 10:09:59 returns the
        /// cached list.
        /// </summary>
        public static async Task<IEnumerable<string>> GetCategoriesAsync() {
            if (_categories == null) {
                _categories = Repository.CRM.PersStrings.ListCategories();
                _categories_lastUpdate = DateTime.Now;
            }
            if (_categories_lastUpdate.AddSeconds(600) < DateTime.Now) {
                await RetrieveCategoriesAsync();
            }
            return _categories;
        }
        /// <summary>
        /// Replaces the cached reference and restarts the 600-second window.
        /// </summary>
        private static async Task RetrieveCategoriesAsync() {
            _categories = await Repository.CRM.PersStrings.ListCategoriesAsync();
            _categories_lastUpdate = DateTime.Now;
        }

        #endregion


        #region [ Field Names and Field Types ]

        private static IEnumerable<PersFieldModel> _fieldTypes = null;
        private static DateTime _fieldTypes_lastUpdate;
        /// <summary>
        /// Same cache pattern as the categories, but here the first load is also awaited
        /// asynchronously.
        /// </summary>
        public static async Task<IEnumerable<PersFieldModel>> GetFieldTypesAsync() {
            if (_fieldTypes == null) {
                _fieldTypes = await Repository.CRM.PersStrings.ListAvailableFieldNamesAsync();
                _fieldTypes_lastUpdate = DateTime.Now;
            }
            if (_fieldTypes_lastUpdate.AddSeconds(600) < DateTime.Now) {
                await RetrieveFieldTypesAsync();
            }
            return _fieldTypes;
        }
        /// <summary>
        /// Reloads the full field-name list and restarts the 600-second window.
        /// </summary>
        private static async Task RetrieveFieldTypesAsync() {
            _fieldTypes = await Repository.CRM.PersStrings.ListAvailableFieldNamesAsync();
            _fieldTypes_lastUpdate = DateTime.Now;
        }

        #endregion
    }
}
