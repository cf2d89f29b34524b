/*
 * Integration tests for the archiving area, run through the shared AppFixture. Some drive the web
 * pages with an HTTP client: category admin, the home list, and a document's files on disk. The
 * last theory calls the DocLinks repository directly, with every link call wrapped in a Kind
 * entry. Each test seeds its own rows with raw SQL, and file tests delete their document folder in
 * a finally block. Because of that, later tests see only their own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DorroRel.Areas.Archiving.Models;
using static DorroRel.Repository.Archiving.DocLinks;
using Xunit;

namespace DorroRel.Tests
{
    /// <summary>
    /// Tests in the "App" xUnit collection share one AppFixture instance and do not run in parallel
    /// with each other.
    /// </summary>
    [Collection("App")]
    public class ArchivingTests
    {
        /// <summary>
        /// Gives every test the running app, its HTTP clients and raw SQL helpers.
        /// </summary>
        private readonly AppFixture _app;

        public ArchivingTests(AppFixture app)
        {
            _app = app;
        }


        /// <summary>
        /// Inserts a document row and returns its ID. The category and timestamp are pasted into
        /// the SQL as written, so they default to SQL NULL and NOW(), and a caller may pass an
        /// expression such as "NOW() - INTERVAL 1 DAY".
        /// </summary>
        private Task<long> AddDocumentAsync(string title, string categoryID = "NULL", string addedOn = "NOW()") =>
            _app.InsertAsync($"INSERT INTO Archiving.Documents (Title, Document_Date, Category_ID, Added_On, Updated_On) VALUES ('{title}', NOW(), {categoryID}, {addedOn}, NOW())");

        [Fact]
        public async Task AdminAddsAndEditsCategoriesAndAnEmptyNameIsAnswered()
        {
            // Signs in as the administrator, because the category pages are under /Admin.
            HttpClient client = await _app.AdminClientAsync();
            // Checks that the admin home links to the documents area, and that area to its
            // categories page, before any form is posted.
            Assert.Contains("href=\"/Admin/ArchivingDocuments\"", await client.GetStringAsync("/Admin"));
            Assert.Contains("href=\"/Admin/ArchivingDocuments/Categories\"", await client.GetStringAsync("/Admin/ArchivingDocuments"));
            const string page = "/Admin/ArchivingDocuments/Categories", edit = "/Admin/ArchivingDocuments/_CategoryEdit";

            // An empty ID makes the post a new category. The returned list must show a success
            // alert.
            string list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = "", ["Name"] = "Contracts", ["SubCategory"] = "Suppliers" });
            Assert.Contains("alert-success", list);
            // Reads the new category's ID from its edit link in the list. An empty match means the
            // row was not listed.
            string id = Regex.Match(list, "CategoryID=(\\d+)\" data-modal=\"#ModalEditCategory\">Contracts<").Groups[1].Value;
            Assert.NotEqual("", id);

            // Posting again with the same ID edits that record. Its sub-category changes from
            // Suppliers to Customers, and the old value leaves the list.
            list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = id, ["Name"] = "Contracts", ["SubCategory"] = "Customers" });
            Assert.Contains("alert-success", list);
            Assert.Contains("<td>Customers</td>", list);
            Assert.DoesNotContain("Suppliers", list);
            // A GET on the edit endpoint returns the record as JSON with camel-case property
            // names, so the saved value can be checked apart from the HTML.
            using (JsonDocument record = JsonDocument.Parse(await client.GetStringAsync($"{edit}?CategoryID={id}")))
                Assert.Equal("Customers", record.RootElement.GetProperty("subCategory").GetString());

            // Neither a new category nor an edited one is saved without a name.
            foreach (string key in new[] { "", id })
            {
                // The first pass tries to create a nameless category and the second tries to blank
                // the name of the existing one. Both are refused and nothing called "Nameless" is
                // listed.
                list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = key, ["Name"] = "", ["SubCategory"] = "Nameless" });
                Assert.Contains("The Document category record could not be saved.", list);
                Assert.DoesNotContain("Nameless", list);
            }
            // After the refusals the existing category is still listed under its name.
            Assert.Contains(">Contracts</a>", list);

            // An invalid entry is reported with its own message, and the valid ones are not listed.
            list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = "x", ["Name"] = "Invalid" });
            Assert.Contains("Validation (ID): The value &#39;x&#39; is not valid for ID.", list);
            Assert.DoesNotContain("Validation (Name)", list);
        }

        [Fact]
        public async Task HomeListsTheLatestDocumentsNewestFirstWithTheirCategory()
        {
            // One category is used for both documents, so each row should show it as "Leases ::
            // Offices".
            long category = await _app.InsertAsync("INSERT INTO Archiving.Document_Categories (Category_Name, Sub_Category, Updated_On) VALUES ('Leases', 'Offices', NOW())");
            // Added a day earlier, so it must come after the other document.
            await AddDocumentAsync("Older lease", category.ToString(), "NOW() - INTERVAL 1 DAY");
            await AddDocumentAsync("Newer lease", category.ToString());

            // An anonymous client is enough to read the archiving home page.
            string page = await _app.CreateClient().GetStringAsync("/Archiving");
            int newer = page.IndexOf("Newer lease"), older = page.IndexOf("Older lease");
            // "newer > 0" fails when the title is missing (IndexOf gives -1). "older > newer"
            // checks that the list is newest first.
            Assert.True(newer > 0 && older > newer);
            // Exactly two rows carry the formatted "category :: sub-category" text, one for each
            // document.
            Assert.Equal(2, Regex.Matches(page, "<td>Leases :: Offices</td>").Count);
        }

        [Fact]
        public async Task LinkDocumentsListsTheFilesOfOneDocumentWithTheirIcons()
        {
            // Files are placed on disk in this document's folder. The folder is removed in
            // finally, even when an assertion fails.
            long document = await AddDocumentAsync("Scanned deed");
            string folder = AppFixture.AddDocumentFiles(document, "deed.PDF", "page%201.jpg", "notes.unknown");
            try
            {
                string page = await _app.CreateClient().GetStringAsync("/Archiving/DocLinks/LinkDocuments?DocumentID=" + document);
                // The upper-case ".PDF" still gets the PDF icon, so the extension is matched
                // without regard to case.
                Assert.Contains("<tr data-id=\"deed.PDF\">\n                <td><i class=\"fa fa-file-pdf-o\"></i></td>", page);
                // The literal "%20" in the file name is escaped to "%2520" in data-id but shown
                // decoded as "page 1.jpg" in the link text.
                Assert.Contains("<tr data-id=\"page%25201.jpg\">\n                <td><i class=\"fa fa-file-image-o\"></i></td>\n                <td><a>page 1.jpg</a>", page);
                // An extension with no known icon falls back to the generic file icon.
                Assert.Contains("<i class=\"fa fa-file-o\"></i></td>\n                <td><a>notes.unknown</a>", page);
                Assert.Contains("files found: <b>3</b>", page);
            }
            finally
            {
                AppFixture.RemoveDocumentFolder(folder);
            }
            // Once the folder is deleted, the page still loads and reports zero files instead of
            // failing.
            Assert.Contains("files found: <b>0</b>", await _app.CreateClient().GetStringAsync("/Archiving/DocLinks/LinkDocuments?DocumentID=" + document));
        }

        [Fact]
        public async Task DocumentFileIsDownloadedRenamedOnlyWithinItsFolderAndDeleted()
        {
            long document = await AddDocumentAsync("Renamed deed");
            string folder = AppFixture.AddDocumentFiles(document, "deed.pdf", "notes.txt");
            try
            {
                HttpClient client = _app.CreateClient();
                // The query string that names one file of this document. The file name is appended
                // to it for each call below.
                string page = "/Archiving/DocLinks/LinkDocuments?DocumentID=" + document, file = $"?DocumentID={document}&FileName=";
                var download = await client.GetAsync("/Archiving/DocLinks/DocumentFile" + file + "deed.pdf");
                // The fixture's files seem to hold their own name as content, so the body and the
                // Content-Disposition file name both read "deed.pdf".
                Assert.Equal("deed.pdf", await download.Content.ReadAsStringAsync());
                Assert.Equal("deed.pdf", download.Content.Headers.ContentDisposition.FileName);
                // Asking for a file that is not in the folder gives 404.
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/Archiving/DocLinks/DocumentFile" + file + "gone.pdf")).StatusCode);

                // A name that is empty, taken, or outside the folder is answered, and the file keeps its name.
                foreach (var (name, message) in new[] { (" ", "Enter the new name"), ("notes.txt", "already has a file named notes.txt"), ("../deed.pdf", "must stay in the document"), ("sub/deed.pdf", "must stay in the document") })
                {
                    // Each refusal is a blank name, a name already taken in the folder, a parent
                    // path, or a sub-folder path. Each returns its message, and the list still
                    // shows the file under its old name.
                    string refused = await AppFixture.PostFormAsync(client, page, "/Archiving/DocLinks/RenameFile" + file + "deed.pdf", new Dictionary<string, string> { ["NewFileName"] = name });
                    Assert.Contains(message, refused);
                    Assert.Contains("<a>deed.pdf</a>", refused);
                }
                // A valid new name gives no alert, and only the new name is listed.
                string list = await AppFixture.PostFormAsync(client, page, "/Archiving/DocLinks/RenameFile" + file + "deed.pdf", new Dictionary<string, string> { ["NewFileName"] = "signed.pdf" });
                Assert.DoesNotContain("alert", list);
                Assert.Contains("<a>signed.pdf</a>", list);
                Assert.DoesNotContain("<a>deed.pdf</a>", list);

                // Deleting one of the two files leaves a count of one.
                list = await AppFixture.DeleteAsync(client, page, "/Archiving/DocLinks/DeleteFile" + file + "notes.txt");
                Assert.Contains("files found: <b>1</b>", list);
                // The folder on disk now holds just the renamed file, which checks the effects of
                // both the rename and the delete.
                Assert.Equal(new[] { "signed.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            }
            finally
            {
                AppFixture.RemoveDocumentFolder(folder);
            }
        }

        /// <summary>
        /// One link kind's calls; the flag picks the async twin. List gives "ID detail" per linked record.
        /// </summary>
        private sealed class Kind
        {
            /// <summary>
            /// Add saves a link model and returns the record ID it got, or null when saving fails.
            /// AddByIds and DeleteByPair take (document, other record). Every kind except Activity
            /// casts the other ID to int.
            /// </summary>
            public Func<long, long, bool, Task<long?>> Add;
            public Func<long, long, bool, Task<bool>> AddByIds, DeleteByPair;
            public Func<long, bool, Task<bool>> DeleteByRecord;
            /// <summary>
            /// List returns strings of the form "other ID, then details". The theory compares them
            /// with "{other} {detail}".
            /// </summary>
            public Func<long, bool, Task<IEnumerable<string>>> List;
            public Func<long, bool, Task<IEnumerable<long>>> ListFor;
        }

        /// <summary>
        /// Runs either the sync add or the async add, depending on the flag. On success it reads
        /// the ID that the save left on the model, and on failure it returns null.
        /// </summary>
        private static async Task<long?> Added<T>(T link, Func<T, bool> add, Func<T, Task<bool>> addAsync, bool async, Func<T, long?> id) =>
            (async ? await addAsync(link) : add(link)) ? id(link) : null;

        /// <summary>
        /// Keyed by the theory's kind name. Note that each DeleteByPair passes the other record's
        /// ID first and the document ID second, the reverse of the lambda's parameters.
        /// </summary>
        private static readonly Dictionary<string, Kind> Kinds = new Dictionary<string, Kind>
        {
            ["Organization"] = new Kind
            {
                Add = (d, o, a) => Added(new LinkToOrganization { DocumentID = d, OrganizationID = (int)o }, Add, AddAsync, a, l => l.ID),
                AddByIds = async (d, o, a) => a ? await AddOrganizationAsync(d, (int)o, null, "tests") : AddOrganization(d, (int)o, null, "tests"),
                DeleteByPair = async (d, o, a) => a ? await DeleteLinkToOrganizationAsync((int)o, d) : DeleteLinkToOrganization((int)o, d),
                DeleteByRecord = async (r, a) => a ? await DeleteLinkToOrganizationAsync(r) : DeleteLinkToOrganization(r),
                List = async (d, a) => (a ? await ListOrganizationsAsync(d) : ListOrganizations(d)).Select(m => $"{m.ID} {m.Name} {m.Segment} {m.HQ_City}"),
                ListFor = async (o, a) => (a ? await ListForOrganizationAsync((int)o) : ListForOrganization((int)o)).Select(d => d.ID.Value),
            },
            ["Person"] = new Kind
            {
                Add = (d, o, a) => Added(new LinkToPerson { DocumentID = d, PersonID = (int)o }, Add, AddAsync, a, l => l.ID),
                AddByIds = async (d, o, a) => a ? await AddPersonAsync(d, (int)o, null, "tests") : AddPerson(d, (int)o, null, "tests"),
                DeleteByPair = async (d, o, a) => a ? await DeleteLinkToPersonAsync((int)o, d) : DeleteLinkToPerson((int)o, d),
                DeleteByRecord = async (r, a) => a ? await DeleteLinkToPersonAsync(r) : DeleteLinkToPerson(r),
                List = async (d, a) => (a ? await ListPersonsAsync(d) : ListPersons(d)).Select(m => $"{m.ID} {m.LastName} {m.Segment} {m.Home_City}"),
                ListFor = async (o, a) => (a ? await ListForPersonAsync((int)o) : ListForPerson((int)o)).Select(d => d.ID.Value),
            },
            ["Invoice"] = new Kind
            {
                Add = (d, o, a) => Added(new LinkToInvoice { DocumentID = d, InvoiceID = (int)o }, Add, AddAsync, a, l => l.ID),
                AddByIds = async (d, o, a) => a ? await AddInvoiceAsync(d, (int)o, null, "tests") : AddInvoice(d, (int)o, null, "tests"),
                DeleteByPair = async (d, o, a) => a ? await DeleteLinkToInvoiceAsync((int)o, d) : DeleteLinkToInvoice((int)o, d),
                DeleteByRecord = async (r, a) => a ? await DeleteLinkToInvoiceAsync(r) : DeleteLinkToInvoice(r),
                List = async (d, a) => (a ? await ListInvoicesAsync(d) : ListInvoices(d)).Select(m => $"{m.ID} {m.CustomerName} {m.TotalValue:0.00}"),
                ListFor = async (o, a) => (a ? await ListForInvoiceAsync((int)o) : ListForInvoice((int)o)).Select(d => d.ID.Value),
            },
            ["Project"] = new Kind
            {
                Add = (d, o, a) => Added(new LinkToProject { DocumentID = d, ProjectID = (int)o }, Add, AddAsync, a, l => l.ID),
                AddByIds = async (d, o, a) => a ? await AddProjectAsync(d, (int)o, null, "tests") : AddProject(d, (int)o, null, "tests"),
                DeleteByPair = async (d, o, a) => a ? await DeleteLinkToProjectAsync((int)o, d) : DeleteLinkToProject((int)o, d),
                DeleteByRecord = async (r, a) => a ? await DeleteLinkToProjectAsync(r) : DeleteLinkToProject(r),
                List = async (d, a) => (a ? await ListProjectsAsync(d) : ListProjects(d)).Select(m => $"{m.ID} {m.Title} {m.CustomerName}"),
                ListFor = async (o, a) => (a ? await ListForProjectAsync((int)o) : ListForProject((int)o)).Select(d => d.ID.Value),
            },
            ["Activity"] = new Kind
            {
                Add = (d, o, a) => Added(new LinkToActivity { DocumentID = d, ActivityID = o }, Add, AddAsync, a, l => l.ID),
                AddByIds = async (d, o, a) => a ? await AddActivityAsync(d, o, null, "tests") : AddActivity(d, o, null, "tests"),
                DeleteByPair = async (d, o, a) => a ? await DeleteLinkToActivityAsync(o, d) : DeleteLinkToActivity(o, d),
                DeleteByRecord = async (r, a) => a ? await DeleteLinkToActivityAsync(r) : DeleteLinkToActivity(r),
                List = async (d, a) => (a ? await ListActivitiesAsync(d) : ListActivities(d)).Select(m => $"{m.ID} {m.Title} {m.CustomerName} {m.Details}"),
                ListFor = async (o, a) => (a ? await ListForActivityAsync(o) : ListForActivity(o)).Select(d => d.ID.Value),
            },
        };

        // Each kind runs with the sync calls, then with the async twins (each Add and delete meets its twin).
        [Theory]
        [InlineData("Organization", "INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Filers'); INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Filed Mills', NOW()); SET @o = LAST_INSERT_ID(); INSERT INTO CRM.Orgs_Sites (Organization_ID, Country, City, Updated_On) VALUES (@o, 'ROU', 'Cluj', NOW()); UPDATE CRM.Organizations SET Site_ID_Headquarter = LAST_INSERT_ID() WHERE Organization_ID = @o; SELECT @o", "Filed Mills Filers Cluj")]
        [InlineData("Person", "INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Filers'); INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Fay', 'Filer', NOW()); SET @p = LAST_INSERT_ID(); INSERT INTO CRM.Pers_Sites (Person_ID, Country, City, Updated_On) VALUES (@p, 'ROU', 'Sibiu', NOW()); UPDATE CRM.Persons SET Site_ID_Home = LAST_INSERT_ID() WHERE Person_ID = @p; SELECT @p", "Filer Filers Sibiu")]
        [InlineData("Invoice", "INSERT INTO Billing.Invoices (Issue_Date, Currency, Customer_Name, VAT_Percentage, Updated_On) VALUES (NOW(), 'RON', 'Filed Customer', 19, NOW()); SET @i = LAST_INSERT_ID(); INSERT INTO Billing.Invoice_Items (Invoice_ID, Item_Name, Quantity, Unit_Price, Updated_On) VALUES (@i, 'Audit', 2, 50, NOW()); SELECT @i", "Filed Customer 119.00")]
        [InlineData("Project", "INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Clients'); INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Project Client', NOW()); INSERT INTO TimeSheet.Projects (Project_Title, Organization_ID, Scheduled_Start, Scheduled_End, Updated_On) VALUES ('Filed project', LAST_INSERT_ID(), NOW(), NOW(), NOW()); SELECT LAST_INSERT_ID()", "Filed project Project Client")]
        [InlineData("Activity", "INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Callers'); INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Ann', 'Doer', NOW()); SET @p = LAST_INSERT_ID(); INSERT INTO TimeSheet.Activity_Types (Activity_Type_Name, Updated_On) VALUES ('Call', NOW()); INSERT INTO TimeSheet.Activities (Person_ID, Activity_Type_ID, Title, Scheduled_Start, Scheduled_End, Updated_On) VALUES (@p, LAST_INSERT_ID(), 'Filed call', NOW(), NOW(), NOW()); SELECT LAST_INSERT_ID()", "Filed call Ann Doer Call")]
        public async Task LinkIsAddedOnceFoundFromBothSidesAndDeleted(string kind, string insert, string detail)
        {
            Kind k = Kinds[kind];
            long doc = await AddDocumentAsync("Linked to " + kind);
            // ScalarAsync returns the value of the script's final SELECT, which is the new
            // record's ID. It is converted because the scalar comes back as an object.
            long other = Convert.ToInt64(await _app.ScalarAsync(insert));
            // The sync pass runs first, then the async pass. Each check crosses to the opposite
            // flag, so a link written by one form is read or deleted by the other.
            foreach (bool a in new[] { false, true })
            {
                long? id = await k.Add(doc, other, a);
                Assert.NotNull(id);
                // The same pair again is an update of the one link (Upsert), by IDs or by model.
                Assert.True(await k.AddByIds(doc, other, !a));
                // Adding the same pair as a model returns the same record ID, so no second link is
                // created.
                Assert.Equal(id, await k.Add(doc, other, !a));
                // The detail follows the seeded rows. For the invoice, 119.00 is 2 × 50 plus 19%
                // VAT.
                Assert.Equal(new[] { $"{other} {detail}" }, await k.List(doc, a));
                Assert.Equal(new[] { doc }, await k.ListFor(other, a));

                // Deleting by record ID succeeds once. The second try finds nothing and returns
                // false.
                Assert.True(await k.DeleteByRecord(id.Value, a));
                Assert.False(await k.DeleteByRecord(id.Value, !a));
                Assert.Empty(await k.List(doc, a));
                // The link is re-added so that deletion by the (document, other) pair can be
                // checked, again once true and then false.
                Assert.True(await k.AddByIds(doc, other, a));
                Assert.True(await k.DeleteByPair(doc, other, a));
                Assert.False(await k.DeleteByPair(doc, other, !a));
                Assert.Empty(await k.ListFor(other, !a));
            }
        }
    }
}
