/*
 * Exercises the CRM repositories for organisation sites, person activities, contacts and integer
 * fields directly in their sync and async forms, then the CRM dialog pages and the hugetext edit
 * page over HTTP. A shared Seed, created on first use, supplies one person, one organisation and
 * field names of several types that every test builds on. Each repository test mixes sync and
 * async calls on the same records, so both forms must read and write the same rows. The page tests
 * post forms through AppFixture and find record IDs in the answered HTML with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DorroRel.Areas.CRM.Models;
using DorroRel.Repository.CRM;
using Xunit;

namespace DorroRel.Tests
{
    [Collection("App")]
    public class CrmRecordsTests
    {
        private readonly AppFixture _app;

        public CrmRecordsTests(AppFixture app)
        {
            _app = app;
        }

        // One person and one organisation with a field name of each kind, made once: the text
        // field names are cached by Normalization.PersStrings on their first use.
        private sealed class Seed
        {
            /// <summary>
            /// IDs returned by InsertAsync for the seeded person and organisation.
            /// </summary>
            public int Person, Org;
            /// <summary>
            /// Field-name IDs, narrowed to short to match the models' FieldID.
            /// </summary>
            public short PersString, PersFlag, PersInteger, OrgInteger, OrgHugetext;
        }

        /// <summary>
        /// Static, because xUnit creates a new class instance per test; storing the task means
        /// every later caller awaits the same seeding instead of inserting the rows again.
        /// </summary>
        private static Task<Seed> _seed;

        private Task<Seed> SeedAsync() => _seed ??= CreateSeedAsync();

        private async Task<Seed> CreateSeedAsync()
        {
            // Every field name gets category "Rec" and the comment "<name> comment", which the
            // pages later show, e.g. the title "Rec flag comment".
            string field(string table, string name, int type) => $"INSERT INTO CRM.{table} (Field_Category, Field_Name, Field_Comments, Field_Type_ID) VALUES ('Rec', '{name}', '{name} comment', {type})";
            // For the two-statement inserts, the returned ID is that of the person or
            // organisation, not of its segment.
            return new Seed
            {
                Person = (int)await _app.InsertAsync("INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Records'); INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Rita', 'Records', NOW())"),
                Org = (int)await _app.InsertAsync("INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Records'); INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Records Ltd', NOW())"),
                PersString = (short)await _app.InsertAsync(field("Pers_Field_Names", "Rec nickname", 4)),
                PersFlag = (short)await _app.InsertAsync(field("Pers_Field_Names", "Rec flag", 1)),
                PersInteger = (short)await _app.InsertAsync(field("Pers_Field_Names", "Rec children", 2)),
                OrgInteger = (short)await _app.InsertAsync(field("Orgs_Field_Names", "Rec employees", 2)),
                OrgHugetext = (short)await _app.InsertAsync(field("Orgs_Field_Names", "Rec history", 5)),
            };
        }

        [Fact]
        public async Task OrgSitesAreSavedListedAndMarkedForTheOrganisation()
        {
            Seed seed = await SeedAsync();
            var home = new OrgSiteModel { OrganizationID = seed.Org, Country = "ROU", City = "Cluj", ContactStatus = ContactStatus.Confirmed };
            var bill = new OrgSiteModel { OrganizationID = seed.Org, Country = "ROU", City = "Sibiu" };
            var other = new OrgSiteModel { OrganizationID = seed.Org, Country = "ROU", City = "Arad", SiteName = "Depot" };
            // Each save fills the model's ID, which the later calls read; saving "other" again
            // after changing its city updates that row rather than adding one.
            Assert.True(OrgSites.Save(home));
            Assert.True(await OrgSites.SaveAsync(bill));
            Assert.True(OrgSites.Save(other));
            other.City = "Brasov";
            Assert.True(await OrgSites.SaveAsync(other));
            Assert.Equal("Brasov", OrgSites.Retrieve(other.ID.Value).City);
            Assert.Equal(ContactStatus.Confirmed, (await OrgSites.RetrieveAsync(home.ID.Value)).ContactStatus);
            // A missing ID gives null rather than throwing.
            Assert.Null(OrgSites.Retrieve(-1));

            // A site is marked only for its own organisation.
            Assert.True(OrgSites.MarkForHome(home.ID.Value, seed.Org));
            Assert.True(await OrgSites.MarkForBillAsync(bill.ID.Value, seed.Org));
            Assert.True(OrgSites.MarkForShip(other.ID.Value, seed.Org));
            // Marking with another organisation's ID returns false and leaves the shipping site as
            // "other".
            Assert.False(await OrgSites.MarkForShipAsync(home.ID.Value, seed.Org + 1000));
            // CONCAT_WS joins the headquarters, billing and shipping site IDs, showing that each
            // mark set its own column.
            Assert.Equal($"{home.ID},{bill.ID},{other.ID}", await _app.ScalarAsync($"SELECT CONCAT_WS(',', Site_ID_Headquarter, Site_ID_Billing, Site_ID_Shipping) FROM CRM.Organizations WHERE Organization_ID = {seed.Org}"));

            // The sync and async lists are joined and made distinct, so each city appears once in
            // the order ListAll returns, and Arad is gone after the rename.
            Assert.Equal("Brasov Cluj Sibiu", string.Join(" ", OrgSites.ListAll(seed.Org).Concat(await OrgSites.ListAllAsync(seed.Org)).Select(s => s.City).Distinct()));
            // The other sites leave out the home and billing ones.
            Assert.Equal(new[] { "Depot", "Depot" }, OrgSites.ListOther(seed.Org).Concat(await OrgSites.ListOtherAsync(seed.Org)).Select(s => s.SiteName));
        }

        [Fact]
        public async Task PersActivitiesAndTheirTypesAreSavedListedAndDeleted()
        {
            Seed seed = await SeedAsync();
            // Saving the activity type fills the ID that the activities refer to.
            var type = new PersActivityModel.ActivityTypeModel { Name = "Rec call", Category = "Rec calls" };
            Assert.True(PersActivities.ActivityTypes.Save(type));
            Assert.Equal("Rec call", (await PersActivities.ActivityTypes.RetrieveAsync(type.ID.Value)).Name);
            Assert.Contains("Rec calls", await PersActivities.ActivityTypes.ListCategoriesAsync());

            // The first activity is scheduled earlier and is the only one with a duration and the
            // billable flag.
            var first = new PersActivityModel { PersonID = seed.Person, TypeID = type.ID.Value, Title = "First call", ScheduledFor = new DateTime(2026, 1, 2, 10, 0, 0), IsBillable = true, DurationInMinutes = 30 };
            var second = new PersActivityModel { PersonID = seed.Person, TypeID = type.ID.Value, Title = "Second call", ScheduledFor = new DateTime(2026, 3, 4, 10, 0, 0) };
            Assert.True(PersActivities.Save(first));
            Assert.True(await PersActivities.SaveAsync(second));
            first.Title = "First call, moved";
            Assert.True(await PersActivities.SaveAsync(first));
            PersActivityModel read = PersActivities.Retrieve(first.ID.Value);
            Assert.Equal(("First call, moved", 30, true), (read.Title, read.DurationInMinutes.Value, read.IsBillable));
            // An activity saved without a duration reads back null, not zero.
            Assert.Null((await PersActivities.RetrieveAsync(second.ID.Value)).DurationInMinutes);

            // The latest scheduled first.
            Assert.Equal(new[] { second.ID, first.ID }, PersActivities.List(seed.Person).Select(a => a.ID));
            // The first delete removes the activity and returns true; deleting it again returns
            // false.
            Assert.True(await PersActivities.DeleteAsync(second.ID.Value));
            Assert.False(PersActivities.Delete(second.ID.Value));
            Assert.Equal(new[] { first.ID }, (await PersActivities.ListAsync(seed.Person)).Select(a => a.ID));
        }

        [Fact]
        public async Task PersContactsAndIntegersAreSavedListedAndDeletedWithTheirFieldNames()
        {
            Seed seed = await SeedAsync();
            // The contact is saved, then changed and saved again under the same ID.
            var contact = new PersContactModel { PersonID = seed.Person, Type = ContactType.Phone, Status = ContactStatus.Unconfirmed, Contact = "+40 111" };
            Assert.True(PersContacts.Save(contact));
            contact.Contact = "+40 222";
            Assert.True(await PersContacts.SaveAsync(contact));
            Assert.Equal(("+40 222", ContactType.Phone), (PersContacts.Retrieve(contact.ID.Value).Contact, (await PersContacts.RetrieveAsync(contact.ID.Value)).Type));
            Assert.Contains(PersContacts.List(seed.Person), c => c.ID == contact.ID);
            Assert.True(await PersContacts.DeleteAsync(contact.ID.Value));
            Assert.False(PersContacts.Delete(contact.ID.Value));
            Assert.DoesNotContain(await PersContacts.ListAsync(seed.Person), c => c.ID == contact.ID);
            // Retrieve gives null once the record is deleted.
            Assert.Null(PersContacts.Retrieve(contact.ID.Value));

            var integer = new PersIntegerModel { PersonID = seed.Person, FieldID = seed.PersInteger, Value = 7 };
            Assert.True(await PersIntegers.SaveAsync(integer));
            integer.Value = 8;
            Assert.True(PersIntegers.Save(integer));
            PersIntegerModel read = await PersIntegers.RetrieveAsync(integer.ID.Value);
            // The read-back integer also carries its field's category and name from the field-name
            // table.
            Assert.Equal((8, "Rec", "Rec children"), (read.Value, read.Category, read.Name));
            Assert.Equal(new[] { integer.ID }, PersIntegers.List(seed.Person).Select(i => i.ID));
            Assert.True(PersIntegers.Delete(integer.ID.Value));
            Assert.False(await PersIntegers.DeleteAsync(integer.ID.Value));
            // The seeded person had only this integer, so the list is empty after the delete.
            Assert.Empty(await PersIntegers.ListAsync(seed.Person));
            Assert.Null(PersIntegers.Retrieve(integer.ID.Value));

            // The integer fields' names, not those of other kinds; the text fields' ones through Normalization.
            Assert.Contains(PersIntegers.ListAvailableFieldNames(), f => f.ID == seed.PersInteger);
            // The string field is not offered among the integer field names.
            Assert.DoesNotContain(await PersIntegers.ListAvailableFieldNamesAsync(), f => f.ID == seed.PersString);
            Assert.Contains("Rec", PersIntegers.ListCategories().Intersect(await PersIntegers.ListCategoriesAsync()));
            Assert.Contains("Rec", await Areas.CRM.Normalization.PersStrings.GetCategoriesAsync());
            Assert.Contains(await Areas.CRM.Normalization.PersStrings.GetFieldTypesAsync(), f => f.ID == seed.PersString);
        }

        // Each dialog page: the dialog its Add new opens, the save that answers with the formatted
        // list, a message for an empty value, the × delete, and the link from the lookup.
        [Theory]
        [InlineData("PersStrings", "ModalEditString", "FieldID=S&Value=Blue <i>", "<b>Blue &lt;i&gt;</b>", "FieldID=S&Value= ")]
        [InlineData("PersFlags", "ModalEditFlag", "FieldID=F", "title=\"Rec flag comment\"", "FieldID=")]
        [InlineData("PersContacts", "ModalEditContact", "Type=4&Status=6&Contact=rita@rec.example", "<a class=\"fa fa-envelope danger\"></a></td>\n\t\t\t\t<td title=\"Invalid\"><span>rita@rec.example", "Type=4&Contact=")]
        [InlineData("OrgIntegers", "ModalEditInteger", "FieldID=I&Value=1234567", "<b>1,234,567</b>", "FieldID=I&Value=")]
        public async Task DialogPagesAddShowAndRemoveAValue(string controller, string dialog, string added, string shown, string empty)
        {
            Seed seed = await SeedAsync();
            HttpClient client = await _app.AdminClientAsync();
            // Controllers beginning with "Org" belong to the organisation; the rest to the person.
            bool ofOrg = controller.StartsWith("Org");
            string owner = ofOrg ? $"OrganizationID={seed.Org}" : $"PersonID={seed.Person}";
            string page = $"/CRM/{controller}?{owner}";
            Dictionary<string, string> form(string fields) => (fields + "&" + owner).Split('&').Select(f => f.Split('=')).ToDictionary(f => f[0], f => f[1]
                .Replace("S", seed.PersString.ToString()).Replace("F", seed.PersFlag.ToString()).Replace("I", seed.OrgInteger.ToString()));

            string html = await client.GetStringAsync(page);
            // The Add new button and the dialog it targets must both be on the page.
            Assert.Contains($"data-target=\"#{dialog}\"", html);
            Assert.Contains($"id=\"{dialog}\"", html);
            // Contact dialogs have no field-name select; the others list the seeded field as an
            // option labelled "Rec " plus its name.
            if (!controller.EndsWith("Contacts"))
                Assert.Contains($"<option value=\"{(ofOrg ? seed.OrgInteger : controller == "PersFlags" ? seed.PersFlag : seed.PersString)}\">Rec ", html);

            string list = await AppFixture.PostFormAsync(client, page, $"/CRM/{controller}/_Edit", form(added));
            Assert.Contains("alert-success", list);
            // Checks the formatted display: "Blue <i>" comes back HTML-encoded inside bold, and
            // 1234567 is shown as "1,234,567".
            Assert.Contains(shown, list);
            // Takes the data-record ID of the row holding the shown text; the lookahead stops the
            // match at the end of a row, and Singleline lets the dot cross line breaks.
            string id = Regex.Match(list, "data-record=\"(\\d+)\"(?:(?!</tr>).)*" + Regex.Escape(shown), RegexOptions.Singleline).Groups[1].Value;

            // A blank value is refused with a validation message.
            list = await AppFixture.PostFormAsync(client, page, $"/CRM/{controller}/_Edit", form(empty));
            Assert.Contains("alert-danger", list);
            Assert.Contains("Validation (", list);

            // Deletes by the found record ID together with the owner, and the answered list must
            // no longer hold the value.
            list = await AppFixture.DeleteAsync(client, page, $"/CRM/{controller}/_Delete?{owner}&RecordID={id}");
            Assert.DoesNotContain(shown, list);

            // Both seeded names contain "Records", so the lookup lists them, each with a link to
            // this page.
            string lookup = ofOrg ? "/CRM/Organizations/Lookup?NamePattern=Records" : "/CRM/Persons/Lookup?NamePattern=Records";
            Assert.Contains($"href=\"{page}\"", await client.GetStringAsync(lookup));
        }

        [Fact]
        public async Task OrgHugetextsEditPageSavesFormattedTextShownOnTheIndex()
        {
            Seed seed = await SeedAsync();
            HttpClient client = await _app.AdminClientAsync();
            // The index lists the texts and links to the edit page used to add one.
            string index = $"/CRM/OrgHugetexts?OrganizationID={seed.Org}", edit = $"/CRM/OrgHugetexts/Edit?OrganizationID={seed.Org}";
            Assert.Contains($"href=\"{edit}\"", await client.GetStringAsync(index));
            // The edit page offers the seeded hugetext field labelled with its category and name.
            Assert.Contains($"<option value=\"{seed.OrgHugetext}\">Rec Rec history</option>", await client.GetStringAsync(edit));
            var fields = new Dictionary<string, string> { ["OrganizationID"] = seed.Org.ToString(), ["FieldID"] = seed.OrgHugetext.ToString(), ["Value"] = "" };

            // An empty value is refused with a validation message for Value.
            Assert.Contains("Validation (Value)", await AppFixture.PostFormAsync(client, edit, "/CRM/OrgHugetexts/Edit", fields));
            fields["Value"] = "<p>Founded in <b>1901</b>.</p>";
            // The saved text is shown on the index as markup, not escaped.
            string page = await AppFixture.PostFormAsync(client, edit, "/CRM/OrgHugetexts/Edit", fields);
            Assert.Contains("<p>Founded in <b>1901</b>.</p>", page);

            // The row is found by its data-type, which holds the field ID.
            string id = Regex.Match(page, "data-record=\"(\\d+)\" data-type=\"" + seed.OrgHugetext).Groups[1].Value;
            // The pencil's Edit finds the text among its own organisation's only.
            Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync($"/CRM/OrgHugetexts/Edit?OrganizationID={seed.Org + 100000}&RecordID={id}")).StatusCode);
            // Deleting the text leaves the index with its link to the edit page.
            string list = await AppFixture.DeleteAsync(client, index, $"/CRM/OrgHugetexts/_Delete?OrganizationID={seed.Org}&RecordID={id}");
            Assert.DoesNotContain("Founded", list);
            Assert.Contains($"href=\"{edit}\"", list);
        }
    }
}
