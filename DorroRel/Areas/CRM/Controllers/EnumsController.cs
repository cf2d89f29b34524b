/*
 * Serves geography lookups as JSON to signed-in users of the CRM area, and also returns an Index
 * view. Each JSON action awaits one repository list call and returns its result as is.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using DorroRel.Models;

namespace DorroRel.Areas.CRM.Controllers {
    [Area("CRM")]
    [Authorize]
    public class EnumsController : Controller {


        #region [ Lookups ]

        public ActionResult Index() {
            return View();
        }
        public async Task<JsonResult> CountriesAll() {
            var viewModel = await Repository.Geography.Countries.ListAsync();
            return Json(viewModel);
        }
        public async Task<JsonResult> StatesProvinces(string CountryID) {
            // A null or empty CountryID falls back to the CRM.Default-CountryID app setting, so a
            // request with no country gets the default country's states or provinces.
            if (string.IsNullOrEmpty(CountryID)) CountryID = App.Settings["CRM.Default-CountryID"];
            var viewModel = await Repository.Geography.StatesProvinces.ListAsync(CountryID);
            return Json(viewModel);
        }

        #endregion

    }
}
