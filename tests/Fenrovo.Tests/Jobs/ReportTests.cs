using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 23: reports (totals, customer ranks, credit info, the Cylerex edition's in store
    /// promotion) and the dashboard's cards.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ReportTests
    {
        private readonly AppFixture _app;

        public ReportTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void CustomerRanksShowOneGroupAtATime()
        {
            _app.Do("menu home");
            _app.Do("click \"Customer ranks\"");
            Screens.Settle(_app);
            Assert.Equal("CustomerRanksActivity", _app.Activity);
            // The groups' first by name is shown first, ranked.
            string screen = _app.Screen;
            Assert.Contains("\"By growth\"", screen);
            Assert.Contains("rows 0-2 of 3", screen);
            Assert.True(screen.IndexOf("#1", StringComparison.Ordinal) < screen.IndexOf("#2", StringComparison.Ordinal));

            _app.Do("menu Filter");
            _app.Do("pick detail_item_editor 1");
            _app.Do("back");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("\"By sales\"", screen);
            Assert.Contains("rows 0-3 of 4", screen);
            Assert.Contains("Corner Market Brenton | #1 | 4120.5", screen);
        }

        [Fact]
        public void CreditInfoShowsWhatIsLeftOfTheEmployeesCredit()
        {
            _app.Do(Screens.Open("Reports.CreditInfoActivity", "CreditInfoViewProxy"));
            Screens.Settle(_app);
            string screen = _app.Screen;
            Assert.Contains(AppFixture.Text("CreditInfo_MaxCredit") + " | 5,000.00 EUR", screen);
            Assert.Contains("120.50 EUR", screen);
            // Orders, sales and unpaid invoices are taken from the limit even where their rows are
            // hidden without a licence.
            Assert.Contains(AppFixture.Text("CreditInfo_Available") + " | 4,119.50 EUR", screen);
        }

        [Fact]
        public void TotalsListNoCategoryWithoutALicence()
        {
            // The totals are kept per licensed module (orders, sales, returns, receipts): no
            // licence key came with the data, so the report is empty.
            _app.Do("menu home");
            _app.Do("click Totals");
            Screens.Settle(_app);
            Assert.Equal("TotalsActivity", _app.Activity);
            Assert.Contains("rows 0 of 0", _app.Screen);
        }

        [Fact]
        public void TheDashboardCardsShowTheDay()
        {
            string employee = (string)_app.DeviceQuery("SELECT [Name] FROM [_Users] WHERE [ID] = 1")[0][0];
            Assert.Contains(employee + "  •  ", _app.Screen);

            // The visits card splits today's customers of the agent's plan of the week into visited
            // and not visited (planned or extra): together they are all of them. The customers'
            // list reloads the card when it closes (other tests may have changed the day's plan
            // through screens that leave the card as it was, such as a supervisor's control).
            _app.Do("click Customers");
            Screens.Settle(_app);
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button2");
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);
            _app.Do("back");
            Screens.Settle(_app);
            Assert.Equal("MainActivity", _app.Activity);
            int dayID = DateTime.Today.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)DateTime.Today.DayOfWeek;
            long customers = Convert.ToInt64(_app.DeviceQuery(
                "SELECT COUNT(*) FROM [_PlanningItems] i INNER JOIN [_Plannings] p ON p.[ID] = i.[PlanningID] " +
                "WHERE p.[EmployeeID] = 1 AND date(p.[StartDate]) <= date('now', 'localtime') AND date(p.[StartDate], '+7 days') > date('now', 'localtime') AND i.[DayID] = " + dayID)[0][0]);
            var visits = Screens.FindViews<Fenrovo.CompactFramework.UI.Controls.ChartDashboardView>().Single(c => c.DashboardItem?.Name == "VisitsReport");
            Assert.Equal(customers, (long)visits.Chart.Entries.Sum(e => e.Value));
        }

        [Fact]
        public void TheCylerexEditionsCardOpensTheInStorePromotion()
        {
            // The edition (the synced setting Customer) makes its local tables on a sync and its
            // card at the login, which builds the dashboard; the sample's edition is put back.
            _app.UseCustomSetting("Customer", "Cylerex");
            try
            {
                _app.Sync();
                _app.Restart();
                _app.WalkToDashboard();
                string screen = _app.Screen;
                Assert.Contains("[dashboard_item_text] AppCompatTextView \"Big event colazione\"", screen);
                // The card opens the navigation entry "Cylerex", hidden from the drawer.
                Assert.DoesNotContain("Cylerex", screen);
                // A slice per big-event item with the customers linked to it.
                var card = Screens.FindViews<Fenrovo.CompactFramework.UI.Controls.ChartDashboardView>().Single(c => c.DashboardItem?.Name == "Cylerex");
                Assert.Equal("Agreed 1, Executed 1, Potential 2, Set up 0", string.Join(", ", card.Chart.Entries.Select(e => e.LegendLabel + " " + e.ValueLabel)));

                _app.Do("click \"Big event colazione\"");
                Screens.Settle(_app);
                Assert.Equal("CylerexActivity", _app.Activity);
                // A row per group and banner (Harbour Kiosk has no group), its customers counted by big event.
                screen = _app.Screen;
                Assert.Contains("rows 0-1 of 2", screen);
                Assert.Contains("Brenton group | Insegna: FreshPoint | Potential:  1 | Agreed:  1 | Set up:  0 | Executed:  0", screen);
            }
            finally
            {
                _app.UseCustomSetting("Customer", "Lorlebex");
                _app.Restart();
                _app.WalkToDashboard();
            }
        }
    }
}
