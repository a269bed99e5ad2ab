using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Hosting;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex;
using Fenrovo.Taltedex.Customers;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 7: orders, during a visit at Corner Market Brenton (customer 101). The visit's Take
    /// order entry and the Orders list need the pre-sales licence, which no data supplies, so the
    /// test hands the visit's screen those entries as its dashboard tap would (the licence check
    /// that hides them stays as it is).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class OrderTests
    {
        private readonly AppFixture _app;

        public OrderTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);
        }

        [Fact]
        public void TakeAnOrderPreviewItSaveItAndFindItInTheOrdersList()
        {
            OperationScreens.Navigate(_app, "TakeOrder");
            OperationScreens.AnswerOpeningQuestions(_app, useProposal: false);
            Assert.Equal("TakeOrderActivity", _app.Activity);

            // The header shows the customer's term in days (a display format); binding it must not
            // turn it into 0.
            string dayPlural = AppFixture.Text("CommonTexts_DayPlural").ToLower();
            int paymentTerm = int.Parse(Regex.Match(_app.Screen, @"(-?\d+) " + Regex.Escape(dayPlural)).Groups[1].Value);

            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            // Each product shows what the customer's last visit ordered of it (30 bottles of water).
            Assert.Matches(@"Sparkling water 1\.5 l \|[^\[]*Last order: \s*30 pc", _app.Screen);
            OperationScreens.TypeQuantity(_app, "Sparkling water 1.5 l", "12");
            OperationScreens.TypeQuantity(_app, "Salted crackers 250 g", "3");

            _app.Do("menu " + AppFixture.Text("Operations_OrderPreview"));
            Screens.Settle(_app);
            Assert.Equal("PreviewOrderActivity", _app.Activity);
            string preview = _app.Screen;
            Assert.Contains("Sparkling water 1.5 l", preview);
            Assert.Contains("Salted crackers 250 g", preview);
            // 12 boxes of 6 at the customer's own price 0.42 (his price list) and 3 boxes of 10 at 1.10.
            Assert.Contains("Value | 63.24 EUR", preview);
            Assert.Contains("Total value | 73.19 EUR", preview);
            Assert.Contains("Weight | 115.500 kg", preview);
            _app.Do("back");
            Screens.Settle(_app);

            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Contains(AppFixture.Text("Operations_ConfirmFinalizeOrder").Split('\n')[0], _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);

            object[] order = _app.DeviceQuery("SELECT [ID], [Value], [VATValue], [Weight], [PaymentTerm], [LUID] FROM [_Orders] WHERE [CustomerID] = 101 AND [ID] < 0 ORDER BY [OrderDate] DESC").First();
            Assert.Equal(63.24m, Convert.ToDecimal(order[1]));
            // VAT 22 % on the water, 10 % on the crackers.
            Assert.Equal(6.65m + 3.30m, Convert.ToDecimal(order[2]));
            // Weights are kept in kg: 72 bottles of 1500 g and 30 packs of 250 g.
            Assert.Equal(115.5m, Convert.ToDecimal(order[3]));
            Assert.Equal(paymentTerm, Convert.ToInt32(order[4]));
            List<object[]> details = _app.DeviceQuery("SELECT [ProductID], [MeasureUnitID], [Quantity], [BasicQuantity] FROM [_OrderDetails] WHERE [OrderID] = " + order[0] + " ORDER BY [ProductID]");
            Assert.Equal(new[] { "1 2 12 72", "4 2 3 30" }, details.Select(d => string.Join(" ", d.Select(v => Convert.ToDecimal(v).ToString("0.##")))).ToArray());

            // The visit's orders list shows it under Today.
            OperationScreens.Navigate(_app, "Orders");
            Assert.Equal("OrdersActivity", _app.Activity);
            string list = _app.Screen;
            Assert.Contains("Corner Market Brenton", list);
            Assert.Contains("73.19 EUR", list);
            Assert.Contains("115.500 kg", list);

            // A sync takes it to the office with its lines.
            _app.Sync();
            _app.WalkToDashboard();
            // Under the ID the server gave it.
            object id = _app.DeviceQuery("SELECT [ID] FROM [_Orders] WHERE [LUID] = " + order[5]).Single()[0];
            Assert.Equal(63.24m, Convert.ToDecimal(_app.ServerScalar("SELECT [Value] FROM [_Orders] WHERE [ID] = @id", ("@id", id))));
            Assert.Equal(2L, Convert.ToInt64(_app.ServerScalar("SELECT count(*) FROM [_OrderDetails] WHERE [OrderID] = @id", ("@id", id))));

            // All customers' orders: the search keeps those whose customer's name holds the text.
            _app.Do(Screens.Open("Orders.OrdersActivity", "OrdersViewProxy"));
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            _app.Do("menu Search");
            _app.Do("type search_src_text greenleaf");
            Screens.Settle(_app);
            Assert.Matches(@"rows 0-0 of 1:\s+row 0: Greenleaf Grocery \|", _app.Screen);
        }

        [Fact]
        public void AnOrderProposalFillsTheOrderWithTheProposedQuantities()
        {
            OperationScreens.Navigate(_app, "TakeOrder");
            OperationScreens.AnswerOpeningQuestions(_app, useProposal: true);
            Assert.Equal("OrderProposalsActivity", _app.Activity);
            // The average sales' proposal: 30 bottles of water, 20 packs of crackers, 12 of biscuits.
            string proposal = _app.Screen;
            Assert.Contains("30 pc", proposal);
            Assert.Contains("20 pc", proposal);

            _app.Do("check SelectAll on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("TakeOrderActivity", _app.Activity);

            // The order lists the proposed products only, each in boxes.
            string products = _app.Screen;
            Assert.Equal("5 box", OperationScreens.Quantity(products, "Sparkling water 1.5 l"));
            Assert.Equal("2 box", OperationScreens.Quantity(products, "Salted crackers 250 g"));
            Assert.Equal("1 box", OperationScreens.Quantity(products, "Chocolate biscuits 300 g"));
            Assert.DoesNotContain("Cola 0.33 l can", products);
            OperationScreens.Leave(_app);
        }

        [Fact]
        public void TheUndeliveredProposalReplacesTheLinesWithWhatWasNotDelivered()
        {
            OperationScreens.Navigate(_app, "TakeOrder");
            OperationScreens.AnswerOpeningQuestions(_app, useProposal: false);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            OperationScreens.TypeQuantity(_app, "Sparkling water 1.5 l", "2");

            _app.Do("menu " + AppFixture.Text("Operations_UndeliveredProposal"));
            Screens.Settle(_app);
            Assert.Equal("UndeliveredProposalsActivity", _app.Activity);
            // 12 of the 48 cans ordered two weeks ago were not delivered.
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            Assert.Contains("Cola 0.33 l can", _app.Screen);
            _app.Do("check SelectAll on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            // The lines already typed are replaced, after a question.
            Assert.Contains("dialog: ", _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);

            Assert.Equal("TakeOrderActivity", _app.Activity);
            string products = _app.Screen;
            Assert.DoesNotContain("Sparkling water 1.5 l", products);
            // 12 cans of a 24-can box, in whole boxes.
            Assert.Equal("1 box", OperationScreens.Quantity(products, "Cola 0.33 l can"));
            OperationScreens.Leave(_app);
        }

        [Fact]
        public void TheDerogationRequestsListTodaysRequestsAndAllOfThem()
        {
            _app.Do(Screens.Open("Orders.DerogationsActivity", "DerogationsViewProxy"));
            Screens.Settle(_app);
            // Both sample requests were made before today.
            Assert.Contains("rows 0 of 0", _app.Screen);

            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            string all = _app.Screen;
            Assert.Contains("rows 0-1 of 2", all);
            Assert.Contains("Greenleaf Grocery", all);
            Assert.Contains("Corner Market Brenton", all);

            // A request opens read-only with its reason and comment.
            _app.Do("click btnMore");
            Screens.Settle(_app);
            Assert.Equal("EditDerogationActivity", _app.Activity);
            Assert.Contains("Match the rival price on water", _app.Screen);
        }
    }

    /// <summary>The operation screens (order, sale) as the visit opens them.</summary>
    internal static class OperationScreens
    {
        /// <summary>
        /// The visit screen's entry of that name (TakeOrder, MakeSale, Orders, Sales …), handed to
        /// its presenter as a tap on its dashboard card does.
        /// </summary>
        internal static void Navigate(AppFixture app, string item)
        {
            var visit = (CustomerInfoFragment)((Android.Support.V4.App.FragmentActivity)ActivityManager.Top).SupportFragmentManager.Fragments.Single(f => f is CustomerInfoFragment);
            _ = visit.Presenter.TryNavigateToAsync(new NavigationItem(item, item));
            Screens.Settle(app);
        }

        /// <summary>The main dashboard's entry of that name, as a tap on its card does.</summary>
        internal static void NavigateMain(AppFixture app, string item)
        {
            var main = (MainFragment)((Android.Support.V4.App.FragmentActivity)ActivityManager.Top).SupportFragmentManager.Fragments.Single(f => f is MainFragment);
            _ = main.Presenter.TryNavigateToAsync(new NavigationItem(item, item));
            Screens.Settle(app);
        }

        /// <summary>
        /// The questions before an order or sale opens: a pending document of the visit (No: a new
        /// one), stock notes to review (No), the proposal offer (as asked).
        /// </summary>
        internal static void AnswerOpeningQuestions(AppFixture app, bool useProposal)
        {
            for (int i = 0; i < 4 && app.Screen.Contains("dialog: "); i++)
            {
                string screen = app.Screen;
                bool proposal = screen.Contains(Prefix("Operations_OrderProposalConfirmation1")) || screen.Contains(Prefix("Operations_OrderProposalConfirmation2"))
                    || screen.Contains(Prefix("Operations_SaleProposalConfirmation")) || screen.Contains(Prefix("Operations_SaleProposalConfirmation2"));
                app.Do(proposal && useProposal ? "click Button1" : "click Button2");
                Screens.Settle(app);
            }
        }

        /// <summary>Types a quantity into a product row's main quantity editor.</summary>
        internal static void TypeQuantity(AppFixture app, string product, string quantity)
        {
            app.Do($"type \"{AppFixture.Text("OperationView_Quantity")}#{Row(app.Screen, product)}\" {quantity}");
        }

        /// <summary>The text of a product row's main quantity editor.</summary>
        internal static string Quantity(string screen, string product)
        {
            string editor = "[NumberEditText label: " + AppFixture.Text("OperationView_Quantity") + " \"";
            string row = RowText(screen, product);
            int start = row.IndexOf(editor, StringComparison.Ordinal) + editor.Length;
            return row.Substring(start, row.IndexOf('"', start) - start);
        }

        /// <summary>The index of the list row that shows the product.</summary>
        internal static int Row(string screen, string product)
        {
            Match row = Regex.Matches(screen, @"row (\d+): ([^|\n]*)").Cast<Match>().First(m => m.Groups[2].Value.Trim() == product);
            return int.Parse(row.Groups[1].Value);
        }

        /// <summary>Leaves an operation without saving it (its draft stays with the visit).</summary>
        internal static void Leave(AppFixture app)
        {
            for (int i = 0; i < 3 && app.Activity != "CustomerInfoActivity"; i++)
            {
                app.Do(app.Screen.Contains("dialog: ") ? "click Button2" : "back");
                Screens.Settle(app);
            }
        }

        private static string RowText(string screen, string product)
        {
            int start = screen.IndexOf(": " + product, StringComparison.Ordinal);
            int end = screen.IndexOf("\n", screen.IndexOf("[NumberEditText", start, StringComparison.Ordinal), StringComparison.Ordinal);
            return screen.Substring(start, (end < 0 ? screen.Length : end) - start);
        }

        private static string Prefix(string name)
        {
            string text = AppFixture.Text(name);
            int brace = text.IndexOf('{');
            return (brace < 0 ? text : text.Substring(0, brace)).Split('\n')[0];
        }
    }
}
