using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 9: the screens every operation shares (the operation with its header and products,
    /// a product's details, the preview), here in an order at Corner Market Brenton. The
    /// operation's promotions screen is offered only with the promotions licence, which no data
    /// supplies.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class OperationTests
    {
        private readonly AppFixture _app;

        public OperationTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);
            OperationScreens.Navigate(_app, "TakeOrder");
            OperationScreens.AnswerOpeningQuestions(_app, useProposal: false);
        }

        [Fact]
        public void AProductsDetailsShowItsLineAndChangeItsQuantity()
        {
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            int water = OperationScreens.Row(_app.Screen, "Sparkling water 1.5 l");
            OperationScreens.TypeQuantity(_app, "Sparkling water 1.5 l", "5");

            _app.Do("click btnMore#" + water);
            Screens.Settle(_app);
            Assert.Equal("TakeOrderProductActivity", _app.Activity);
            string details = _app.Screen;
            Assert.Contains("Code | BV001", details);
            Assert.Contains("\"5 box\"", details);
            Assert.Contains("22.000%", details);

            _app.Do("type \"" + AppFixture.Text("CommonTexts_Quantity") + ":\" 6");
            _app.Do("back");
            Screens.Settle(_app);
            Assert.Equal("TakeOrderActivity", _app.Activity);
            string products = _app.Screen;
            Assert.Equal("6 box", OperationScreens.Quantity(products, "Sparkling water 1.5 l"));
            // 36 bottles at the customer's own price 0.42.
            Assert.Contains("[OperationFooter_lblMainValue] AppCompatTextView \"15.12 EUR\"", products);
            OperationScreens.Leave(_app);
        }

        [Fact]
        public void TheHeaderOffersTheCustomersPaymentAndTheDepotAndAnEmptyOrderHasNoPreview()
        {
            string header = _app.Screen;
            Assert.Contains("Harbour Street 4 (back door)", header);
            Assert.Contains("Central depot", header);
            // The header's global discounts of the customer's channel.
            Assert.Contains("Loyal shop discount", header);

            // An order without lines has nothing to preview: the app says so and stays.
            string answer = _app.Do("menu " + AppFixture.Text("Operations_OrderPreview")) + _app.Do("wait 5");
            Assert.Contains("toast: " + AppFixture.Text("Operations_NoOrderToPreview"), answer);
            Assert.Equal("TakeOrderActivity", _app.Activity);
            OperationScreens.Leave(_app);
        }

        [Fact]
        public void AnUnpinnedTotalLeavesTheFooterAndANextVisitSwitchedOffIsNotPlanned()
        {
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            OperationScreens.TypeQuantity(_app, "Sparkling water 1.5 l", "5");
            // A tap on a total pins it in the footer's summary, a second tap takes it away.
            _app.Do("click OperationFooter_lblMainValue");
            Assert.Contains("12.60 EUR", ActiveTotal());
            _app.Do("click OperationFooter_lblMainValue");
            Assert.DoesNotContain("EUR", ActiveTotal());
            OperationScreens.Leave(_app);

            // The visit's next visit, switched off and saved: the visit ends with none.
            _app.Do("menu NavigationAction_NextVisit");
            Screens.Settle(_app);
            _app.Do("check nextVisitView_AllowNextVisitSwitch off");
            _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            Screens.Settle(_app);
            _app.BackToMain();
            object nextVisit = _app.DeviceQuery("SELECT [NextVisit] FROM [_Visits] WHERE [CustomerID] = 101 AND date([Date]) = date('now', 'localtime')").Single()[0];
            Assert.True(nextVisit == null || nextVisit is DBNull);
        }

        private string ActiveTotal()
        {
            return _app.Screen.Split('\n').Single(l => l.Contains("[OperationFooter_lblActiveTotal]"));
        }
    }
}
