using System;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 20: assets (all assets, inventories, surveys, requests, an asset's details). The drawer
    /// offers them only with asset management licensed, so the lists are opened directly.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class AssetTests
    {
        private readonly AppFixture _app;

        public AssetTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void AllAssetsListsTheInstalledOnesAndFindsOneBySerialNumber()
        {
            _app.Do(Screens.Open("AssetManagement.AllAssetsActivity", "AllFridgesViewProxy"));
            Screens.Settle(_app);
            // The installed assets come from the database; the available ones from the web
            // server, which doesn't answer here.
            long installed = Convert.ToInt64(_app.DeviceQuery("SELECT COUNT(*) FROM [_Fridges] WHERE [CustomerID] IS NOT NULL")[0][0]);
            string screen = _app.Screen;
            Assert.Contains($"rows 0-{installed - 1} of {installed}", screen);
            Assert.Contains("Available: 0 Assets", screen);

            _app.Do("menu Search");
            _app.Do("type search_src_text 00112");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("PW500-00112", screen);
            Assert.Contains("Greenleaf Grocery", screen);
        }

        [Fact]
        public void AnInventoryShowsItsAssetsAndTheirDetails()
        {
            _app.Do(Screens.Open("AssetManagement.AssetInventoriesActivity", "AssetInventoriesViewProxy"));
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("Fridge clean and full", _app.Screen);

            _app.Do("click btnMore");
            Screens.Settle(_app);
            Assert.Equal("MakeNewAssetInventoryActivity", _app.Activity);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("FL300-00071", _app.Screen);

            _app.Do("click btnMore");
            Screens.Settle(_app);
            Assert.Equal("FridgeInfoActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("INV-0071", screen);
            Assert.Contains("Frostline", screen);
            Assert.Contains("300 L", screen);
        }

        [Fact]
        public void AnInstallRequestShowsItsAssetAndDecorations()
        {
            _app.Do(Screens.Open("AssetManagement.AssetRequestsActivity", "AssetRequestsViewProxy"));
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("rows 0-2 of 3", _app.Screen);

            // The type filter's Uninstall lists the uninstall request.
            _app.Do("menu Filter");
            string type = AppFixture.Text("Assets_RequestType");
            _app.Do("pick detail_item_editor#0 " + ProductTests.Choice(_app.Screen, type, AppFixture.Text("AssetRequestType_Uninstall")));
            Screens.Settle(_app);
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            Assert.Contains("Lowmere Cafe", _app.Screen);
            _app.Do("pick detail_item_editor#0 " + ProductTests.Choice(_app.Screen, type, AppFixture.Text("CommonTexts_All")));
            _app.Do("back");
            Screens.Settle(_app);

            _app.Do("click btnMore");
            Screens.Settle(_app);
            Assert.Equal("MakeNewInstallRequestActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("FL300-00102", screen);
            Assert.Contains("Entrance", screen);
            Assert.Contains("Sparkle water wrap", screen);
        }
    }
}
