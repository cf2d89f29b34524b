using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using MySqlConnector;
using Xunit;

namespace DorroRel.Tests
{
    /// <summary>
    /// The real program on MariaDB, with a database made afresh for this run by the Install job's own scripts.
    /// </summary>
    public class AppFixture : WebApplicationFactory<Program>, IAsyncLifetime
    {
        public const string ServerConnection = "Server=localhost;Port=3306;User ID=dorrorel;Password=dorrorel;AllowUserVariables=true";
        public const string TestDatabase = "DorroRel_Tests";
        public const string AdminPassword = "Admin-Pass1!";
        public static readonly string AdminEmail = "admin-" + Guid.NewGuid().ToString("N") + "@dorrorel.example";
        /// <summary>
        /// Where .ci/run's SMTP server prints the messages it receives.
        /// </summary>
        public const string SmtpLog = "/tmp/dorrorel-smtp.log";

        /// <summary>
        /// Setup/AdminAccount's answers during the first run: to two passwords that differ, then to the right input.
        /// </summary>
        public string AdminAccountRefused, AdminAccountCreated;
        private HttpClient _admin;

        protected override void ConfigureWebHost(IWebHostBuilder builder) => UseTestDatabase(builder);

        public static void UseTestDatabase(IWebHostBuilder builder)
        {
            builder.UseSetting("ConnectionStrings:DefaultConnection", ServerConnection + ";Database=" + TestDatabase);
        }

        public async Task InitializeAsync()
        {
            string appData = Path.Combine(App.PhysicalDirSourceRoot ?? ContentRoot(), "App_Data");
            using (var connection = new MySqlConnection(ServerConnection))
            {
                await connection.OpenAsync();
                // The databases the setup scripts create, beside the default one.
                var databases = Directory.GetFiles(appData, "*.sql", SearchOption.AllDirectories)
                    .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"CREATE DATABASE (?:IF NOT EXISTS )?`?(\w+)`?", RegexOptions.IgnoreCase).Select(m => m.Groups[1].Value))
                    .Append(TestDatabase).Distinct();
                // Tables of one database may refer to another's.
                await new MySqlCommand("SET FOREIGN_KEY_CHECKS = 0", connection).ExecuteNonQueryAsync();
                foreach (string database in databases)
                    await new MySqlCommand($"DROP DATABASE IF EXISTS `{database}`", connection).ExecuteNonQueryAsync();
                await new MySqlCommand($"CREATE DATABASE `{TestDatabase}`", connection).ExecuteNonQueryAsync();
            }

            HttpClient client = CreateClient();
            foreach (string folder in Directory.GetDirectories(appData, "Setup_*").OrderBy(d => d))
                foreach (string script in Directory.GetFiles(folder, "*.sql").OrderBy(f => f))
                    Assert.Equal("OK", await RunScriptAsync(client, Path.GetFileName(folder) + "/" + Path.GetFileName(script)));

