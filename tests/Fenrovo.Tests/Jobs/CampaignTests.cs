using System;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 16: campaigns and the products of a campaign's detail. The menus offer campaigns only
    /// with their feature licensed, so the list is opened directly, for a customer as a visit's
    /// menu opens it, or for all customers as the main menu does.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class CampaignTests
    {
        private readonly AppFixture _app;

        public CampaignTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void ACampaignsDetailShowsItsProducts()
        {
            _app.Do(VisitScreens.Open("Campaigns.CampaignsActivity", "Campaigns.CampaignsViewProxy", "'CustomerID':101"));
            Screens.Settle(_app);
            string screen = _app.Screen;
            Assert.Contains("\"Corner Market Brenton\"", screen);
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("[SPRING-WATER] Trade marketing", screen);

            // The campaign opens on its details, grouped by type; a detail is a link to its products.
            _app.Do("pick recyclerView 0");
            screen = _app.Screen;
            Assert.Contains("Display\n\tWater display at the entrance\nLeaflet\n\tLeaflets at the till", screen);
            _app.Do("click \"Leaflets at the till\"");
            Screens.Settle(_app);
            Assert.Equal("CampaignProductsActivity", _app.Activity);
            screen = _app.Screen;
            Assert.Contains("\"Leaflets at the till\"", screen);
            Assert.Contains("rows 0-1 of 2", screen);
            Assert.Contains("Orange juice 1 l | BV002", screen);
            Assert.Contains("Sparkling water 1.5 l | BV001", screen);

            _app.Do("menu Search");
            _app.Do("type search_src_text juice");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.DoesNotContain("Sparkling water", screen);
        }

        [Fact]
        public void EachMonthListsTheCampaignsRunningInIt()
        {
            _app.Do(Screens.Open("Campaigns.CampaignsActivity", "CampaignsViewProxy"));
            Screens.Settle(_app);
            string screen = _app.Screen;
            // This month and the next, of the working day.
            DateTime today = Fenrovo.Taltedex.Business.Common.ApplicationContext.Current.CurrentEmployeeDay.Date;
            Assert.Contains("tabs: *0:Months_" + today.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture) + " | 1:Months_" + today.AddMonths(1).ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture), screen);
            // Running now: both campaigns; the winter promotion ended last month.
            Assert.Contains("[SPRING-WATER]", screen);
            Assert.Contains("[CAPSULE-LAUNCH]", screen);
            Assert.DoesNotContain("WINTER-PROMO", screen);

            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            screen = _app.Screen;
            // The water campaign runs 50 more days, into next month; the launch ends with this one.
            Assert.Contains("[SPRING-WATER]", screen);
            Assert.DoesNotContain("[CAPSULE-LAUNCH]", screen);
            Assert.DoesNotContain("WINTER-PROMO", screen);

            // A customer sees only the campaigns that reach him.
            _app.Do("back");
            _app.Do(VisitScreens.Open("Campaigns.CampaignsActivity", "Campaigns.CampaignsViewProxy", "'CustomerID':103"));
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("\"Lowmere Cafe\"", screen);
            Assert.Contains("[CAPSULE-LAUNCH]", screen);
            Assert.DoesNotContain("[SPRING-WATER]", screen);
        }
    }
}
