/*
 * Exercises the cities list reached from a customer's address and the mapping of distributors'
 * customers, checking screens and the device tables _Cities, _Addresses and _DistributorCustomers.
 * AddCity fills the add-city form, always in South County, and adding the same name a second time
 * proves duplicates are refused. Mapping reads the customer a distributor customer is mapped to,
 * and Subtitle pulls the quoted subtitle from the activity line of the screen dump.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 26: the cities (chosen for an address, a city added), and the distributors' customers
    /// mapped to the agent's customers.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class OrganizationTests
    {
        private readonly AppFixture _app;

        public OrganizationTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void AddACityAndGiveItToACustomersAddress()
        {
            CustomerScreens.OpenMondayRoute(_app);
            CustomerScreens.OpenDetails(_app, "Corner Market Brenton");
            _app.Do("click Address");
            Screens.Settle(_app);
            _app.Do("click \"City *\"");
            Screens.Settle(_app);
            Assert.Equal("CitiesActivity", _app.Activity);
            Assert.Contains("Oakridge", _app.Screen);

            AddCity("Riverton");
            Assert.Equal("CitiesActivity", _app.Activity);
            Assert.Contains("Riverton", _app.Screen);

            // The same city in the same county again is refused.
            AddCity("Riverton");
            // Same name in the same county: the form stays open, a dialog if any is closed, back
            // returns to the list, and only one Riverton row exists.
            Assert.Equal("AddCityActivity", _app.Activity);
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button1");
            _app.Do("back");
            Screens.Settle(_app);
            Assert.Single(_app.DeviceQuery("SELECT 1 FROM [_Cities] WHERE [Name] = 'Riverton'"));

            // Clicking the city in the list picks it for the address, which then shows the city
            // with its county.
            _app.Do("click Riverton");
            Screens.Settle(_app);
            Assert.Equal("AddressActivity", _app.Activity);
            Assert.Contains("Riverton, South County", _app.Screen);
            // OK closes the address and Save stores the customer.
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);

            var city = _app.DeviceQuery("SELECT [ID], [CountyID] FROM [_Cities] WHERE [Name] = 'Riverton'")[0];
            // A city made on the device has a negative ID; county 2 is the one picked, and
            // customer 101's address refers to the new ID.
            Assert.True(Convert.ToInt64(city[0]) < 0);
            Assert.Equal(2L, Convert.ToInt64(city[1]));
            Assert.Equal(Convert.ToInt64(city[0]), Convert.ToInt64(_app.DeviceQuery("SELECT [CityID] FROM [_Addresses] WHERE [CustomerID] = 101")[0][0]));
        }

        [Fact]
        public void MapADistributorsCustomerToACustomerAndUnmapIt()
        {
            // The list opens on unmapped distributor customers: Bay Minimarket shows, Lowmere Cafe
            // does not.
            _app.Do("click \"Distributor customers\"");
            Screens.Settle(_app);
            Assert.Equal("DistributorCustomersActivity", _app.Activity);
            Assert.Contains("Bay Minimarket", _app.Screen);
            Assert.DoesNotContain("Lowmere Cafe", _app.Screen);

            _app.Do("click \"Bay Minimarket\"");
            _app.Do("menu " + AppFixture.Text("DistributorCustomers_ChooseCustomers"));
            Screens.Settle(_app);
            Assert.Equal("ChooseCustomersActivity", _app.Activity);
            _app.Do("click \"Sunrise Bakery\"");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("DistributorCustomersActivity", _app.Activity);
            Assert.DoesNotContain("Bay Minimarket", _app.Screen);
            // Choosing Sunrise Bakery maps distributor customer 3 to customer 105 and drops it
            // from the unmapped list.
            Assert.Equal(105L, Convert.ToInt64(Mapping(3)));

            // The mapped ones: a mapping that came with the sync can't be changed on the device.
            _app.Do("menu Filter");
            // The filter's checkbox switches the list to include the mapped ones.
            _app.Do("check detail_item_editor on");
            Screens.Settle(_app);
            _app.Do("back");
            Assert.Contains("Bay Minimarket", _app.Screen);
            // Lowmere Cafe's mapping came with the sync, so the click shows a refusal and the
            // subtitle count stays at 0.
            _app.Do("click \"Lowmere Cafe\"");
            Screens.Settle(_app);
            Assert.Contains(AppFixture.Text("DistributorCustomers_CannotModifySyncCustomer"), _app.Screen);
            Assert.Contains("0 ", Subtitle());

            _app.Do("click \"Bay Minimarket\"");
            // Unmapping asks for confirmation; afterwards distributor customer 3 has no customer
            // again, while 4 keeps its synced 103.
            _app.Do("menu " + AppFixture.Text("DistributorCustomers_UnmapCustomer"));
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.DoesNotContain("Bay Minimarket", _app.Screen);
            Assert.Equal(DBNull.Value, Mapping(3));
            Assert.Equal(103L, Convert.ToInt64(Mapping(4)));
        }

        private void AddCity(string name)
        {
            _app.Do("menu Add");
            Screens.Settle(_app);
            Assert.Equal("AddCityActivity", _app.Activity);
            // The county is picked by the number shown before 'South County' in the dump: a line
            // holding '2:South County' picks 2.
            _app.Do("pick detail_item_editor#0 " + Regex.Match(_app.Screen, @"(\d+):South County").Groups[1].Value);
            _app.Do($"type \"{AppFixture.Text("CommonTexts_City")}\" {name}");
            _app.Do("click \"" + AppFixture.Text("CommonTexts_Add") + "\"");
            Screens.Settle(_app);
        }

        /// <summary>
        /// Returns the first row's CustomerID for the given distributor customer ID, DBNull.Value
        /// when it is unmapped; indexing throws when the ID has no row.
        /// </summary>
        private object Mapping(int distributorCustomerID)
        {
            return _app.DeviceQuery($"SELECT [CustomerID] FROM [_DistributorCustomers] WHERE [ID] = {distributorCustomerID}")[0][0];
        }

        private string Subtitle()
        {
            // Multiline lets ^ match at any line start, so the line beginning 'activity: ' is
            // found; the group takes the quoted text after ' / ', and no match gives an empty
            // string.
            var title = Regex.Match(_app.Screen, "^activity: .* / \"([^\"]*)\"", RegexOptions.Multiline);
            return title.Groups[1].Value;
        }
    }
}
