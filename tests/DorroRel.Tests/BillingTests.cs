/*
 * Integration tests for the billing area. Web pages are driven through a client signed in as a
 * Finance User, and the CustomerSettings and CustomerBillingDetails repositories are called
 * directly. Organizations and persons are seeded with raw SQL, each with a new segment. The
 * invoice-total test uses a currency of its own, so sums are not mixed with other tests' invoices.
 * Every sync repository call has an async twin that is checked against the same data.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DorroRel.Areas.Billing.Models;
using DorroRel.Repository.Billing;
using Xunit;

namespace DorroRel.Tests
{
    [Collection("App")]
    public class BillingTests
    {
        private readonly AppFixture _app;
        /// <summary>
        /// Static, so all tests of this class share one Finance User and its signed-in client. Only
        /// the first call to FinanceAsync creates them.
        /// </summary>
        private static Task<HttpClient> _finance;

        public BillingTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// A client signed in as a "Finance User" the administrator adds through Admin/Users.
        /// </summary>
        private Task<HttpClient> FinanceAsync() => _finance ??= AddFinanceUserAsync();

        /// <summary>
        /// Has the administrator add a user with the Finance User role, then signs in as that user
        /// with the same password.
        /// </summary>
        private async Task<HttpClient> AddFinanceUserAsync()
        {
            (string name, _) = await _app.AddUserAsync("Billing-Pass1!", "Finance User");
            return await _app.SignInAsync(name, "Billing-Pass1!");
        }

        /// <summary>
        /// Each call also inserts a fresh segment and links the organization to it through
        /// LAST_INSERT_ID(). The value from InsertAsync is cast to int as the organization's ID.
        /// </summary>
        private async Task<int> NewOrganizationAsync(string name) => (int)await _app.InsertAsync(
            $"INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Billing'); INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (LAST_INSERT_ID(), '{name}', NOW())");

        private async Task<int> NewPersonAsync(string last) => (int)await _app.InsertAsync(
            $"INSERT INTO CRM.Pers_Segments (Segment_Name) VALUES ('Billing'); INSERT INTO CRM.Persons (Segment_ID, First_Name, Last_Name, Updated_On) VALUES (LAST_INSERT_ID(), 'Billy', '{last}', NOW())");

        /// <summary>
        /// Both handover controllers follow the same CRUD pattern and differ only in the name of
        /// their detail field.
        /// </summary>
        [Theory]
        [InlineData("HandoverDelegates", "ID1")]
        [InlineData("HandoverTransports", "Detail1")]
        public async Task RecordsAreAddedEditedPickedAndDeletedAndAnEmptyNameIsRefused(string controller, string detail)
        {
            HttpClient client = await FinanceAsync();
            string page = "/Billing/" + controller, edit = page + "/_Edit";
            Assert.Contains($"action=\"{edit}\"", await client.GetStringAsync(page));
            // The edit form must contain the controller's own detail field, which the posts below
            // fill in.
            Assert.Contains($"name=\"{detail}\"", await client.GetStringAsync(edit));

            string list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = "", ["Name"] = "Ana Pop", [detail] = "AB 123" });
            // IdOf takes the record ID of the row that shows this name. An empty result means the
            // record was not listed.
            string id = AppFixture.IdOf(list, "Ana Pop");
            Assert.NotEqual("", id);
            list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = id, ["Name"] = "Ana Popa", [detail] = "CD 456" });
            // (?s) lets the match run across lines. The tempered group stops at "</tr>", so the
            // new name and detail must appear in the row of this record.
            Assert.Matches($"(?s)data-record=\"{id}\"(?:(?!</tr>).)*>Ana Popa</a>\\s*</td>\\s*<td>CD 456</td>", list);
            Assert.DoesNotContain("Ana Pop<", list);
            // The pick list for invoices shows the edited name in this record's data-pick
            // attribute.
            Assert.Matches($"data-record=\"{id}\" data-pick=\"[^\"]*Ana Popa", await client.GetStringAsync(page + "/_PickOnInvoice"));

            // A post with an empty name fails the required-field check and returns a danger alert
            // listing the field.
            list = await AppFixture.PostFormAsync(client, page, edit, new Dictionary<string, string> { ["ID"] = "", ["Name"] = "" });
            Assert.Contains("alert-danger", list);
            Assert.Contains("Validation (Name): The Name field is required.", list);

            list = await AppFixture.DeleteAsync(client, page, $"{page}/_Delete?RecordID={id}");
            Assert.DoesNotContain($"data-record=\"{id}\"", list);
            // After the delete, the returned list is the same HTML that _List serves on its own.
            Assert.Equal(list, await client.GetStringAsync(page + "/_List"));
        }

        [Fact]
        public async Task ValidatedInvoicesAndAnInvoicesItemsShowTheirTotals()
        {
            // Both the organization and the person get invoices below, so their IDs can be checked
            // in the customer links.
            int org = await NewOrganizationAsync("Totals Mills"), person = await NewPersonAsync("Totals");
            // In a currency of its own, so other tests' invoices stay out of the sums.
            int invoice = Convert.ToInt32(await _app.ScalarAsync($@"
                INSERT INTO Billing.Invoices (Issue_Date, VAT_Percentage, Currency, Invoice_Status_ID, Person_ID, Customer_Name, Updated_On) VALUES ('2026-11-02', 10, 'BTX', 1, {person}, 'Billy Totals', NOW());
                INSERT INTO Billing.Invoice_Items (Invoice_ID, Item_Name, Quantity, Unit_Price, Updated_On) VALUES (LAST_INSERT_ID(), 'Service', 2, 50, NOW());
                INSERT INTO Billing.Invoices (Issue_Date, VAT_Percentage, Currency, Invoice_Status_ID, Customer_Name, Updated_On) VALUES ('2026-11-03', 10, 'BTX', 0, 'Draft Works', NOW());
                INSERT INTO Billing.Invoices (Issue_Date, Accounting_ID, VAT_Percentage, Currency, Invoice_Status_ID, Organization_ID, Customer_Name, Total_Payed, Updated_On) VALUES ('2026-11-01', 'BT-001', 20, 'BTX', 1, {org}, 'Totals Mills', 100, NOW());
                SET @invoice = LAST_INSERT_ID();
                INSERT INTO Billing.Invoice_Items (Invoice_ID, Item_Name, Unit_Measure, Quantity, Unit_Price, Updated_On) VALUES (@invoice, 'Flour', 'kg', 1000, 1.2345, NOW()), (@invoice, 'Sugar', 'kg', 3, 19.99, NOW());
                SELECT @invoice;"));
            HttpClient client = await FinanceAsync();

            // 1294.47 net plus 20% VAT, less 100 paid; 110.00 due on the person's invoice; the draft is left out.
            string validated = await client.GetStringAsync("/Billing/Invoices/Validated?Currency=BTX");
            Assert.Matches($"BT-001 / 2026-11-01</a></td>\\s*<td>\\s*<a data-value=\"OrgsID={org}\">Totals Mills</a>\\s*</td>\\s*<td><b>1,453.36</b> BTX", validated);
            // Without an accounting ID, the invoice number shows as "[ID NOT SET]". The person's
            // name links through PersID, not OrgsID.
            Assert.Matches($"\\[ID NOT SET\\] / 2026-11-02</a></td>\\s*<td>\\s*<a data-value=\"PersID={person}\">Billy Totals</a>\\s*</td>\\s*<td><b>110.00</b>", validated);
            // Only the two validated invoices are counted. The draft is not listed.
            Assert.Contains("records found: <b>2</b>", validated);
            Assert.Contains("Total due: <b>1,563.36</b> BTX", validated);

            // Units by Sales.Decimal-Format-Units (#,##0.00##), totals by Sales.Decimal-Format-Totals (#,##0.00).
            string items = await client.GetStringAsync("/Billing/InvoiceItems/_OnInvoiceList?InvoiceID=" + invoice);
            Assert.Contains("data-invoice-status=\"Validated\"", items);
            // VAT is rounded per line: 20% of 59.97 is 11.994, shown as 11.99, and the sub-total
            // adds these rounded values.
            Assert.Matches("<td>1</td>\\s*<td><a>Flour</a></td>\\s*<td>kg</td>\\s*<td>1,000</td>\\s*<td>1.2345</td>\\s*<td>1,234.50</td>\\s*<td>246.90</td>", items);
            Assert.Matches("<td>2</td>\\s*<td><a>Sugar</a></td>\\s*<td>kg</td>\\s*<td>3</td>\\s*<td>19.99</td>\\s*<td>59.97</td>\\s*<td>11.99</td>", items);
            Assert.Matches("data-value-formatted=\"1,553.36\">\\s*<td colspan=\"5\">SUB-TOTALS</td>\\s*<td>1,294.47</td>\\s*<td>258.89</td>", items);
            // An invoice ID with no invoice gives 404, not an empty list.
            Assert.Equal(System.Net.HttpStatusCode.NotFound, (await client.GetAsync("/Billing/InvoiceItems/_OnInvoiceList?InvoiceID=0")).StatusCode);
        }

        [Fact]
        public async Task OtherUsersAreRefused()
        {
            // The administrator lacks the Finance User role, so each billing page redirects to the
            // access-denied path. A missing Location makes the comparison fail.
            HttpClient admin = await _app.SignInAsync("Administrator", AppFixture.AdminPassword);
            foreach (string page in new[] { "/Billing/HandoverDelegates/_List", "/Billing/Invoices/Validated", "/Billing/InvoiceItems/_OnInvoiceList?InvoiceID=1" })
                Assert.Equal("/Account/AccessDenied", (await admin.GetAsync(page)).Headers.Location?.AbsolutePath);
        }

        [Fact]
        public async Task CustomerSettingsAreSavedReadAndFoundPerCustomer()
        {
            int org = await NewOrganizationAsync("Settings Works"), person = await NewPersonAsync("Settings");
            var settings = new CustomerSettingsModel { OrganizationID = org, TaxID = "RO1", Currency = "RON", MaximumDiscountPercentage = 15, PaymentAllowanceInDays = 30, UpdatedBy = "tests" };
            // A successful save writes the new record ID back onto the model.
            Assert.True(CustomerSettings.Save(settings));
            Assert.NotNull(settings.ID);
            // Without an ID the organisation's record is updated, not doubled.
            var again = new CustomerSettingsModel { OrganizationID = org, TaxID = "RO2", Currency = "EUR" };
            // The save matches the organization's existing record and writes its ID onto this
            // model. That model also sets RO2 and EUR.
            Assert.True(await CustomerSettings.SaveAsync(again));
            Assert.Equal(settings.ID, again.ID);
            settings.TaxID = "RO3";
            settings.PaymentAllowanceInDays = 45;
            // The first model is saved again with its own values, so RO2 and EUR are overwritten
            // by RO3 and RON.
            Assert.True(await CustomerSettings.SaveAsync(settings));
            // An ID that matches no record makes Save return false.
            Assert.False(CustomerSettings.Save(new CustomerSettingsModel { ID = -1, OrganizationID = org }));

            CustomerSettingsModel read = CustomerSettings.Retrieve(settings.ID.Value);
            // The values come from the last save. UpdatedBy keeps "tests" from that model, and the
            // discount and allowance are read back as bytes.
            Assert.Equal(("RO3", "RON", (byte)15, (byte)45, "tests", org), (read.TaxID, read.Currency, read.MaximumDiscountPercentage, read.PaymentAllowanceInDays, read.UpdatedBy, read.OrganizationID.Value));
            Assert.Equal("RO3", (await CustomerSettings.RetrieveAsync(settings.ID.Value)).TaxID);
            Assert.Equal(settings.ID, CustomerSettings.GetForOrganization(org).ID);
            Assert.Equal(settings.ID, (await CustomerSettings.GetForOrganizationAsync(org)).ID);

            // A person's settings are saved with only a registration number and are found by the
            // person's ID.
            var forPerson = new CustomerSettingsModel { PersonID = person, RegistrationNumber = "CNP9" };
            Assert.True(await CustomerSettings.SaveAsync(forPerson));
            Assert.Equal("CNP9", CustomerSettings.GetForPerson(person).RegistrationNumber);
            Assert.Equal(forPerson.ID, (await CustomerSettings.GetForPersonAsync(person)).ID);
            // An unknown ID gives null from Retrieve and from both per-customer lookups.
            Assert.Null(CustomerSettings.Retrieve(-1));
            Assert.Null(await CustomerSettings.GetForOrganizationAsync(-1));
            Assert.Null(CustomerSettings.GetForPerson(-1));
        }

        [Fact]
        public async Task BillingDetailsAreOneRecordOrNullAndLookupsMatchWithinTheLimit()
        {
            // Three organizations share the "Lookup Alpha" prefix, so the limit and flag checks
            // below have several matches to narrow.
            int alpha = await NewOrganizationAsync("Lookup Alpha");
            await NewOrganizationAsync("Lookup Alpha Two");
            await NewOrganizationAsync("Lookup Alphabet");
            int person = await NewPersonAsync("Lookupson");
            // Gives the first organization a billing site and an invoice with an accounting ID,
            // which the details and invoice lookups read.
            await _app.ScalarAsync($@"INSERT INTO CRM.Orgs_Sites (Organization_ID, Country, City, Street_Address_1, Updated_On) VALUES ({alpha}, 'ROU', 'Cluj', 'Main 1', NOW());
                UPDATE CRM.Organizations o SET o.Site_ID_Billing = LAST_INSERT_ID() WHERE o.Organization_ID = {alpha};
                INSERT INTO Billing.Invoices (Issue_Date, Accounting_ID, Currency, Organization_ID, Customer_Name, Updated_On) VALUES (NOW(), 'LK-0001', 'EUR', {alpha}, 'Lookup Alpha', NOW());");
            Assert.True(await CustomerSettings.SaveAsync(new CustomerSettingsModel { OrganizationID = alpha, RegistrationNumber = "J1", TaxID = "LK998877", Currency = "EUR", PreferredAccountID = 7 }));
            Assert.True(await CustomerSettings.SaveAsync(new CustomerSettingsModel { PersonID = person, TaxID = "LK998866", Currency = "EUR" }));

            // The preferred account is the one for the settings' currency; the currency asked for is passed through.
            CustomerBillingDetailsModel org = CustomerBillingDetails.RetrieveForOrganization(alpha, "EUR");
            // Name, city and street come from the billing site. Registration, tax ID and account 7
            // come from the settings. Source names the table the row was built from.
            Assert.Equal(("Lookup Alpha", "Cluj", "Main 1", "J1", "LK998877", 7, "EUR", "CRM.Organizations"), (org.CustomerName, org.City, org.StreetAddress1, org.RegistrationNumber, org.TaxID, org.BankAccountID.Value, org.Currency, org.Source));
            org = await CustomerBillingDetails.RetrieveForOrganizationAsync(alpha, "USD");
            // Asking in USD keeps USD as the currency but finds no preferred account, because the
            // settings are in EUR.
            Assert.Equal(("USD", (int?)null), (org.Currency, org.BankAccountID));
            CustomerBillingDetailsModel pers = await CustomerBillingDetails.RetrieveForPersonAsync(person);
            // With no currency asked, Currency is null even though the person's settings are in
            // EUR. The name is first and last name.
            Assert.Equal(("Billy Lookupson", "LK998866", person, (string)null, "CRM.Persons"), (pers.CustomerName, pers.TaxID, pers.PersonID.Value, pers.Currency, pers.Source));
            Assert.Equal(person, CustomerBillingDetails.RetrieveForPerson(person, "EUR").PersonID);
            Assert.Null(CustomerBillingDetails.RetrieveForOrganization(-1));
            Assert.Null(await CustomerBillingDetails.RetrieveForOrganizationAsync(-1));
            Assert.Null(await CustomerBillingDetails.RetrieveForPersonAsync(-1));

            // The prefix matches all three organizations. maxRows caps the next call at two.
            Assert.Equal(3, CustomerBillingDetails.LookupOrganizations("Lookup Alpha").Count);
            Assert.Equal(2, (await CustomerBillingDetails.LookupOrganizationsAsync("Lookup Alpha", maxRows: 2)).Count);
            // With the second argument true, only the first organization comes back, and the same
            // flag leaves the person out below.
            Assert.Equal(alpha, Assert.Single(CustomerBillingDetails.LookupOrganizations("Lookup Alpha", true)).OrganizationID);
            // A blank search term returns no rows.
            Assert.Empty(CustomerBillingDetails.LookupOrganizations(" "));
            Assert.Equal("EUR", Assert.Single(await CustomerBillingDetails.LookupPersonsAsync("Lookupson", currency: "EUR")).Currency);
            Assert.Empty(CustomerBillingDetails.LookupPersons("Lookupson", true));
            // The tax-ID prefix matches both settings records, one for the organization and one
            // for the person. maxRows 1 keeps one of them.
            Assert.Equal(2, CustomerBillingDetails.LookupSettings("LK9988").Count);
            Assert.Single(CustomerBillingDetails.LookupSettings("LK9988", maxRows: 1));
            Assert.Equal("Billing.Customer_Settings", Assert.Single(await CustomerBillingDetails.LookupSettingsAsync("LK998866", true)).Source);
            // Invoices are matched by accounting-ID prefix. The currency filter keeps the EUR
            // invoice and drops it when USD is asked.
            Assert.Equal(alpha, Assert.Single(CustomerBillingDetails.LookupInvoices("LK-00")).OrganizationID);
            Assert.Single(await CustomerBillingDetails.LookupInvoicesAsync("LK-0001", true, "EUR"));
            Assert.Empty(await CustomerBillingDetails.LookupInvoicesAsync("LK-00", false, "USD"));
        }
    }
}