            // The first run: the built-in administrator, with the reminder e-mail; Setup signs the client in.
            _admin = CreateClient();
            AdminAccountRefused = await PostFormAsync(_admin, "/Admin/Setup/AdminAccount", "/Admin/Setup/AdminAccount", new Dictionary<string, string>
            {
                ["EmailAddress"] = AdminEmail, ["Password"] = AdminPassword, ["PasswordConfirm"] = AdminPassword + "x",
            });
            AdminAccountCreated = await PostFormAsync(_admin, "/Admin/Setup/AdminAccount", "/Admin/Setup/AdminAccount", new Dictionary<string, string>
            {
                ["EmailAddress"] = AdminEmail, ["Password"] = AdminPassword, ["PasswordConfirm"] = AdminPassword, ["SendReminder"] = "true",
            });
        }

        /// <summary>
        /// The ID of the list row whose edit link shows the name.
        /// </summary>
        public static string IdOf(string list, string name)
        {
            return Regex.Match(list, "data-record=\"(\\d+)\"(?:(?!</tr>).)*>" + Regex.Escape(name) + "</a>", RegexOptions.Singleline).Groups[1].Value;
        }

        /// <summary>
        /// A client signed in as the built-in administrator.
        /// </summary>
        public Task<HttpClient> AdminClientAsync() => Task.FromResult(_admin);

        /// <summary>
        /// A new client signed in through Account/Login; it does not follow redirects.
        /// </summary>
        public async Task<HttpClient> SignInAsync(string userName, string password)
        {
            HttpClient client = CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            await PostFormAsync(client, "/Account/Login", "/Account/Login", new Dictionary<string, string> { ["UserName"] = userName, ["Password"] = password });
            return client;
        }

        /// <summary>
        /// Posts the fields with the antiforgery token of the form page; returns the page reached.
        /// </summary>
        public static async Task<string> PostFormAsync(HttpClient client, string formPage, string action, Dictionary<string, string> fields)
        {
            fields["__RequestVerificationToken"] = await GetTokenAsync(client, formPage);
            var response = await client.PostAsync(action, new FormUrlEncodedContent(fields));
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The messages the SMTP server received that name the address, waiting a few seconds for them;
        /// quoted-printable soft line breaks and equal signs are decoded.
        /// </summary>
        public static async Task<string> MailToAsync(string address)
        {
            for (int i = 0; i < 50; i++)
            {
                string log = File.Exists(SmtpLog) ? File.ReadAllText(SmtpLog) : "";
                string messages = string.Concat(log.Split("END MESSAGE").Where(m => m.Contains(address)));
                if (messages != "") return messages.Replace("=\n", "").Replace("=3D", "=");
                await Task.Delay(100);
            }
            return "";
        }

        private static string ContentRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "DorroRel", "DorroRel.csproj"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "DorroRel");
        }

        public static async Task<string> RunScriptAsync(HttpClient client, string scriptFileName)
        {
            string token = await GetTokenAsync(client, "/Admin/Setup/Install");
            var response = await client.PostAsync("/Admin/Setup/Install_RunScript", new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["ScriptFileName"] = scriptFileName,
                ["__RequestVerificationToken"] = token,
            }));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// The antiforgery token of the page; the client keeps its cookie.
        /// </summary>
        public static async Task<string> GetTokenAsync(HttpClient client, string page)
        {
            string html = await client.GetStringAsync(page);
            return Regex.Match(html, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        }

        public async Task<object> ScalarAsync(string sql)
        {
            using (var connection = new MySqlConnection(ServerConnection + ";Database=" + TestDatabase))
            {
                await connection.OpenAsync();
                return await new MySqlCommand(sql, connection).ExecuteScalarAsync();
            }
        }

        /// <summary>
        /// Runs the SQL and gives the key of the last row it inserted.
        /// </summary>
        public async Task<long> InsertAsync(string sql) => Convert.ToInt64(await ScalarAsync(sql + "; SELECT LAST_INSERT_ID();"));

        /// <summary>
        /// Sends DELETE with the page's antiforgery token, as the list pages' script does; the answer is the list.
        /// </summary>
        public static async Task<string> DeleteAsync(HttpClient client, string page, string action)
        {
            var request = new HttpRequestMessage(HttpMethod.Delete, action);
            request.Headers.Add("RequestVerificationToken", await GetTokenAsync(client, page));
            var response = await client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// A user in the role, added by the administrator through Admin/Users; gives the user name and e-mail.
        /// </summary>
        public async Task<(string, string)> AddUserAsync(string password, string role)
        {
            string name = "user" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string email = name + "@dorrorel.example";
            await PostFormAsync(_admin, "/Admin/Users/Add", "/Admin/Users/Add", new Dictionary<string, string>
            {
                ["UserAccount.UserName"] = name, ["UserAccount.Email"] = email, ["Password"] = password, ["PasswordConfirm"] = password, ["Roles"] = role,
            });
            return (name, email);
        }

        /// <summary>
        /// Writes the files, each holding its own name, into the document's folder; gives the folder.
        /// </summary>
        public static string AddDocumentFiles(long document, params string[] files)
        {
            string folder = Path.Combine(App.PhysicalDirSourceRoot, App.Settings["Archiving.Documents-Folder"], document.ToString());
            Directory.CreateDirectory(folder);
            foreach (string file in files)
                File.WriteAllText(Path.Combine(folder, file), file);
            return folder;
        }

        /// <summary>
        /// Removes a document's folder, and the documents folder once it is empty.
        /// </summary>
        public static void RemoveDocumentFolder(string folder)
        {
            Directory.Delete(folder, true);
            if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(folder)).Any()) Directory.Delete(Path.GetDirectoryName(folder));
        }

        Task IAsyncLifetime.DisposeAsync() => Task.CompletedTask;
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}
