/*
 * Tests the time-sheet pages over HTTP: the administrator's activity-type and project-category
 * lists, and the project search with its Excel export. Pages come back as HTML and are checked
 * with string and regular-expression matches, through AppFixture.IdOf and the local TitlesOf. Each
 * search test inserts its own projects through ScalarAsync, with distinctive titles and scheduled
 * dates, and checks only those titles. All tests share one AppFixture and its database through the
 * "App" collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using MiniExcelLibs;
using Xunit;

namespace DorroRel.Tests
{
    [Collection("App")]
    public class TimeSheetTests
    {
        private readonly AppFixture _app;

        public TimeSheetTests(AppFixture app)
        {
            _app = app;
        }

        // The dialog posts to _XxxEdit and gets the list back with its message; the GET _XxxEdit JSON
        // fills the dialog. A name left empty is answered with a message, on an add and on an edit.
        [Theory]
        [InlineData("ActivityTypes", "_ActivityTypeEdit", "ActivityTypeID")]
        [InlineData("ProjectCategories", "_ProjectCategoryEdit", "CategoryID")]
        public async Task AdminAddsAndEditsAndAnEmptyNameIsRefused(string page, string edit, string idName)
        {
            HttpClient client = await _app.AdminClientAsync();
            // Each list must be linked from the administration index, not only reachable by its
            // address.
            Assert.Contains($"href=\"/Admin/TimeSheet/{page}\"", await client.GetStringAsync("/Admin"));
            page = "/Admin/TimeSheet/" + page;
            string action = "/Admin/TimeSheet/" + edit;

            // An empty ID makes the post an add, and IdOf reads the new record's ID from the
            // returned list by its name.
            string list = await AppFixture.PostFormAsync(client, page, action, new Dictionary<string, string> { ["ID"] = "", ["Name"] = "Added " + edit, ["Category"] = "Tests" });
            Assert.Contains("successfully saved", list);
            string id = AppFixture.IdOf(list, "Added " + edit);
            Assert.NotEqual("", id);

            // Posting the same ID with a new name must update that row in place, so the old name
            // disappears and the ID stays.
            list = await AppFixture.PostFormAsync(client, page, action, new Dictionary<string, string> { ["ID"] = id, ["Name"] = "Edited " + edit, ["Category"] = "Tests" });
            Assert.Contains("successfully saved", list);
            Assert.Equal(id, AppFixture.IdOf(list, "Edited " + edit));
            Assert.DoesNotContain("Added " + edit, list);

            using JsonDocument record = JsonDocument.Parse(await client.GetStringAsync($"{action}?{idName}={id}"));
            Assert.Equal("Edited " + edit, record.RootElement.GetProperty("name").GetString());

            // The row count taken here must not change, because each refused post should leave the
            // list exactly as it was.
            int rows = Regex.Matches(list, "data-record=").Count;
            // The empty ID covers the add path and the real ID covers the edit path.
            foreach (string emptyId in new[] { "", id })
            {
                list = await AppFixture.PostFormAsync(client, page, action, new Dictionary<string, string> { ["ID"] = emptyId, ["Name"] = "" });
                Assert.Contains("alert-danger", list);
                Assert.Contains("could not be saved", list);
                Assert.Equal(rows, Regex.Matches(list, "data-record=").Count);
                Assert.Equal(id, AppFixture.IdOf(list, "Edited " + edit));
            }

            // An invalid entry is reported with its own message, and the valid ones are not listed.
            list = await AppFixture.PostFormAsync(client, page, action, new Dictionary<string, string> { ["ID"] = "x", ["Name"] = "Invalid" });
            // The ID "x" does not bind to a number, and the message reaches the page with its
            // apostrophes HTML-encoded as &#39;.
            Assert.Contains("Validation (ID): The value &#39;x&#39; is not valid for ID.", list);
            // The name "Invalid" is not empty, so only the ID gets a validation message.
            Assert.DoesNotContain("Validation (Name)", list);
        }

        /// <summary>
        /// Posts the search form; returns the titles found, in order, and the page.
        /// </summary>
        private static async Task<(string Titles, string Page)> SearchAsync(HttpClient client, Dictionary<string, string> criteria)
        {
            // The search form posts to its own address, so the page and the action are the same
            // URL.
            string page = await AppFixture.PostFormAsync(client, "/TimeSheet/Projects/Search", "/TimeSheet/Projects/Search", criteria);
            return (TitlesOf(page), page);
        }

        /// <summary>
        /// The titles of the projects the page lists, in order.
        /// </summary>
        private static string TitlesOf(string page) => string.Join("|", Regex.Matches(page, "<td><a>(.*?)</a></td>").Select(m => m.Groups[1].Value));

        [Fact]
        public async Task ProjectSearchFindsTheProjectsThatMeetTheCriteria()
        {
            // The user variables @cat, @org and @per are set from LAST_INSERT_ID() and read in the
            // same batch. Gravel road has the organization, the category and status 1 (February to
            // April 2031). Gravel has the organization and status 3 in 2030. Garden path has the
            // person and status 0 (March 2031).
            await _app.ScalarAsync(@"INSERT INTO TimeSheet.Project_Categories (Category_Name, Updated_On) VALUES ('Roadworks', NOW());
                SET @cat = LAST_INSERT_ID();
                INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Project clients');
                INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Quarry Holdings', NOW());
                SET @org = LAST_INSERT_ID();
                INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Project clients');
                INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Nora', 'Quill', NOW());
                SET @per = LAST_INSERT_ID();
                INSERT INTO TimeSheet.Projects (Project_Title, Organization_ID, Person_ID, Category_ID, Project_Status, Scheduled_Start, Scheduled_End, Updated_On) VALUES
                    ('Gravel road', @org, NULL, @cat, 1, '2031-02-01', '2031-04-30', NOW()),
                    ('Gravel', @org, NULL, NULL, 3, '2030-05-01', '2030-06-30', NOW()),
                    ('Garden path', NULL, @per, NULL, 0, '2031-03-01', '2031-03-20', NOW());");
            HttpClient client = await _app.AdminClientAsync();

            // The form's lists are filled, and its result stays empty until it is posted.
            string form = await client.GetStringAsync("/TimeSheet/Projects/Search");
            // The category's ID is generated by the insert, so its option value is matched as any
            // number.
            Assert.Matches("<option value=\"\\d+\">Roadworks</option>", form);
            Assert.Contains("<option value=\"3\">Completed</option>", form);
            Assert.DoesNotContain("records found", form);

            // "gravel" matches both titles without regard to case. In both search tests, the
            // asserted order puts the later scheduled start first.
            Assert.Equal("Gravel road|Gravel", (await SearchAsync(client, new Dictionary<string, string> { ["Title"] = "gravel" })).Titles);
            // With Exact set, only the title equal to the criterion is found.
            Assert.Equal("Gravel", (await SearchAsync(client, new Dictionary<string, string> { ["Title"] = "gravel", ["Exact"] = "true" })).Titles);
            // Status 3 is the value the form lists as Completed, and only Gravel has it.
            Assert.Equal("Gravel", (await SearchAsync(client, new Dictionary<string, string> { ["Status"] = "3" })).Titles);

            // "nora q" spans the first and last name, so it finds the person's project, which is
            // shown with a data-pers link.
            var (titles, page) = await SearchAsync(client, new Dictionary<string, string> { ["Customer"] = "nora q" });
            Assert.Equal("Garden path", titles);
            Assert.Matches("<a data-pers=\"\\d+\">Nora Quill</a>", page);
            Assert.Contains("records found: <b>1</b>", page);

            (titles, page) = await SearchAsync(client, new Dictionary<string, string> { ["After"] = "2031-01-01", ["Before"] = "2031-03-31" });
            Assert.Equal("Garden path", titles);
            Assert.Contains("2031-03-01 to 2031-03-20", page);

            (titles, page) = await SearchAsync(client, new Dictionary<string, string> { ["Customer"] = "Quarry" });
            Assert.Equal("Gravel road|Gravel", titles);
            Assert.Matches("<a data-orgs=\"\\d+\">Quarry Holdings</a>", page);
            Assert.Contains("records found: <b>2</b>", page);

            // A date that is not one is listed by the form, and nothing is searched.
            (titles, page) = await SearchAsync(client, new Dictionary<string, string> { ["After"] = "soon" });
            // This message encodes its apostrophes as &#x27;, unlike the &#39; of the dialog's
            // validation message.
            Assert.Contains("The value &#x27;soon&#x27; is not valid for Scheduled after.", page);
            Assert.DoesNotContain("records found", page);

            // Redirects are not followed, so the anonymous request shows the redirect response
            // itself, not the page it leads to.
            var anonymous = await _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false }).GetAsync("/TimeSheet/Projects/Search");
            Assert.Equal(HttpStatusCode.Redirect, anonymous.StatusCode);
        }

        [Fact]
        public async Task QueryStringCriteriaShowTheResultAndExportItsProjectsOnly()
        {
            // None of these projects has a customer, so the Customer column of the export stays
            // empty.
            await _app.ScalarAsync(@"INSERT INTO TimeSheet.Projects (Project_Title, Project_Status, Scheduled_Start, Scheduled_End, Updated_On) VALUES
                ('Canal lock', 1, '2032-01-01', '2032-02-01', NOW()), ('Canal bridge', 3, '2032-03-01', '2032-04-01', NOW()), ('Tunnel', 1, '2032-01-01', '2032-02-01', NOW())");
            HttpClient client = await _app.AdminClientAsync();
            // Criteria given in the query string show the result at once, and Tunnel is left out.
            string page = await client.GetStringAsync("/TimeSheet/Projects/Search?Title=canal&Exact=false");
            Assert.Equal("Canal bridge|Canal lock", TitlesOf(page));

            // The export takes the same criteria, so it holds only the two canal projects.
            var export = await client.GetAsync("/TimeSheet/Projects/Export?Title=canal&Exact=false");
            Assert.Equal("Projects.xlsx", export.Content.Headers.ContentDisposition.FileName);
            // Each row's cell values are joined with ";". The header text comes back as the first
            // row, and an empty customer leaves ";;".
            var rows = MiniExcel.Query(await export.Content.ReadAsStreamAsync()).Cast<IDictionary<string, object>>().Select(row => string.Join(";", row.Values));
            // Status values are exported by their names: 1 as InProgress and 3 as Completed.
            Assert.Equal(new[] { "Project name;Customer;Time-frame;Status", "Canal bridge;;2032-03-01 to 2032-04-01;Completed", "Canal lock;;2032-01-01 to 2032-02-01;InProgress" }, rows);

            // Criteria that do not bind are listed by the search page, and nothing is exported.
            page = await client.GetStringAsync("/TimeSheet/Projects/Export?After=soon");
            Assert.Contains("The value &#x27;soon&#x27; is not valid for Scheduled after.", page);
            Assert.DoesNotContain("records found", page);
        }
    }
}
