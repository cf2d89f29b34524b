using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DorroRel.Areas.Archiving.Models;

namespace DorroRel.Areas.Archiving.Normalization {
    /// <summary>
    /// Caches the document categories in a static field shared by every request, refreshed once it
    /// is more than 600 seconds old.
    /// </summary>
    public static class DocumentCategories {

        #region [ Sub-Categories ]

        private static List<DocumentModel.CategoryModel> _subCategories = null;
        private static DateTime _subCategories_lastUpdate;
        /// <summary>
        /// Every category with its sub-category, one entry per category ID.
        /// </summary>
        public static async Task<List<DocumentModel.CategoryModel>> GetSubCategoriesAsync() {
            if (_subCategories == null || _subCategories_lastUpdate.AddSeconds(600) < DateTime.Now) {
                await RetrieveSubCategoriesAsync();
            }
            return _subCategories;
        }
        private static async Task RetrieveSubCategoriesAsync() {
            _subCategories = await Repository.Archiving.Documents.Categories.ListAllAsync();
            _subCategories_lastUpdate = DateTime.Now;
        }

        #endregion
    }
}
