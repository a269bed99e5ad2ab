using System;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Products;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 13: products — the catalogue from the drawer (search, barcode search, filters, sort),
    /// a product's details, its history at a customer and the customer's packagings, and the
    /// serial numbers of a product sold from the van.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ProductTests
    {
        private readonly AppFixture _app;

        public ProductTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void FindAProductInTheCatalogueAndReadItsDetails()
        {
            _app.Do("menu home");
            _app.Do("click Products");
            Screens.Settle(_app);
            Assert.Equal("ProductsActivity", _app.Activity);
            Assert.Contains("rows 0-6 of 7", _app.Screen);

            // The search box finds by name.
            _app.Do("menu Search");
            _app.Do("type search_src_text juice");
            Screens.Settle(_app);
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            Assert.Contains("Orange juice 1 l", _app.Screen);
            _app.Do("type search_src_text \"\"");
            Screens.Settle(_app);

            // Category, then brand, narrow the depot's products; the stock column is sortable.
            _app.Do("menu Filter");
            Screens.Settle(_app);
            _app.Do("pick detail_item_editor#1 " + Choice(_app.Screen, "Category", "Snacks"));
            Screens.Settle(_app);
            Assert.Contains("rows 0-2 of 3", _app.Screen);
            _app.Do("pick detail_item_editor#2 " + Choice(_app.Screen, "Brand", "Partner brand"));
            Screens.Settle(_app);
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            Assert.Contains("Chocolate biscuits 300 g", _app.Screen);
            Assert.DoesNotContain("error", _app.Screen.ToLowerInvariant());
            _app.Do("click \"" + AppFixture.Text("Filtering_ResetFilters") + "\"");
            Screens.Settle(_app);
            Assert.Contains("rows 0-6 of 7", _app.Screen);
            _app.Do("back");

            // The more button opens the product's details, in tabs.
            _app.Do("click btnMore#" + Row(_app.Screen, "Chocolate biscuits 300 g"));
            Screens.Settle(_app);
            Assert.Equal("ProductDetailsActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("SN002", screen);
            Assert.Contains("Snacks / Partner brand / Premium", screen);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("1 box = 12 pc", _app.Screen);

            // A product with a link shows it among its general details.
            _app.Do("back");
            _app.Do("click btnMore#" + Row(_app.Screen, "Sparkling water 1.5 l"));
            Screens.Settle(_app);
            Assert.Equal("ProductDetailsActivity", _app.Activity);
            Assert.Contains("Product sheet | docs/water.pdf", _app.Screen);
        }

        [Fact]
        public void TheDepotChosenInTheFiltersStaysWithItsProductsPricesAndGroups()
        {
            _app.Do("menu home");
            _app.Do("click Products");
            Screens.Settle(_app);
            _app.Do("menu Filter");
            Screens.Settle(_app);
            _app.Do("pick detail_item_editor#0 " + Choice(_app.Screen, "Depot", "North depot"));
            Screens.Settle(_app);
            // The depot's choices come again after the reload; North stays chosen, with its
            // products at its prices and its brands only.
            string screen = _app.Screen;
            Assert.Contains("Depot | North depot", screen);
            Assert.Contains("rows 0-2 of 3", screen);
            Assert.Contains("Orange juice 1 l | Code:  BV002 | Price\n1.25 EUR", screen);
            Assert.Contains("Brand | ALL  [detail_item_editor choices: *0:ALL | 1:Own brand]", screen);
            _app.Do("back");
        }

        [Fact]
        public void AProductsHistoryAtACustomerAndTheCustomersPackagings()
        {
            // The operation screens open them for the customer of the order or sale.
            Presenting.Show<IProductHistoryView>(_app, view =>
            {
                view.CustomerID = 101;
                view.ProductID = 1;
            });
            Assert.Equal("ProductHistoryActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("Ordered: 30", screen);
            Assert.Contains("Delivered: 30", screen);
            _app.Do("back");

            Presenting.Show<IPackagingsView>(_app, view => view.CustomerID = 101);
            Assert.Equal("PackagingsActivity", _app.Activity);
            Assert.Contains("Corner Market Brenton", _app.Screen);
            Assert.Contains("Returnable crate", _app.Screen);
            Assert.Contains("6", _app.Screen.Split('\n').First(l => l.Contains("Returnable crate")));
        }

        [Fact]
        public void TheBarcodeModeFindsAProductByItsBarcodeOrWarnsThatNoneHasIt()
        {
            _app.Do("menu home");
            _app.Do("click Products");
            Screens.Settle(_app);
            _app.Do("click product_filter_barcode");
            _app.Do("menu Search");
            _app.Do("type search_src_text 8000000000035");
            Screens.Settle(_app);
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            Assert.Contains("Cola 0.33 l can", _app.Screen);

            // A product's code is no barcode.
            _app.Do("type search_src_text BV003");
            Screens.Settle(_app);
            Assert.Contains(AppFixture.Text("Operations_NoProductFound"), _app.Screen);
            _app.Do("click Button1");
            _app.Do("type search_src_text \"\"");
            _app.Do("click product_filter_barcode");
            Screens.Settle(_app);
        }

        [Fact]
        public void AProductWithSerialNumbersTakesOneNumberPerPieceSold()
        {
            // Make sale (van-sales licence) for the visit's customer, as its dashboard card opens it.
            VisitScreens.StartVisit(_app);
            int sold = _app.DeviceQuery("SELECT 1 FROM [_SaleDetails] WHERE [ProductID] = 7").Count;
            int sales = _app.DeviceQuery("SELECT 1 FROM [_Sales]").Count;
            var visit = (Fenrovo.Taltedex.Customers.CustomerInfoFragment)((Android.Support.V4.App.FragmentActivity)Android.Hosting.ActivityManager.Top).SupportFragmentManager.Fragments.Single(f => f is Fenrovo.Taltedex.Customers.CustomerInfoFragment);
            _ = visit.Presenter.TryNavigateToAsync(new NavigationItem("MakeSale", "MakeSale"));
            Screens.Settle(_app);
            // No draft nor proposal: a new sale.
            while (_app.Screen.Contains("dialog: "))
            {
                _app.Do("click Button2");
                Screens.Settle(_app);
            }
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);

            // The capsules' quantity is given through their batch, then their serial numbers.
            _app.Do("click \"0 pc\"");
            Screens.Settle(_app);
            Assert.Equal("ProductBatchesActivity", _app.Activity);
            _app.Do("type Quantity 2");
            _app.Do("menu Save");
            Screens.Settle(_app);
            Assert.Equal("ProductSeriesActivity", _app.Activity);
            Assert.Contains("Quantity: * \"2\"", _app.Screen);
            _app.Do("menu Save");
            Assert.Contains("ProductSeries_IncompleteSeries", _app.Screen);
            AddSerialNumber("SN-0001");
            // A number already given is refused.
            AddSerialNumber("SN-0001");
            Assert.Contains("ProductSeries_SeriesAlreadyExists", _app.Screen);
            _app.Do("click Button1");
            _app.Do("type Series SN-0002");
            _app.Do("click CommonActions_Save");
            Screens.Settle(_app);
            Assert.Contains("rows 0-1 of 2", _app.Screen);
            _app.Do("menu Save");
            Screens.Settle(_app);
            Assert.Equal("MakeSaleActivity", _app.Activity);
            Assert.Contains("[NumberEditText label: " + AppFixture.Text("OperationView_Quantity") + " \"2 pc\"]", _app.Screen);

            // Opened again, the product keeps its numbers.
            _app.Do("click \"2 pc\"");
            Screens.Settle(_app);
            _app.Do("menu Save");
            Screens.Settle(_app);
            string screen = _app.Screen;
            Assert.Equal("ProductSeriesActivity", _app.Activity);
            Assert.Contains("row 0: SN-0001", screen);
            Assert.Contains("row 1: SN-0002", screen);

            // The sale is left unsaved.
            for (int i = 0; i < 4 && _app.Activity != "CustomerInfoActivity"; i++)
            {
                _app.Do(_app.Screen.Contains("dialog: ") ? "click Button2" : "back");
                Screens.Settle(_app);
            }
            Assert.Equal("CustomerInfoActivity", _app.Activity);
            Assert.Equal(sold, _app.DeviceQuery("SELECT 1 FROM [_SaleDetails] WHERE [ProductID] = 7").Count);
            Assert.Equal(sales, _app.DeviceQuery("SELECT 1 FROM [_Sales]").Count);
        }

        private void AddSerialNumber(string number)
        {
            _app.Do("menu CommonTexts_Add");
            _app.Do("type Series " + number);
            _app.Do("click CommonActions_Save");
            Screens.Settle(_app);
        }

        /// <summary>The index of a choice of a filter's spinner, as the screen lists them.</summary>
        internal static int Choice(string screen, string caption, string choice)
        {
            string line = screen.Split('\n').First(l => l.Contains("row ") && l.Contains(caption + " |"));
            string choices = line.Substring(line.IndexOf("choices: ", StringComparison.Ordinal) + 9);
            return choices.Split(" | ").Select(c => c.TrimStart('*').Split(':', 2)).First(c => c[1].StartsWith(choice, StringComparison.Ordinal)).Select(int.Parse).First();
        }

        /// <summary>
        /// The index, among the list rows that have a control (the more button unless told), of
        /// the row with a text; -1 when none has both.
        /// </summary>
        internal static int Row(string screen, string text, string control = "[btnMore]")
        {
            var rows = RowTexts(screen).Where(r => r.Contains(control)).ToList();
            return rows.FindIndex(r => r.Contains(text));
        }

        /// <summary>The list rows of a screen, each with its text and controls (a row's text can span lines).</summary>
        internal static System.Collections.Generic.List<string> RowTexts(string screen)
        {
            return System.Text.RegularExpressions.Regex.Split(screen, @"\n\s*row \d+: ").Skip(1)
                .Select(r => System.Text.RegularExpressions.Regex.Split(r, @"\n\s*\[").First()).ToList();
        }
    }

    /// <summary>How the job tests open a screen as the presenter that calls it does.</summary>
    internal static class Presenting
    {
        /// <summary>
        /// Gets the screen's view from the app's view resolver, gives it what its caller gives
        /// it, and shows it from the current screen (as the launcher would, for a screen whose
        /// menu entry a licence hides).
        /// </summary>
        internal static V Show<V>(AppFixture app, Action<V> configure = null, PredefinedButtons buttons = PredefinedButtons.None)
            where V : IPresentationView
        {
            app.Host.Execute("wait 1");
            var view = PresentationViewResolver.Default.GetView<V>();
            configure?.Invoke(view);
            var caller = (BaseActivity)Android.Hosting.ActivityManager.Top;
            var shown = caller.DisplayPresentationViewAsync(view, buttons, PresentationMode.Normal);
            Screens.Settle(app);
            Assert.False(shown.IsFaulted, shown.Exception?.ToString());
            return view;
        }

        /// <summary>A customer as a screen's caller hands it over.</summary>
        internal static CustomerRowItem Customer(int id)
        {
            return new CustomerRowItem(Fenrovo.Taltedex.Business.Model.Customers.Customer.GetByID(id));
        }
    }
}
