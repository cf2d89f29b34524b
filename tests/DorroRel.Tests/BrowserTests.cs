/*
 * Drives the running web app in headless Chromium through PuppeteerSharp and checks the page
 * scripts from the user's side. BrowserFixture starts the app on a real Kestrel port over the
 * shared test database and launches one browser for every test in the class. Each test inserts its
 * own rows through AppFixture, opens pages in separate browser contexts (signing in through the
 * login form when needed), clicks, and reads the DOM back with evaluated scripts. Uncaught script
 * errors from every page are gathered in _errors and asserted empty at the end of each test, and
 * DisposeAsync closes the contexts that test opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using PuppeteerSharp;
using Xunit;

namespace DorroRel.Tests
{
    /// <summary>
    /// The program on Kestrel, on the App fixture's database, and Debian's Chromium (installed by .ci/run).
    /// </summary>
    public class BrowserFixture : WebApplicationFactory<Program>, IAsyncLifetime
    {
        /// <summary>
        /// Stays null until InitializeAsync has launched Chromium, so tests must not run before the
        /// fixture is initialized.
        /// </summary>
        public IBrowser Browser { get; private set; }

        public BrowserFixture()
        {
            // Port 0 lets the operating system choose a free port; Url later builds page addresses
            // on ClientOptions.BaseAddress.
            UseKestrel(0);
        }

        /// <summary>
        /// Uses the same database as AppFixture, so rows that tests insert through _app are what
        /// the browser is served.
        /// </summary>
        protected override void ConfigureWebHost(IWebHostBuilder builder) => AppFixture.UseTestDatabase(builder);

        public async Task InitializeAsync()
        {
            // The server has to be listening before the browser is launched and any page navigates
            // to it.
            StartServer();
            Browser = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                ExecutablePath = "/usr/bin/chromium",
                Headless = true,
                Args = new[] { "--no-sandbox", "--disable-gpu", "--disable-quic", "--no-first-run", "--disable-background-networking", "--disable-component-update", "--disable-sync" },
            });
        }

        /// <summary>
        /// Implemented explicitly because the factory already has its own public DisposeAsync; the
        /// browser is closed first, then the factory's DisposeAsync stops the server.
        /// </summary>
        async Task IAsyncLifetime.DisposeAsync()
        {
            await Browser.CloseAsync();
            await DisposeAsync();
        }
    }

    /// <summary>
    /// The page scripts, clicked in the browser; each test also finds no script error on its pages.
    /// </summary>
    [Collection("App")]
    public class BrowserTests : IClassFixture<BrowserFixture>, IAsyncLifetime
    {
        private readonly AppFixture _app;
        private readonly BrowserFixture _browser;
        /// <summary>
        /// Every context a test opens, kept so DisposeAsync can close them; xUnit builds a new
        /// class instance per test, so this list and _errors start empty for each test.
        /// </summary>
        private readonly List<IBrowserContext> _sessions = new List<IBrowserContext>();
        /// <summary>
        /// Messages of uncaught script errors from all pages of the current test, appended by the
        /// PageError handler in PageAsync.
        /// </summary>
        private readonly List<string> _errors = new List<string>();

        public BrowserTests(AppFixture app, BrowserFixture browser)
        {
            _app = app;
            _browser = browser;
        }

        private string Url(string path) => new Uri(_browser.ClientOptions.BaseAddress, path).ToString();

        /// <summary>
        /// A page in a session of its own, signed in through the login page when a user is given.
        /// </summary>
        private async Task<IPage> PageAsync(string userName = null, string password = null)
        {
            // A new context has its own cookies, so a sign-in in one page never carries over to
            // another page of the same test.
            IBrowserContext session = await _browser.Browser.CreateBrowserContextAsync();
            _sessions.Add(session);
            IPage page = await session.NewPageAsync();
            // Subscribed before any navigation so that errors thrown while the first page loads
            // are also recorded.
            page.PageError += (sender, e) => _errors.Add(e.Message);
            if (userName != null)
            {
                await page.GoToAsync(Url("/Account/Login"));
                await page.TypeAsync("input[name=UserName]", userName);
                await page.TypeAsync("input[name=Password]", password);
                // SubmitAsync waits for the post-login navigation, so the returned page has
                // finished signing in.
                await SubmitAsync(page);
            }
            return page;
        }

        /// <summary>
        /// The navigation wait is started together with the click so a fast navigation is not
        /// missed; only submit buttons inside the main element are matched.
        /// </summary>
        private static Task SubmitAsync(IPage page) => Task.WhenAll(page.WaitForNavigationAsync(), page.ClickAsync("main button[type=submit]"));

        /// <summary>
        /// Returns the textContent of every match in document order, or an empty array when nothing
        /// matches.
        /// </summary>
        private static Task<string[]> TextsAsync(IPage page, string selector) =>
            page.EvaluateFunctionAsync<string[]>("s => [...document.querySelectorAll(s)].map(e => e.textContent)", selector);

        /// <summary>
        /// Adds the projects (title, start, end), then opens the search page signed in, with the title criterion typed.
        /// </summary>
        private async Task<IPage> SearchPageAsync(string title, params (string Title, string Start, string End)[] projects)
        {
            // Each (title, start, end) tuple becomes one project row with Updated_On set to now.
            foreach (var project in projects)
                await _app.ScalarAsync($"INSERT INTO TimeSheet.Projects (Project_Title, Scheduled_Start, Scheduled_End, Updated_On) VALUES ('{project.Title}', '{project.Start}', '{project.End}', NOW())");
            IPage page = await PageAsync("Administrator", AppFixture.AdminPassword);
            await page.GoToAsync(Url("/TimeSheet/Projects/Search"));
            // Only types the criterion; the caller decides whether to submit or to use the other
            // toolbar buttons.
            await page.TypeAsync("#Title", title);
            return page;
        }

        [Fact]
        public async Task SearchResultIsExportedAndItsDirectLinkReopensItInAnotherSession()
        {
            // Only "Weir gate" contains "weir", and it is found despite the capital W, so the
            // non-exact search matches regardless of case.
            IPage page = await SearchPageAsync("weir", ("Weir gate", "2033-01-01", "2033-02-01"), ("Lock gate", "2033-01-01", "2033-02-01"));
            await SubmitAsync(page);
            Assert.Equal(new[] { "Weir gate" }, await TextsAsync(page, "tbody td:first-child a"));

            // The response wait is registered before the click so the export request cannot slip
            // past it.
            var export = page.WaitForResponseAsync(r => r.Url.Contains("/Export"));
            await page.ClickAsync("button[title^=Export]");
            // The export request carries the typed criteria as query parameters.
            Assert.Equal(Url("/TimeSheet/Projects/Export?Title=weir&Exact=false"), (await export).Url);
            Assert.True((await export).Ok);

            // The direct-link button shows a prompt whose default value is the link; the handler
            // captures that value and dismisses the prompt.
            var link = new TaskCompletionSource<string>();
            page.Dialog += async (sender, e) => { link.TrySetResult(e.Dialog.DefaultValue); await e.Dialog.Dismiss(); };
            await page.ClickAsync("#btnDirectLink");
            // WaitAsync bounds the wait to ten seconds, so a prompt that never appears fails the
            // test instead of hanging it.
            Assert.Equal(Url("/TimeSheet/Projects/Search?Title=weir&Exact=false"), await link.Task.WaitAsync(TimeSpan.FromSeconds(10)));

            // A second, separately signed-in context proves that the link alone reproduces the
            // search result.
            IPage other = await PageAsync("Administrator", AppFixture.AdminPassword);
            await other.GoToAsync(await link.Task);
            Assert.Equal(new[] { "Weir gate" }, await TextsAsync(other, "tbody td:first-child a"));
            Assert.Empty(_errors);
        }

        [Fact]
        public async Task CalendarButtonFillsTheDateThatTheSearchUses()
        {
            // One project lies in 1990 and one in 2090, so any first-of-month picked between those
            // years leaves only the later one after the date.
            IPage page = await SearchPageAsync("sluice", ("Sluice early", "1990-01-01", "1990-02-01"), ("Sluice late", "2090-01-01", "2090-02-01"));
            // Targets the calendar add-on placed directly after the #After input.
            await page.ClickAsync("#After + .Calendar .input-group-text");
            await page.WaitForSelectorAsync(".datepicker-days", new WaitForSelectorOptions { Visible = true });
            // The first day of the month the picker opens at.
            await page.ClickAsync(".datepicker-days td.day:not(.old):not(.new)");
            // Reads the value through jQuery, which the page loads, to get what the picker wrote
            // into the input.
            string after = await page.EvaluateExpressionAsync<string>("$('#After').val()");
            // The picker must fill the yyyy-MM-dd form, with day 01 because the first day of the
            // month was clicked.
            Assert.Matches(@"^\d{4}-\d{2}-01$", after);

            await SubmitAsync(page);
            Assert.Equal(new[] { "Sluice late" }, await TextsAsync(page, "tbody td:first-child a"));
            Assert.Empty(_errors);
        }

        [Fact]
        public async Task ValidatedInvoiceShowsItsItemsWhenClicked()
        {
            (string user, _) = await _app.AddUserAsync("Browse-Pass1!", "Finance User");
            // A currency code used nowhere else keeps the validated list filtered to this one
            // invoice; both items belong to the invoice just inserted.
            await _app.ScalarAsync(@"INSERT INTO Billing.Invoices (Issue_Date, Accounting_ID, VAT_Percentage, Currency, Invoice_Status_ID, Customer_Name, Updated_On) VALUES ('2026-11-05', 'BR-1', 19, 'BRW', 1, 'Rope Works', NOW());
                INSERT INTO Billing.Invoice_Items (Invoice_ID, Item_Name, Quantity, Unit_Price, Updated_On) VALUES (LAST_INSERT_ID(), 'Rope', 2, 10, NOW()), (LAST_INSERT_ID(), 'Knots', 1, 5, NOW());");
            // Signs in as the user that AddUserAsync created, with the password given to it.
            IPage page = await PageAsync(user, "Browse-Pass1!");
            await page.GoToAsync(Url("/Billing/Invoices/Validated?Currency=BRW"));
            // The item table has no rows until an invoice is clicked.
            Assert.Empty(await TextsAsync(page, "#InvoiceItems tr"));

            await page.ClickAsync("#ValidatedInvoices tr[data-record] td:first-child a");
            // The items load into the same page without navigation, so the test waits for their
            // rows instead.
            await page.WaitForSelectorAsync("#InvoiceItems tbody tr");
            Assert.Equal(new[] { "Rope", "Knots" }, await TextsAsync(page, "#InvoiceItems tbody td:nth-child(2) a"));
            Assert.Empty(_errors);
        }

        [Fact]
        public async Task DocumentFileIsOpenedRenamedAndDeletedFromItsList()
        {
            // The document row gets a folder holding two files; the first file name contains a
            // literal "%20".
            long document = await _app.InsertAsync("INSERT INTO Archiving.Documents (Title, Document_Date, Added_On, Updated_On) VALUES ('Browsed deed', NOW(), NOW(), NOW())");
            // The folder is removed in the finally block even when an assertion fails, and _errors
            // is checked only after that cleanup.
            string folder = AppFixture.AddDocumentFiles(document, "deed%201.pdf", "notes.txt");
            try
            {
                // Opened without signing in.
                IPage page = await PageAsync();
                await page.GoToAsync(Url("/Archiving/DocLinks/LinkDocuments?DocumentID=" + document));
                var file = page.WaitForResponseAsync(r => r.Url.Contains("/DocumentFile"));
                // The row's data-id is the URL-encoded name, e.g. "deed%201.pdf" becomes
                // "deed%25201.pdf", so the percent sign is escaped and never decoded into a space.
                await page.ClickAsync("tr[data-id='deed%25201.pdf'] td:nth-child(2) a");
                Assert.EndsWith("FileName=deed%25201.pdf", (await file).Url);
                Assert.True((await file).Ok);

                // The prompt offers the file's own name; an empty answer is refused with a message.
                var answers = new Queue<string>(new[] { "", "signed deed.pdf", "" });
                // Collects each prompt's default value; the answers are used in order, with the
                // first rename refused, the second accepted, and the third entry answering
                // whatever dialog the Delete click raises.
                var offered = new List<string>();
                page.Dialog += async (sender, e) => { offered.Add(e.Dialog.DefaultValue); await e.Dialog.Accept(answers.Dequeue()); };
                await page.ClickAsync("tr[data-id='deed%25201.pdf'] a[title=Rename]");
                await page.WaitForSelectorAsync(".alert-danger");
                // The rename prompt offers the stored name unchanged, with "%20" left as it is.
                Assert.Equal("deed%201.pdf", offered[0]);
                await page.ClickAsync("tr[data-id='deed%25201.pdf'] a[title=Rename]");
                // The error alert disappearing shows that the second rename, with a non-empty
                // name, was accepted.
                await page.WaitForFunctionAsync("() => !document.querySelector('.alert-danger')");
                await page.ClickAsync("tr[data-id='notes.txt'] a[title=Delete]");
                // Waiting for a single body row shows that the delete has removed the other file
                // from the list.
                await page.WaitForFunctionAsync("() => document.querySelectorAll('tbody tr').length === 1");
                Assert.Equal(new[] { "signed deed.pdf" }, await TextsAsync(page, "tbody td:nth-child(2) a"));
                // The folder on disk must hold only the renamed file, so both rename and delete
                // reach the file system.
                Assert.Equal(new[] { "signed deed.pdf" }, Array.ConvertAll(Directory.GetFiles(folder), Path.GetFileName));
            }
            finally
            {
                AppFixture.RemoveDocumentFolder(folder);
            }
            Assert.Empty(_errors);
        }

        [Fact]
        public async Task PencilOpensAnOrganisationsTextAndSavingUpdatesIt()
        {
            // InsertAsync returns the ID from the last statement, the organisation's, which the
            // cast turns into an int.
            int org = (int)await _app.InsertAsync("INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Texts'); INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Texts Ltd', NOW())");
            // An extra hugetext field name sorted first ("Aa") means the edit form must select the
            // record's own field ("Zz") rather than defaulting to the first option.
            await _app.InsertAsync("INSERT INTO CRM.Orgs_Field_Names (Field_Category, Field_Name, Field_Type_ID) VALUES ('Aa', 'Founding', 5)");
            long field = await _app.InsertAsync("INSERT INTO CRM.Orgs_Field_Names (Field_Category, Field_Name, Field_Type_ID) VALUES ('Zz', 'Zoning', 5)");
            long record = await _app.InsertAsync($"INSERT INTO CRM.Orgs_Hugetext_Fields (Organization_ID, Field_ID, Field_Value, Updated_On) VALUES ({org}, {field}, '<p>Old zoning</p>', NOW())");
            IPage page = await PageAsync("Administrator", AppFixture.AdminPassword);
            await page.GoToAsync(Url("/CRM/OrgHugetexts?OrganizationID=" + org));

            // The pencil navigates to the edit page, so the click is paired with a navigation
            // wait.
            await Task.WhenAll(page.WaitForNavigationAsync(), page.ClickAsync($"tr[data-record='{record}'] .fa-pencil"));
            Assert.Equal("<p>Old zoning</p>", await page.EvaluateExpressionAsync<string>("$('#EditValue').val()"));
            // The field select holds the record's field ID, not the earlier "Founding" one.
            Assert.Equal(field.ToString(), await page.EvaluateExpressionAsync<string>("$('#EditFieldID').val()"));
            // Sets the value of #EditValue directly through jQuery rather than typing into it.
            await page.EvaluateExpressionAsync("$('#EditValue').val('<p>New zoning</p>')");
            await SubmitAsync(page);

            // Exactly one record remains and it keeps its ID, so saving updated the text instead
            // of adding a row.
            Assert.Equal(new[] { record.ToString() }, await page.EvaluateExpressionAsync<string[]>("$('tr[data-record]').map((i, tr) => $(tr).attr('data-record')).get()"));
            // The saved value is rendered as HTML, so its paragraph text is found inside the list.
            Assert.Equal(new[] { "New zoning" }, await TextsAsync(page, "#HugetextsList tbody p"));
            Assert.Empty(_errors);
        }

        [Fact]
        public async Task AddNewDialogShowsEachListAtItsFirstItem()
        {
            int person = (int)await _app.InsertAsync("INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Dialogs'); INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Dina', 'Dialog', NOW())");
            IPage page = await PageAsync("Administrator", AppFixture.AdminPassword);
            await page.GoToAsync(Url("/CRM/PersContacts?PersonID=" + person));
            // The Add new button opens the modal through its data-target attribute.
            await page.ClickAsync("[data-target='#ModalEditContact']");
            await page.WaitForSelectorAsync("#ModalEditContact", new WaitForSelectorOptions { Visible = true });
            // Both selects in the dialog must open at index 0, their first option.
            Assert.Equal(new[] { 0, 0 }, await page.EvaluateExpressionAsync<int[]>("$('#ModalEditContact select').map((i, s) => s.selectedIndex).get()"));
            Assert.Empty(_errors);
        }

        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>
        /// Closes only this test's contexts and their pages; the shared browser stays open for the
        /// class's other tests.
        /// </summary>
        public async Task DisposeAsync()
        {
            foreach (IBrowserContext session in _sessions) await session.CloseAsync();
        }
    }
}
