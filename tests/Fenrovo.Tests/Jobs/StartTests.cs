using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.Taltedex.Business.Common;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 1: launch, splash, the main dashboard with its navigation groups and cards, About.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void TheDashboardShowsTheNavigationGroupsAndCardsOfTheSyncedDatabase()
        {
            // The cards of the main context that the dashboard shows come from the database, in
            // its order (cards of screens the agent may not open are left out).
            string screen = _app.Screen;
            List<string> cards = _app.DeviceQuery("SELECT [Caption] FROM [_DashboardItems] WHERE [Context] = 0 ORDER BY [Position]").Select(r => (string)r[0]).ToList();
            List<string> shownCards = cards.Where(c => screen.Contains("[dashboard_item_text] AppCompatTextView \"" + c + "\"")).ToList();
            Assert.Contains("Customers", shownCards);
            Assert.Equal(shownCards, shownCards.OrderBy(c => screen.IndexOf("\"" + c + "\"")).ToList());

            // The drawer lists the main context's groups, in the database's order, each with
            // the captions of its operations.
            _app.Do("menu home");
            screen = _app.Screen;
            List<string> groups = _app.DeviceQuery("SELECT [Caption] FROM [_OperationGroups] WHERE [Context] = 0 ORDER BY [Position]").Select(r => ((string)r[0]).ToUpper()).ToList();
            List<string> shownGroups = groups.Where(g => screen.Contains(g + ":")).ToList();
            Assert.Contains("SALES", shownGroups);
            Assert.Contains("OTHER", shownGroups);
            Assert.Equal(shownGroups, shownGroups.OrderBy(g => screen.IndexOf(g + ":")).ToList());
            foreach (string item in new[] { "Customers", "Security", "About" })
                Assert.Contains(item, screen.Substring(screen.IndexOf("SALES:")));
        }

        [Fact]
        public void AboutShowsTheAppVersionAndNoLicensedModuleWithoutAKey()
        {
            _app.Do("menu home");
            _app.Do("click About");

            Assert.Equal("AboutActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("1.0.0.0", screen);
            Assert.Contains(string.Format(AppFixture.Text("AboutView_SerialNumber"), Device.Current.SerialNumber, Device.Current.Id), screen);
            // No licence key came with the synced data: only the base module, which needs none,
            // is listed, without any of its features.
            Assert.Contains("rows 0-0 of 1:", screen);
            Assert.Contains("row 0: " + SalesModule.Instance.Name, screen);
            Assert.DoesNotContain("row 1:", screen);
        }
    }
}
