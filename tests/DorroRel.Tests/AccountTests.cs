/*
 * Runs end-to-end checks of sign-in, password reset, users, roles and settings against the test
 * application held by AppFixture, which all tests in the "App" collection share. Each test drives
 * pages with HTTP clients, posts forms through AppFixture.PostFormAsync and reads sent mail with
 * MailToAsync, then inspects the returned HTML as text. Because the application and its data are
 * shared, tests that need users create their own, and the settings test restores the file it
 * changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace DorroRel.Tests
{
    [Collection("App")]
    public class AccountTests
    {
        private readonly AppFixture _app;

        public AccountTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task FirstRunCreatesTheAdministratorAndSendsTheReminder()
        {
            // Both first-run pages come from the fixture; the refused one is checked in its
            // HTML-encoded form.
            Assert.Contains("The two passwords don&#39;t match.", _app.AdminAccountRefused);
            Assert.Contains("<h1>Application settings</h1>", _app.AdminAccountCreated);

            // Links in the mail are absolute and use the test server's host, localhost.
            string mail = await AppFixture.MailToAsync(AppFixture.AdminEmail);
            Assert.Contains("Your administrator account", mail);
            Assert.Contains("href=\"http://localhost/Account/Login\"", mail);
            Assert.Contains("href=\"http://localhost/Account/ForgotPassword\"", mail);
            Assert.DoesNotContain("{#", mail);

            HttpClient admin = await _app.AdminClientAsync();
            Assert.Contains("<h1>Administration</h1>", await admin.GetStringAsync("/Admin"));
            // Once an administrator exists, Setup/Index goes on to Install.
            Assert.Contains("<h1>Install the database</h1>", await admin.GetStringAsync("/Admin/Setup"));
        }

        [Fact]
        public async Task SettingsAreSavedAndReloaded()
        {
            // The file is read before any change and written back in finally, and LoadSettings
            // then reloads it. A failing assertion therefore still leaves the original settings
            // for the other tests.
            string file = Path.Combine(App.PhysicalDirSourceRoot, "App_Data", "Settings.json");
            string saved = File.ReadAllText(file);
            try
            {
                HttpClient admin = await _app.AdminClientAsync();
                Assert.Contains("Sales.Decimal-Format-Totals", await admin.GetStringAsync("/Admin/Setup/Settings"));
                string page = await AppFixture.PostFormAsync(admin, "/Admin/Setup/Settings", "/Admin/Setup/Settings",
                    new Dictionary<string, string> { ["Sales.Decimal-Format-Totals"] = "0.000" });
                Assert.Contains("<h1>Administration</h1>", page);
                // Only one field is posted. The unchanged CRM.Default-CountryID shows that
                // settings left out of the form keep their values, and the file check shows the
                // change reached the disk.
                Assert.Equal("0.000", App.Settings["Sales.Decimal-Format-Totals"]);
                Assert.Equal("ROU", App.Settings["CRM.Default-CountryID"]);
                Assert.Contains("\"0.000\"", File.ReadAllText(file));
            }
            finally
            {
                File.WriteAllText(file, saved);
                App.LoadSettings();
            }
        }

        [Fact]
        public async Task SignInRefusesAWrongPassword()
        {
            HttpClient client = _app.CreateClient();
            string page = await AppFixture.PostFormAsync(client, "/Account/Login", "/Account/Login",
                new Dictionary<string, string> { ["UserName"] = "Administrator", ["Password"] = "wrong" });
            // A wrong password brings back the login page with the error; the real password then
            // signs in.
            Assert.Contains("The user name or the password is wrong.", page);

            HttpClient admin = await _app.SignInAsync("Administrator", AppFixture.AdminPassword);
            Assert.Contains("Master-Admin", await admin.GetStringAsync("/Account"));
        }

        [Fact]
        public async Task AnonymousVisitorsAreSentToLogin()
        {
            // AllowAutoRedirect is off, so the test sees the 302 itself instead of the login page
            // it points to.
            var response = await _app.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false }).GetAsync("/Billing/HandoverDelegates");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.StartsWith("http://localhost/Account/Login", response.Headers.Location.ToString());
        }

        [Fact]
        public async Task FinanceUsersPassTheBillingRoleCheck()
        {
            HttpClient admin = await _app.AdminClientAsync();
            // Eight hex digits of a new Guid, e.g. "finance3f9a0c1b", make the user name and the
            // address unique on every run.
            string name = "finance" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string email = name + "@dorrorel.example";
            string page = await AppFixture.PostFormAsync(admin, "/Admin/Users/Add", "/Admin/Users/Add", new Dictionary<string, string>
            {
                ["UserAccount.UserName"] = name, ["UserAccount.Email"] = email, ["UserAccount.FirstName"] = "Fin",
                ["Password"] = "Finance-Pass1!", ["PasswordConfirm"] = "Finance-Pass1!", ["Roles"] = "Finance User", ["SendNotification"] = "true",
            });
            Assert.Contains(name, page);
            Assert.Contains("Your account", await AppFixture.MailToAsync(email));
            Assert.Contains(name, await admin.GetStringAsync("/Admin/Users/Role?RoleName=Finance%20User"));

            // The administrator holds no Finance User role: Billing sends it to AccessDenied.
            HttpClient refused = await _app.SignInAsync("Administrator", AppFixture.AdminPassword);
            // The null-conditional on Location makes a response without a redirect fail the
            // assertion instead of throwing.
            Assert.Equal("/Account/AccessDenied", (await refused.GetAsync("/Billing/HandoverTransports")).Headers.Location?.AbsolutePath);
            HttpClient passed = await _app.SignInAsync(name, "Finance-Pass1!");
            // Any status other than a redirect counts as passing the role check.
            Assert.NotEqual(HttpStatusCode.Redirect, (await passed.GetAsync("/Billing/HandoverTransports")).StatusCode);
        }

        [Fact]
        public async Task ForgottenPasswordIsResetThroughTheMailedLink()
        {
            (string name, string email) = await _app.AddUserAsync("Reset-Pass1!", "Application Administrator");
            HttpClient client = _app.CreateClient();
            string unknown = await AppFixture.PostFormAsync(client, "/Account/ForgotPassword", "/Account/ForgotPassword", new Dictionary<string, string> { ["Email"] = "nobody@dorrorel.example" });
            string known = await AppFixture.PostFormAsync(client, "/Account/ForgotPassword", "/Account/ForgotPassword", new Dictionary<string, string> { ["Email"] = email });
            Assert.Contains("If an account has this e-mail address", unknown);
            // Unknown and known addresses get the same alert, so the page doesn't reveal whether
            // an account exists.
            Assert.Equal(Answer(unknown), Answer(known));

            string mail = await AppFixture.MailToAsync(email);
            // Group 1 keeps the path and query of the reset link, e.g.
            // /Account/ResetPassword?userId=...&code=..., without the host.
            string link = Regex.Match(mail, "href=\"http://localhost(/Account/ResetPassword[^\"]+)\"").Groups[1].Value;
            // The userId and code from the link are posted back as form fields along with the new
            // password.
            var query = System.Web.HttpUtility.ParseQueryString(new Uri("http://localhost" + link).Query);
            string page = await AppFixture.PostFormAsync(client, link, "/Account/ResetPassword", new Dictionary<string, string>
            {
                ["userId"] = query["userId"], ["code"] = query["code"], ["Password"] = "Changed-Pass2!", ["PasswordConfirm"] = "Changed-Pass2!",
            });
            Assert.Contains("Your password has been reset.", page);
            Assert.Equal(HttpStatusCode.OK, (await (await _app.SignInAsync(name, "Changed-Pass2!")).GetAsync("/Account")).StatusCode);
            // The old password must no longer work: that client's /Account request is redirected,
            // as for a visitor who isn't signed in.
            Assert.Equal(HttpStatusCode.Redirect, (await (await _app.SignInAsync(name, "Reset-Pass1!")).GetAsync("/Account")).StatusCode);
        }

        [Fact]
        public async Task AdministratorEditsRolesAndSetsPasswords()
        {
            (string name, string email) = await _app.AddUserAsync("First-Pass1!", "Application Administrator");
            HttpClient admin = await _app.AdminClientAsync();
            // The lazy (?:.|\n)*? spans lines from the user's name to the first Edit link after it
            // and captures that user's ID; a plain . would stop at a line break.
            string id = Regex.Match(await admin.GetStringAsync("/Admin/Users"), name + "</td>(?:.|\n)*?/Admin/Users/Edit/([^\"]+)\"").Groups[1].Value;

            // Posting only Finance User replaces the roles, so the user must join that role and
            // leave Application Administrator.
            await AppFixture.PostFormAsync(admin, "/Admin/Users/Edit/" + id, "/Admin/Users/Edit/" + id, new Dictionary<string, string>
            {
                ["UserAccount.Email"] = email, ["UserAccount.LastName"] = "Renamed", ["Roles"] = "Finance User",
            });
            string finance = await admin.GetStringAsync("/Admin/Users/Role?RoleName=Finance%20User");
            string administrators = await admin.GetStringAsync("/Admin/Users/Role?RoleName=Application%20Administrator");
            Assert.Contains(name, finance);
            Assert.DoesNotContain(name, administrators);

            // A mismatched confirmation is refused first; the matching post after it sets the
            // password used by the sign-in below.
            string refused = await AppFixture.PostFormAsync(admin, "/Admin/Users/Account/" + id, "/Admin/Users/Account/" + id, new Dictionary<string, string> { ["Password"] = "Second-Pass2!", ["PasswordConfirm"] = "Other" });
            Assert.Contains("The two passwords don&#39;t match.", refused);
            await AppFixture.PostFormAsync(admin, "/Admin/Users/Account/" + id, "/Admin/Users/Account/" + id, new Dictionary<string, string> { ["Password"] = "Second-Pass2!", ["PasswordConfirm"] = "Second-Pass2!" });
            string account = await (await _app.SignInAsync(name, "Second-Pass2!")).GetStringAsync("/Account");
            // The account page shows the last name set by the earlier edit.
            Assert.Contains("Renamed", account);
        }

        /// <summary>
        /// Takes the first alert div up to its first closing tag, or an empty string when there is
        /// none. The earlier Contains check ensures that the compared alerts aren't both empty.
        /// </summary>
        private static string Answer(string page) => Regex.Match(page, "<div class=\"alert(?:.|\n)*?</div>").Value;

    }
}
