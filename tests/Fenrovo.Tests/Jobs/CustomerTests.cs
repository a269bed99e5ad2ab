using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 5: customers — the day's list with its search and filters, a customer's details and
    /// the screens they link to (address, contacts, owner, visit days), a new customer, choosing
    /// customers for the day, the unvisited customers and a visit started and ended from the list.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class CustomerTests
    {
        private readonly AppFixture _app;

        public CustomerTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void FindACustomerOfTheRouteAndReadItsDetails()
        {
            CustomerScreens.OpenMondayRoute(_app);
            string screen = _app.Screen;
            Assert.Contains("Corner Market Brenton", screen);
            Assert.Contains("Greenleaf Grocery", screen);

            // The search box in the toolbar narrows the day's list by name.
            _app.Do("menu Search");
            _app.Do("type search_src_text green");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("Greenleaf Grocery", screen);
            Assert.DoesNotContain("Corner Market Brenton", screen);
            _app.Do("type search_src_text \"\"");
            Screens.Settle(_app);

            // A customer attribute of the filters keeps the customers of one segment.
            _app.Do("menu Filter");
            _app.Do("pick detail_item_editor#0 " + ChoiceIndex(_app.Screen, "Segment", "Gold"));
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("Corner Market Brenton", screen);
            Assert.DoesNotContain("Greenleaf Grocery", screen);
            // Reset puts the filters back and the dialog shows them so.
            _app.Do("click \"" + AppFixture.Text("Filtering_ResetFilters") + "\"");
            Screens.Settle(_app);
            Assert.Contains("Segment | ALL", _app.Screen);
            Assert.Contains("Greenleaf Grocery", _app.Screen);
            _app.Do("back");

            CustomerScreens.OpenDetails(_app, "Greenleaf Grocery");
            screen = _app.Screen;
            Assert.Contains("Greenleaf Grocery", screen);
            Assert.Contains("Tom Reyes", screen);
            // The payment page's combo boxes list the linked table's rows and show the value.
            _app.Do("pick tabLayout 2");
            Screens.Settle(_app);
            Assert.Contains("Bank | Harbour Savings", _app.Screen);
            Assert.Contains("1:Harbour Savings", _app.Screen);
        }

        [Fact]
        public void ANewCustomerNeedsTheDaysItsFrequencyGivesAndIsSavedWithItsAddress()
        {
            CustomerScreens.OpenMondayRoute(_app);
            _app.Do("menu " + AppFixture.Text("Customers_NewCustomer"));
            Screens.Settle(_app);
            Assert.Equal("CustomerDetailActivity", _app.Activity);
            _app.Do("type Name Blue Door Deli");
            _app.Do("click Address");
            Screens.Settle(_app);
            _app.Do("type Street Quay Lane 7");
            _app.Do("click \"City *\"");
            Screens.Settle(_app);
            _app.Do("click Brenton");
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);

            // Weekly gives one visit day: two days are refused and nothing is saved.
            _app.Do("pick tabLayout 3");
            Screens.Settle(_app);
            _app.Do("click \"Visit days\"");
            Screens.Settle(_app);
            _app.Do("check detail_item_editor#0 on");
            _app.Do("check detail_item_editor#2 on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            Assert.Equal("CustomerDetailActivity", _app.Activity);
            Assert.Empty(_app.DeviceQuery("SELECT [ID] FROM [_Customers] WHERE [Name] = 'Blue Door Deli'"));

            _app.Do("click \"Visit days\"");
            Screens.Settle(_app);
            _app.Do("check detail_item_editor#0 off");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);

            // A new customer is its own owner, in the central depot, with no bank yet.
            var customer = _app.DeviceQuery("SELECT [ID], [OwnerID], [DepotID], [BankID], [AddressInfo] FROM [_Customers] WHERE [Name] = 'Blue Door Deli'").Single();
            long id = Convert.ToInt64(customer[0]);
            Assert.True(id < 0);
            Assert.Equal(id, Convert.ToInt64(customer[1]));
            Assert.Equal(1L, Convert.ToInt64(customer[2]));
            Assert.Equal(DBNull.Value, customer[3]);
            Assert.StartsWith("Quay Lane 7, Brenton", (string)customer[4]);
            Assert.Equal(4L, Convert.ToInt64(_app.DeviceQuery($"SELECT [DaysMask] FROM [_CustomerEmployeeLinks] WHERE [CustomerID] = {id}").Single()[0]));
            Assert.Single(_app.DeviceQuery($"SELECT 1 FROM [_Addresses] WHERE [CustomerID] = {id} AND [StreetInfo] = 'Quay Lane 7'"));
        }

        [Fact]
        public void NewContactsGetIDsOfTheirOwn()
        {
            CustomerScreens.OpenMondayRoute(_app);
            CustomerScreens.OpenDetails(_app, "Greenleaf Grocery");
            _app.Do("click Contacts");
            Screens.Settle(_app);
            Assert.Equal("ContactsActivity", _app.Activity);
            Assert.Contains("Tom Reyes", _app.Screen);
            _app.Do("menu NewContact");
            _app.Do("type Name Mia Lane");
            _app.Do("menu NewContact");
            _app.Do("type Name Joe Park");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Contains("Mia Lane", _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);

            // Each new contact is a row of its own under a new local ID; the contacts already
            // there (1 to 6, of this and other customers) stay as they were.
            var added = _app.DeviceQuery("SELECT [ID] FROM [_Contacts] WHERE [Name] IN ('Mia Lane', 'Joe Park')").Select(r => Convert.ToInt64(r[0])).ToList();
            Assert.Equal(2, added.Count);
            Assert.All(added, contactId => Assert.True(contactId < 0));
            Assert.NotEqual(added[0], added[1]);
            Assert.Equal("Lia Moor", _app.DeviceQuery("SELECT [Name] FROM [_Contacts] WHERE [ID] = 1").Single()[0]);
        }

        [Fact]
        public void AnotherOwnerAndOtherVisitDaysAreKeptWhenTheCustomerIsSaved()
        {
            CustomerScreens.OpenMondayRoute(_app);
            CustomerScreens.OpenDetails(_app, "Greenleaf Grocery");

            // The owner's form picks its owner in the owners list.
            _app.Do("click Owner");
            Screens.Settle(_app);
            Assert.Equal("OwnerDetailActivity", _app.Activity);
            _app.Do("click Owner");
            Screens.Settle(_app);
            Assert.Equal("OwnersListActivity", _app.Activity);
            _app.Do("click \"Corner Market Brenton\"");
            _app.Do("menu home");
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Contains("Owner | Corner Market Brenton", _app.Screen);

            // Twice a week: Tuesday and Thursday instead of Monday and Thursday.
            _app.Do("pick tabLayout 3");
            Screens.Settle(_app);
            _app.Do("click \"Visit days\"");
            Screens.Settle(_app);
            _app.Do("check detail_item_editor#0 off");
            _app.Do("check detail_item_editor#1 on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Contains("Visit days | Tuesday, Thursday", _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);

            Assert.Equal(101L, Convert.ToInt64(_app.DeviceQuery("SELECT [OwnerID] FROM [_Customers] WHERE [ID] = 102").Single()[0]));
            Assert.Equal(10L, Convert.ToInt64(_app.DeviceQuery("SELECT [DaysMask] FROM [_CustomerEmployeeLinks] WHERE [CustomerID] = 102 AND [EmployeeID] = 1").Single()[0]));
        }

        [Fact]
        public void ADeliveryAddressLeftWithBackIsNotAddedAndADeletedOneGoes()
        {
            CustomerScreens.OpenMondayRoute(_app);
            CustomerScreens.OpenDetails(_app, "Greenleaf Grocery");
            _app.Do("click \"Delivery addresses\"");
            Screens.Settle(_app);
            Assert.Equal("DeliveryAddressesActivity", _app.Activity);
            Assert.Contains("rows 0-0 of 1", _app.Screen);

            // A new address typed and then left with the back key is dropped.
            _app.Do("menu " + AppFixture.Text("CommonTexts_Add"));
            _app.Do("pick tabLayout 1");
            _app.Do("type Street Dock Lane 9");
            _app.Do("back");
            Screens.Settle(_app);
            Assert.Equal("DeliveryAddressesActivity", _app.Activity);
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            Assert.DoesNotContain("Dock Lane 9", _app.Screen);

            // Confirmed, it is saved with the customer; its Delete action then removes it.
            _app.Do("menu " + AppFixture.Text("CommonTexts_Add"));
            _app.Do("pick tabLayout 1");
            _app.Do("type Street Dock Lane 9");
            _app.Do("click \"City *\"");
            Screens.Settle(_app);
            _app.Do("click Brenton");
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Contains("Dock Lane 9", _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            Assert.Single(_app.DeviceQuery("SELECT 1 FROM [_DeliveryAddresses] WHERE [CustomerID] = 102 AND [ID] < 0"));

            CustomerScreens.OpenDetails(_app, "Greenleaf Grocery");
            _app.Do("click \"Delivery addresses\"");
            Screens.Settle(_app);
            _app.Do("click \"Dock Lane 9, Brenton, North County\"");
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonActions_Delete"));
            _app.Do("click Button1");
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            Assert.Empty(_app.DeviceQuery("SELECT 1 FROM [_DeliveryAddresses] WHERE [CustomerID] = 102 AND [ID] < 0"));
        }

        [Fact]
        public void ChosenCustomersJoinTheDayAndTheNeverVisitedOnesAreUnvisited()
        {
            CustomerScreens.OpenMondayRoute(_app);
            Assert.DoesNotContain("Sunrise Bakery", _app.Screen);
            _app.Do("menu " + AppFixture.Text("Customers_ChooseCustomers"));
            Screens.Settle(_app);
            Assert.Equal("ChooseCustomersActivity", _app.Activity);
            _app.Do("click \"Sunrise Bakery\"");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);
            Assert.Contains("Sunrise Bakery", _app.Screen);
            Assert.Single(_app.DeviceQuery("SELECT 1 FROM [_PlanningItems] WHERE [CustomerID] = 105 AND [DayID] = 1 AND [_Dirty] = 1"));

            _app.Do("menu " + AppFixture.Text("Customers_UnvisitedCustomers"));
            Screens.Settle(_app);
            Assert.Equal("UnvisitedCustomersActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("Sunrise Bakery", screen);
            // Greenleaf was visited three days ago.
            Assert.DoesNotContain("Greenleaf Grocery", screen);
        }

        [Fact]
        public void AVisitStartedFromTheListEndsWithBack()
        {
            CustomerScreens.OpenMondayRoute(_app);
            int before = _app.DeviceQuery("SELECT 1 FROM [_Visits] WHERE [CustomerID] = 102 AND date([Date]) = date('now', 'localtime')").Count;
            // The row's first action starts the visit (or enters the one made today).
            _app.Do("pick recyclerView " + (CustomerScreens.Expand(_app, "Greenleaf Grocery") + 1));
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);

            _app.Do("back");
            Screens.Settle(_app);
            Assert.Contains(AppFixture.Text("Customers_ConfirmExitVisit"), _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);
            var visits = _app.DeviceQuery("SELECT [ID] FROM [_Visits] WHERE [CustomerID] = 102 AND date([Date]) = date('now', 'localtime')");
            Assert.True(visits.Count >= Math.Max(before, 1));
            Assert.NotEmpty(_app.DeviceQuery("SELECT 1 FROM [_VisitTimes] t JOIN [_Visits] v ON v.[ID] = t.[VisitID] WHERE v.[CustomerID] = 102 AND t.[EndTime] IS NOT NULL AND date(v.[Date]) = date('now', 'localtime')"));
            // The row now offers to enter the day's visit again.
            int row = CustomerScreens.Expand(_app, "Greenleaf Grocery");
            Assert.Contains($"row {row + 1}: " + AppFixture.Text("CustomersView_EnterVisit"), _app.Screen);
        }

        [Fact]
        public void TheRoutesMapAndACustomersGpsInfoOpenWithoutAGpsDevice()
        {
            // Both are offered (menu action, row action) only with the GPS feature licensed: the
            // screens are opened as those actions open them, through the list's presenter.
            CustomerScreens.OpenMondayRoute(_app);
            var activity = (Android.Support.V4.App.FragmentActivity)Android.Hosting.ActivityManager.Top;
            var presenter = ((Fenrovo.Taltedex.Customers.CustomersFragment)activity.SupportFragmentManager.FindFragmentByTag("CustomersFragment")).Presenter;
            var rows = (System.Collections.Generic.IEnumerable<Fenrovo.Taltedex.Presenters.Customers.CustomerRowItem>)presenter.GetType()
                .GetProperty("Items", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(presenter);

            var gps = presenter.ShowGpsInfoAsync(rows.First(r => r.Name == "Corner Market Brenton"));
            Screens.Settle(_app);
            Assert.Equal("GeolocationActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("44.405600", screen);
            Assert.Contains("8.946300", screen);
            Assert.Contains("10 m", screen);
            _app.Do("back");
            Screens.Settle(_app);
            Assert.True(gps.IsCompleted);

            // The map looks for the device's position first; without a GPS it says so and shows
            // the route's customers.
            var map = presenter.PerformActionAsync(new Fenrovo.CompactFramework.Presentation.NavigationAction(Fenrovo.Taltedex.Presenters.Customers.CustomersPresenter.NavigationActionCustomersMap, null));
            Screens.Settle(_app);
            Assert.Equal("CustomersMapActivity", _app.Activity);
            Assert.Contains(AppFixture.Text("Geolocation_CurrentLocationWasNotFound"), _app.Screen);
            _app.Do("click Button1");
            _app.Do("back");
            Screens.Settle(_app);
            Assert.True(map.IsCompleted);
            Assert.Equal("CustomersActivity", _app.Activity);
        }

        /// <summary>The index of a choice in a combo box row of the screen ("N:Text").</summary>
        private static string ChoiceIndex(string screen, string caption, string choice)
        {
            string line = screen.Split('\n').First(l => l.Contains(caption + " |"));
            return System.Text.RegularExpressions.Regex.Match(line, @"(\d+):" + choice + @"\b").Groups[1].Value;
        }

        [Fact]
        public void AGpsInfoWithNoStoredPlaceSaysNoneWasFoundWithoutAGpsDevice()
        {
            // Lowmere Cafe (103) has no stored place, so its GPS info asks for the device's
            // position; with no GPS to give one it says none was found, not that it is not allowed.
            CustomerScreens.OpenMondayRoute(_app);
            var activity = (Android.Support.V4.App.FragmentActivity)Android.Hosting.ActivityManager.Top;
            var presenter = ((Fenrovo.Taltedex.Customers.CustomersFragment)activity.SupportFragmentManager.FindFragmentByTag("CustomersFragment")).Presenter;

            var gps = presenter.ShowGpsInfoAsync(new Fenrovo.Taltedex.Presenters.Customers.CustomerRowItem(Fenrovo.Taltedex.Business.Model.Customers.Customer.GetByID(103)));
            Screens.Settle(_app);
            Assert.Equal("GeolocationActivity", _app.Activity);
            Assert.Contains(AppFixture.Text("Geolocation_CurrentLocationWasNotFound"), _app.Screen);
            _app.Do("click Button1");
            _app.Do("back");
            Screens.Settle(_app);
            Assert.True(gps.IsCompleted);
        }
    }

    /// <summary>How a person reaches the customer screens.</summary>
    internal static class CustomerScreens
    {
        /// <summary>Customers (from the dashboard), Monday's route: Corner Market and Greenleaf.</summary>
        internal static void OpenMondayRoute(AppFixture app)
        {
            app.Do("click Customers");
            Screens.Settle(app);
            // The carry-over of yesterday's unvisited customers is declined.
            if (app.Screen.Contains("dialog: "))
                app.Do("click Button2");
            Screens.Settle(app);
            Assert.Equal("CustomersActivity", app.Activity);
            app.Do("pick tabLayout 0");
            Screens.Settle(app);
        }

        /// <summary>A customer's row, then its Customer details action (the second one).</summary>
        internal static void OpenDetails(AppFixture app, string customer)
        {
            app.Do("pick recyclerView " + (Expand(app, customer) + 2));
            Screens.Settle(app);
            Assert.Equal("CustomerDetailActivity", app.Activity);
        }

        /// <summary>
        /// Opens a customer's row to its actions (a tap on a row that shows them closes them, so
        /// an open row is left as it is) and gives the row's index.
        /// </summary>
        internal static int Expand(AppFixture app, string customer)
        {
            int row = RowIndex(app.Screen, customer);
            string next = app.Screen.Split('\n').FirstOrDefault(l => l.TrimStart().StartsWith($"row {row + 1}: ", StringComparison.Ordinal)) ?? string.Empty;
            if (!next.Contains(AppFixture.Text("CustomersView_StartVisit")) && !next.Contains(AppFixture.Text("CustomersView_EnterVisit")))
            {
                app.Do($"click \"{customer}\"");
                row = RowIndex(app.Screen, customer);
            }
            return row;
        }

        /// <summary>The list row that shows a text.</summary>
        internal static int RowIndex(string screen, string text)
        {
            var row = System.Text.RegularExpressions.Regex.Match(screen, @"row (\d+): " + System.Text.RegularExpressions.Regex.Escape(text));
            Assert.True(row.Success, text + " is not a row of\n" + screen);
            return int.Parse(row.Groups[1].Value);
        }
    }
}
