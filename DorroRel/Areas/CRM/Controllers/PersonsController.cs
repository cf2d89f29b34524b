using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using DorroRel.Areas.CRM.Models;
using DorroRel.Models;

namespace DorroRel.Areas.CRM.Controllers {
    /// <summary>
    /// Every action needs a signed-in user.
    /// </summary>
    [Area("CRM")]
    [Authorize]
    public class PersonsController : Controller {

        /// <summary>
        /// Criteria form and results. SegmentID (the link from a segment that could not be deleted)
        /// adds that segment to InSegments. The filter's NameExactMatch, InSegments and HasFlags are
        /// fields, so they are bound here and copied in.
        /// </summary>
        public async Task<ViewResult> Lookup(string NamePattern, bool NameExactMatch, string City, string Contact, List<byte> InSegments, List<short> HasFlags, SearchOperator SearchOperator, byte? SegmentID) {
            var filter = new PersonModel.LookupFilter();
            filter.NamePattern = NamePattern;
            filter.NameExactMatch = NameExactMatch;
            filter.City = City;
            filter.Contact = Contact;
            filter.InSegments = InSegments ?? new List<byte>();
            if (SegmentID.HasValue) filter.InSegments.Add(SegmentID.Value);
            filter.HasFlags = HasFlags ?? new List<short>();
            filter.SearchOperator = SearchOperator;

            ViewBag.Filter = filter;
            ViewBag.Segments = await Repository.CRM.PersSegments.ListWithCountsAsync();
            ViewBag.Flags = await Repository.CRM.PersFields.ListAllAsync(FieldType.Flag);

            // Without any criteria only the form is shown.
            List<PersonModel> viewModel = null;
            if (filter.HasAnyCriteria) viewModel = await Repository.CRM.Persons.LookupAsync(filter);
            return View(viewModel);
        }
    }
}
