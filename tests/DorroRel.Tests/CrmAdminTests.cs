/*
 * Tests the administration pages for CRM lists (activity types, segments, custom field names and
 * job types) over HTTP with an administrator client from AppFixture. Each save or delete goes
 * through AppFixture.PostFormAsync or DeleteAsync, which return the HTML that the page answers
 * with, and IdOf reads a record's ID from that list by its name. The tests add records, check that
 * an edit keeps the ID, read the JSON that fills the edit dialog, check validation messages, and
 * check that a delete is refused while other rows still use the record. The class shares
 * AppFixture's database with the rest of the "App" collection.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace DorroRel.Tests
{
    /// <summary>
    /// Being in the "App" collection gives the class the shared AppFixture, and xUnit does not run
    /// the collection's classes in parallel with one another.
    /// </summary>
    [Collection("App")]
    public class CrmAdminTests
    {
        private readonly AppFixture _app;

        public CrmAdminTests(AppFixture app)
        {
            _app = app;
        }

        // Each page's dialog posts to its _XxxEdit; the answer is the page's own list, so a field saved
        // with the wrong FieldType would not be in it. The GET _XxxEdit JSON fills the dialog.
        [Theory]
        [InlineData("/Admin/CrmOrgs/ActivityTypes", "_ActivityTypeEdit", "ActivityTypeID", null)]
        [InlineData("/Admin/CrmPers/ActivityTypes", "_ActivityTypeEdit", "ActivityTypeID", null)]
        [InlineData("/Admin/CrmPers/Segments", "_SegmentEdit", "SegmentID", null)]
        [InlineData("/Admin/CrmOrgs/Flags", "_FlagEdit", "FieldID", "1")]
        [InlineData("/Admin/CrmOrgs/Integers", "_IntegerEdit", "FieldID", "2")]
        [InlineData("/Admin/CrmOrgs/Strings", "_StringEdit", "FieldID", "4")]
        [InlineData("/Admin/CrmOrgs/Hugetexts", "_HugetextEdit", "FieldID", "5")]
        [InlineData("/Admin/CrmPers/Flags", "_FlagEdit", "FieldID", "1")]
        [InlineData("/Admin/CrmPers/Integers", "_IntegerEdit", "FieldID", "2")]
        [InlineData("/Admin/CrmPers/Strings", "_StringEdit", "FieldID", "4")]
        [InlineData("/Admin/CrmPers/Hugetexts", "_HugetextEdit", "FieldID", "5")]
        public async Task AddedRecordGetsAnIdThatAnEditKeeps(string page, string edit, string idName, string fieldType)
        {
            HttpClient client = await _app.AdminClientAsync();
            // Field-name pages must offer the FieldType input with the expected value before
            // anything is posted to them.
            if (fieldType != null) Assert.Contains($"name=\"FieldType\" value=\"{fieldType}\"", await client.GetStringAsync(page));
            // Swaps the page's last path segment for the edit action, e.g. "/Admin/CrmOrgs/Flags"
            // becomes "/Admin/CrmOrgs/_FlagEdit".
            string action = page.Substring(0, page.LastIndexOf('/') + 1) + edit;
            // The action and field type are built into the name, e.g. "Added _FlagEdit1", so each
            // kind of page gets its own record name.
            string name = "Added " + edit + fieldType;

            // An empty ID makes the post add a new record.
            var fields = new Dictionary<string, string> { ["ID"] = "", ["Name"] = name, ["Category"] = "Tests", ["Comments"] = "first" };
            if (fieldType != null) fields["FieldType"] = fieldType;
            string list = await AppFixture.PostFormAsync(client, page, action, fields);
            Assert.Contains("alert-success", list);
            // IdOf gives an empty string when the name is not in the list, which the next
            // assertion rejects.
            string id = AppFixture.IdOf(list, name);
            Assert.NotEqual("", id);

            // Posting again with the returned ID edits the same record: the new name must carry
            // the same ID and the old name must be gone.
            fields["ID"] = id;
            fields["Name"] = "Edited " + edit + fieldType;
            list = await AppFixture.PostFormAsync(client, page, action, fields);
            Assert.Equal(id, AppFixture.IdOf(list, "Edited " + edit + fieldType));
            Assert.DoesNotContain(name, list);

            using JsonDocument record = JsonDocument.Parse(await client.GetStringAsync($"{action}?{idName}={id}"));
            // The JSON's id may be a number, so it is compared through its text.
            Assert.Equal(id, record.RootElement.GetProperty("id").ToString());
            Assert.Equal("Edited " + edit + fieldType, record.RootElement.GetProperty("name").GetString());

            // An invalid entry is reported with its own message, and the valid ones are not listed.
            fields["ID"] = "x";
            // "x" cannot be bound to the ID, and the HTML-encoded message names only that field.
            list = await AppFixture.PostFormAsync(client, page, action, fields);
            Assert.Contains("Validation (ID): The value &#39;x&#39; is not valid for ID.", list);
            Assert.DoesNotContain("Validation (Name)", list);
        }

        [Fact]
        public async Task JobTypeIsAddedEditedAndAnUnusedOneDeleted()
        {
            HttpClient client = await _app.AdminClientAsync();
            // The page is read before any change so that its category datalist can be checked
            // afterwards.
            string page = await client.GetStringAsync("/Admin/CrmJobTypes");
            // With no ID field in the form, the post adds a new job type.
            string list = await AppFixture.PostFormAsync(client, "/Admin/CrmJobTypes", "/Admin/CrmJobTypes/_Edit", new Dictionary<string, string> { ["Name"] = "Fitter", ["Category"] = "Workshop" });
            string id = AppFixture.IdOf(list, "Fitter");
            Assert.NotEqual("", id);

            list = await AppFixture.PostFormAsync(client, "/Admin/CrmJobTypes", "/Admin/CrmJobTypes/_Edit", new Dictionary<string, string> { ["ID"] = id, ["Name"] = "Welder", ["Category"] = "Workshop" });
            Assert.Equal(id, AppFixture.IdOf(list, "Welder"));
            Assert.DoesNotContain("Fitter", list);

            // The dialog's category suggestions come from the categories cache.
            Assert.Contains("<datalist id=\"JobTypeCategories\">", page);

            // A successful delete answers with the list and no alert at all, unlike a save, which
            // shows alert-success.
            list = await AppFixture.DeleteAsync(client, "/Admin/CrmJobTypes", "/Admin/CrmJobTypes/_Delete?RecordID=" + id);
            Assert.DoesNotContain("Welder", list);
            Assert.DoesNotContain("alert", list);
        }

        // A refused delete keeps the segment and links to the lookup of what it holds; an empty one goes.
        [Theory]
        [InlineData("CrmOrgs", "INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES ({0}, 'Held Mills', NOW())", "/CRM/Organizations/Lookup?SegmentID=", "Held Mills")]
        [InlineData("CrmPers", "INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES ({0}, 'Held', 'Member', NOW())", "/CRM/Persons/Lookup?SegmentID=", "Held Member")]
        public async Task SegmentInUseIsRefusedWithItsLookupAndAnEmptyOneGoes(string admin, string insert, string lookup, string member)
        {
            HttpClient client = await _app.AdminClientAsync();
            string page = $"/Admin/{admin}/Segments";
            // Both segments are added through the page itself so their IDs come from its list.
            string held = AppFixture.IdOf(await AppFixture.PostFormAsync(client, page, $"/Admin/{admin}/_SegmentEdit", new Dictionary<string, string> { ["Name"] = "Held segment" }), "Held segment");
            string empty = AppFixture.IdOf(await AppFixture.PostFormAsync(client, page, $"/Admin/{admin}/_SegmentEdit", new Dictionary<string, string> { ["Name"] = "Empty segment" }), "Empty segment");
            // Fills {0} with the held segment's ID, so exactly one member belongs to it.
            await _app.ScalarAsync(string.Format(insert, held));

            // The refused delete still answers with the list, which keeps the segment under the
            // same ID and links to a lookup filtered to it.
            string list = await AppFixture.DeleteAsync(client, page, $"/Admin/{admin}/_SegmentDelete?SegmentID={held}");
            Assert.Contains("could not be deleted", list);
            Assert.Equal(held, AppFixture.IdOf(list, "Held segment"));
            Assert.Contains($"href=\"{lookup}{held}\"", list);
            // The linked lookup must actually show the member that blocked the delete.
            Assert.Contains(member, await client.GetStringAsync(lookup + held));

            list = await AppFixture.DeleteAsync(client, page, $"/Admin/{admin}/_SegmentDelete?SegmentID={empty}");
            Assert.DoesNotContain("Empty segment", list);
            Assert.DoesNotContain("alert", list);
        }

        [Fact]
        public async Task JobTypeInUseIsRefusedWithItsReport()
        {
            HttpClient client = await _app.AdminClientAsync();
            string id = AppFixture.IdOf(await AppFixture.PostFormAsync(client, "/Admin/CrmJobTypes", "/Admin/CrmJobTypes/_Edit", new Dictionary<string, string> { ["Name"] = "Foreman" }), "Foreman");
            // Links a person to an organisation with this job type as Relation_Type_ID; @org keeps
            // the organisation ID because later inserts change LAST_INSERT_ID.
            await _app.ScalarAsync($@"INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Employers');
                INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Hiring Works', NOW());
                SET @org = LAST_INSERT_ID();
                INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Employees');
                INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Jane', 'Holder', NOW());
                INSERT INTO CRM.Orgs_Pers_Relations (Organization_ID, Person_ID, Position_Title, Relation_Type_ID, Updated_On) VALUES (@org, LAST_INSERT_ID(), 'Shift lead', {id}, NOW());");

            string list = await AppFixture.DeleteAsync(client, "/Admin/CrmJobTypes", "/Admin/CrmJobTypes/_Delete?RecordID=" + id);
            Assert.Contains("could not be deleted", list);
            Assert.Equal(id, AppFixture.IdOf(list, "Foreman"));
            // The refused delete must link to the report of people holding this job type, and that
            // report must name the person inserted above.
            string report = "/CRM/Reports/PersonsByJobType?JobType=" + id;
            Assert.Contains($"href=\"{report}\"", list);
            Assert.Contains("Jane Holder", await client.GetStringAsync(report));
        }

        [Fact]
        public async Task InvalidModelIsReportedAndNotSaved()
        {
            HttpClient client = await _app.AdminClientAsync();
            // An ID of 300 fails validation, so the answer reports it with the value and the name
            // is never listed.
            string list = await AppFixture.PostFormAsync(client, "/Admin/CrmOrgs/Segments", "/Admin/CrmOrgs/_SegmentEdit", new Dictionary<string, string> { ["ID"] = "300", ["Name"] = "Too big" });
            Assert.Contains("alert-danger", list);
            Assert.Contains("Validation (ID): The value ", list);
            Assert.Contains("300", list);
            Assert.DoesNotContain("Too big", list);
        }
    }
}
