/*
 * Tests the setup page, which lists the SQL scripts under the application data folder and runs a
 * chosen one. Both tests use the AppFixture shared by the "App" collection, so they work on the
 * database the fixture has already set up. The first test checks who may run a script, using the
 * AspNetUserTokens table to see whether a script reached the database. The second checks that a
 * relative path cannot leave the folder.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace DorroRel.Tests
{
    [Collection("App")]
    public class SetupTests
    {
        private readonly AppFixture _app;

        public SetupTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task InstallRunsAScriptThroughTheProgram()
        {
            HttpClient client = _app.CreateClient();
            string page = await client.GetStringAsync("/Admin/Setup/Install");
            Assert.Contains("Setup_1_Admin/1_Accounts.sql", page);

            // The fixture ran every script once, before the administrator account existed. Now an anonymous
            // visitor is refused; an administrator's run reaches the database and reports its error.
            const string tokensTables = "SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = DATABASE() AND table_name = 'AspNetUserTokens'";
            // With the table gone, its count tells whether the script ran: 0 after the refused run
            // and 1 after the administrator's run.
            await _app.ScalarAsync("DROP TABLE AspNetUserTokens");
            Assert.Equal("Only an application administrator can run the setup scripts once the administrator account exists.",
                await AppFixture.RunScriptAsync(client, "Setup_1_Admin/1_Accounts.sql"));
            Assert.Equal(0L, await _app.ScalarAsync(tokensTables));
            string result = await AppFixture.RunScriptAsync(await _app.AdminClientAsync(), "Setup_1_Admin/1_Accounts.sql");
            // The run still recreates the tokens table but reports an error, because the fixture's
            // earlier run left the script's index in place.
            Assert.Contains("Duplicate key name", result);
            Assert.Equal(1L, await _app.ScalarAsync(tokensTables));
        }

        [Fact]
        public async Task InstallRefusesAPathOutsideAppData()
        {
            HttpClient client = _app.CreateClient();
            // "../" climbs out of the application data folder, so the page refuses the path before
            // reading any file.
            Assert.Equal("The script file is not located in the application data folder.",
                await AppFixture.RunScriptAsync(client, "../appsettings.json"));
        }
    }
}
