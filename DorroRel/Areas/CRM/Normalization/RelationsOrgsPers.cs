/*
 * Caches relation-type categories and the full relation-type list in static fields. Each cache is
 * reloaded from the repository when it is empty or more than 600 seconds old. It also offers
 * uncached lookups of relation types, optionally filtered by category. Those filtered overloads
 * call the repository on every call and leave the caches untouched.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


using DorroRel.Areas.CRM.Models;

namespace DorroRel.Areas.CRM.Normalization {
    public class RelationsOrgsPers {

        #region [ Categories ]

        private static List<string> _categories = null;
        private static DateTime _categories_lastUpdate;
        /// <summary>
        /// On the first load the method returns right after fetching and skips the staleness check,
        /// which a fresh timestamp would pass anyway.
        /// </summary>
        public static async Task<List<string>> GetCategoriesAsync() {
            if (_categories == null) {
                _categories = await Repository.CRM.RelationsOrgsPers.RelationTypes.ListCategoriesAsync();
                _categories_lastUpdate = DateTime.Now;
                return _categories;
            }
            if (_categories_lastUpdate.AddSeconds(600) < DateTime.Now) {
                await RetrieveCategoriesAsync();
            }
            return _categories;
        }
        /// <summary>
        /// Reloads all categories and restarts the 600-second window.
        /// </summary>
        private static async Task RetrieveCategoriesAsync() {
            _categories = await Repository.CRM.RelationsOrgsPers.RelationTypes.ListCategoriesAsync();
            _categories_lastUpdate = DateTime.Now;
        }

        #endregion


        #region [ Relation Types ]

        private static List<RelationOrgsPersModel.RelationTypeModel> _relationTypes = null;
        private static DateTime _relationTypes_lastUpdate;

        /// <summary>
        /// The parameterless overload serves from the cache. It loads on first use and refreshes
        /// when the cache is older than 600 seconds.
        /// </summary>
        public static async Task<List<RelationOrgsPersModel.RelationTypeModel>> GetRelationTypesAsync() {
            if (_relationTypes == null) {
                _relationTypes = await Repository.CRM.RelationsOrgsPers.RelationTypes.ListAsync();
                _relationTypes_lastUpdate = DateTime.Now;
            }
            if (_relationTypes_lastUpdate.AddSeconds(600) < DateTime.Now) {
                await RetrieveRelationTypesAsync();
            }
            return _relationTypes;
        }
        /// <summary>
        /// Skips the cache with a synchronous call. A null or empty category asks for all types;
        /// any other value asks for that category only.
        /// </summary>
        public static List<RelationOrgsPersModel.RelationTypeModel> GetRelationTypes(string category = null) {
            if (string.IsNullOrEmpty(category))
                return Repository.CRM.RelationsOrgsPers.RelationTypes.List();

            else
                return Repository.CRM.RelationsOrgsPers.RelationTypes.List(category);
        }
        /// <summary>
        /// Async counterpart of GetRelationTypes, also uncached. A call with no arguments binds to
        /// the parameterless cached overload, because C# prefers a candidate that needs no default
        /// arguments. Pass null or a category explicitly to reach this one.
        /// </summary>
        public static async Task<List<RelationOrgsPersModel.RelationTypeModel>> GetRelationTypesAsync(string category = null) {
            if (string.IsNullOrEmpty(category))
                return await Repository.CRM.RelationsOrgsPers.RelationTypes.ListAsync();
            else
                return await Repository.CRM.RelationsOrgsPers.RelationTypes.ListAsync(category);
        }
        /// <summary>
        /// Always fetches the complete list regardless of category, then restarts the 600-second
        /// window.
        /// </summary>
        private static async Task RetrieveRelationTypesAsync() {
            _relationTypes = await Repository.CRM.RelationsOrgsPers.RelationTypes.ListAsync();
            _relationTypes_lastUpdate = DateTime.Now;
        }

        #endregion
    }
}
