using System;
using System.Linq;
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
        public void AssetSurveysAreSearchedByCustomerName()
        {
            _app.Do(Screens.Open("AssetManagement.AssetSurveysActivity", "AssetSurveysViewProxy"));
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            // The only survey is Corner Market Brenton's: another customer's name finds none.
            _app.Do("menu Search");
            _app.Do("type search_src_text Greenleaf");
            Screens.Settle(_app);
            Assert.Contains("rows 0 of 0", _app.Screen);
        }

        [Fact]
        public void AnInstallRequestShowsItsAssetAndDecorations()
        {
            _app.Do(Screens.Open("AssetManagement.AssetRequestsActivity", "AssetRequestsViewProxy"));
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            // The decoration request (4, Corner Market Brenton) is listed with the others.
            Assert.Contains("rows 0-3 of 4", _app.Screen);
            // Newest first by default: 12/11, 12/7 12:05, 12/7 9:50, 12/6 (days before today).
            Assert.Equal(new[] { "Greenleaf Grocery", "Harbour Kiosk", "Corner Market Brenton", "Lowmere Cafe" },
                ProductTests.RowTexts(_app.Screen).Select(r => r.Split(" | ")[0]));

            // The type filter's Uninstall (its text takes the asset's name, the data's "Asset")
            // lists the uninstall request.
            _app.Do("menu Filter");
            string type = AppFixture.Text("Assets_RequestType");
            _app.Do("pick detail_item_editor#0 " + ProductTests.Choice(_app.Screen, type, string.Format(AppFixture.Text("AssetRequestType_Uninstall"), "Asset")));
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

        [Fact]
        public void AnInstallRequestMadeInAVisitIsSaved()
        {
            // In a visit the customer's assets offer a new install request.
            VisitScreens.StartVisit(_app);
            _app.Do(VisitScreens.Open("AssetManagement.FridgesActivity", "AssetManagement.FridgesViewProxy", VisitScreens.Customer));
            Screens.Settle(_app);
            _app.Do("menu \"" + string.Format(AppFixture.Text("Assets_AssetInstallRequest"), "Asset") + "\"");
            Screens.Settle(_app);
            Assert.Equal("MakeNewInstallRequestActivity", _app.Activity);

            // The brands are the products' own (level 1) that have a decoration for the type: the
            // single door cooler takes the partner brand's wrap and products.
            _app.Do("pick detail_item_editor#0 " + ProductTests.Choice(_app.Screen, "Type", "Single door cooler"));
            _app.Do("pick detail_item_editor#1 " + ProductTests.Choice(_app.Screen, "Brand *", "Partner brand"));
            Screens.Settle(_app);
            _app.Do("check list_row_checkbox#0 on");
            _app.Do("type Quantity 1");
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            _app.Do("check list_row_checkbox#" + ProductTests.Row(_app.Screen, "Cola 0.33 l can", "[list_row_checkbox"));
            _app.Do("menu Save");
            Screens.Settle(_app);
            Assert.Equal("FridgesActivity", _app.Activity);

            var saved = _app.DeviceQuery("SELECT D.[FridgeTypeID], D.[HierarchyItemID], D.[DecorationID], P.[ProductID] FROM [_AssetRequests] R " +
                "INNER JOIN [_InstallRequestDetails] D ON D.[AssetRequestID] = R.[ID] INNER JOIN [_InstallRequestProductLinks] P ON P.[AssetRequestID] = R.[ID] " +
                "WHERE R.[ID] < 0 AND R.[CustomerID] = 101").Single();
            Assert.Equal(new object[] { 1L, 42L, 4L, 3L }, saved);
            // Read back, the request's row counts the decoration its detail row holds.
            _app.Do(VisitScreens.Open("AssetManagement.AssetRequestsActivity", "AssetManagement.AssetRequestsViewProxy", VisitScreens.Customer));
            Screens.Settle(_app);
            Assert.Contains("1 " + AppFixture.Text("Assets_Decoration"), _app.Screen);
            // Its rows reused as the tabs change, the new install, without a fridge, shows no serial.
            foreach (int tab in new[] { 1, 2, 1 }) { _app.Do("pick tabLayout " + tab); Screens.Settle(_app); }
            Assert.Contains(ProductTests.RowTexts(_app.Screen), r => r.StartsWith("Corner Market Brenton") && r.Contains("1 " + AppFixture.Text("Assets_Decoration")) && !r.Contains(AppFixture.Text("CommonTexts_Series")));
            // Modified, the decoration's quantity is saved into the request's detail row.
            _app.Do("click btnOptions#" + ProductTests.Row(_app.Screen, "1 " + AppFixture.Text("Assets_Decoration"), "[btnOptions]"));
            _app.Do("menu " + AppFixture.Text("CommonActions_Modify"));
            Screens.Settle(_app);
            _app.Do("type Quantity 5");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal(5L, _app.DeviceQuery("SELECT D.[Quantity] FROM [_InstallRequestDetails] D INNER JOIN [_AssetRequests] R ON R.[ID] = D.[AssetRequestID] " +
                "WHERE R.[ID] < 0 AND R.[CustomerID] = 101 AND R.[RequestType] = 1").Single()[0]);
        }

        [Fact]
        public void AnUninstallRequestsRelocationStillNamesItAfterTheSync()
        {
            // The cooler goes to Greenleaf Grocery: a collect install request there names the
            // uninstall request in its RelocationNo.
            VisitScreens.StartVisit(_app);
            _app.Do(VisitScreens.Open("AssetManagement.FridgesActivity", "AssetManagement.FridgesViewProxy", VisitScreens.Customer));
            Screens.Settle(_app);
            _app.Do("click btnOptions");
            _app.Do("menu Assets_UninstallRequest");
            Screens.Settle(_app);
            _app.Do("pick detail_item_editor " + ProductTests.Choice(_app.Screen, "Assets_UninstallReason *", "Customer asked"));
            _app.Do("click " + AppFixture.Text("CommonTexts_Customer"));
            Screens.Settle(_app);
            _app.Do("click \"Greenleaf Grocery\"");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.Do("menu Save");
            Screens.Settle(_app);
            Assert.Equal("FridgesActivity", _app.Activity);

            _app.Sync();
            _app.WalkToDashboard();
            // The sync gave the uninstall request its server ID, which RelocationNo now holds on the
            // tablet and on the server.
            object[] collect = _app.DeviceQuery("SELECT D.[AssetRequestID], D.[RelocationNo] FROM [_InstallRequestDetails] D " +
                "INNER JOIN [_AssetRequests] U ON U.[ID] = D.[RelocationNo] WHERE U.[RequestType] = 3 AND U.[CustomerID] = 101 AND U.[ID] > 0").Single();
            Assert.Equal(Convert.ToInt64(collect[1]), Convert.ToInt64(_app.ServerScalar("SELECT [RelocationNo] FROM [_InstallRequestDetails] WHERE [AssetRequestID] = @id", ("@id", collect[0]))));
        }
    }
}
