/*
 * Checks the CRM enum JSON endpoints against the seeded geography and checks how the organisation
 * lookup combines its name, city and match-mode criteria, using organisations inserted by the
 * test.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace DorroRel.Tests
{
    [Collection("App")]
    public class CrmLookupTests
    {
        private readonly AppFixture _app;

        public CrmLookupTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task EnumsAnswerFromTheSeededGeography()
        {
            HttpClient client = await _app.AdminClientAsync();
            // The Enums page loads its country list from the JSON endpoint named in data-url.
            Assert.Contains("data-url=\"/CRM/Enums/CountriesAll\"", await client.GetStringAsync("/CRM/Enums"));
            Assert.Contains("{\"id\":\"ROU\",\"name\":\"Romania\"}", await client.GetStringAsync("/CRM/Enums/CountriesAll"));

            // Without a country the answer is the default country's (CRM.Default-CountryID, ROU).
            string byDefault = await client.GetStringAsync("/CRM/Enums/StatesProvinces");
            Assert.Contains("\"countryID\":\"ROU\",\"name\":\"Cluj\"", byDefault);
            // Naming the default country explicitly gives exactly the same answer.
            Assert.Equal(byDefault, await client.GetStringAsync("/CRM/Enums/StatesProvinces?CountryID=ROU"));
            // A country with no provinces seeded answers with an empty JSON array.
            Assert.Equal("[]", await client.GetStringAsync("/CRM/Enums/StatesProvinces?CountryID=FRA"));
        }

        [Fact]
        public async Task OrganizationLookupCombinesTheCriteria()
        {
            HttpClient client = await _app.AdminClientAsync();
            // Two organisations in one new segment; only the second gets a site in Sibiu.
            await _app.ScalarAsync(@"INSERT INTO CRM.Orgs_Segments (Segment_Name) VALUES ('Lookup');
                SET @segment = LAST_INSERT_ID();
                INSERT INTO CRM.Organizations (Segment_ID, Org_Name, Updated_On) VALUES (@segment, 'Alder Mills', NOW()), (@segment, 'Birch Works', NOW());
                INSERT INTO CRM.Orgs_Sites (Organization_ID, Country, City, Updated_On) SELECT Organization_ID, 'ROU', 'Sibiu', NOW() FROM CRM.Organizations WHERE Org_Name = 'Birch Works';");
            string lookup = "/CRM/Organizations/Lookup?";

            // With And, neither organisation meets both criteria: one matches the name and has no
            // Sibiu site, the other has the site but a different name; with Or, each meets one
            // criterion.
            string all = await client.GetStringAsync(lookup + "NamePattern=Alder&City=Sibiu&SearchOperator=And");
            Assert.DoesNotContain("Alder Mills", all);
            Assert.DoesNotContain("Birch Works", all);
            string any = await client.GetStringAsync(lookup + "NamePattern=Alder&City=Sibiu&SearchOperator=Or");
            Assert.Contains("Alder Mills", any);
            Assert.Contains("Birch Works", any);

            // Without exact match the pattern is searched anywhere in the name; with it, * is the wildcard.
            Assert.Contains("Alder Mills", await client.GetStringAsync(lookup + "NamePattern=mills"));
            Assert.DoesNotContain("Alder Mills", await client.GetStringAsync(lookup + "NamePattern=Alder&NameExactMatch=true"));
            Assert.Contains("Alder Mills", await client.GetStringAsync(lookup + "NamePattern=Alder*&NameExactMatch=true"));
        }
    }
}
