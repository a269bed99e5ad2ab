using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Targets;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 22: targets, a target's details (chart, best performers), its customers. The drawer
    /// offers targets only with the targets feature licensed, so the list is opened directly.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class TargetTests
    {
        private readonly AppFixture _app;

        public TargetTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void ATargetShowsItsProgressAndBestPerformers()
        {
            _app.Do(Screens.Open("Targets.TargetsActivity", "TargetsViewProxy"));
            string screen = _app.Screen;
            Assert.Contains("rows 0-2 of 3", screen);
            Assert.Contains("Monthly sales", screen);
            // The day's share of what is left: 3,650 EUR over the 12 remaining days.
            Assert.Contains("day: 304.17 EUR", screen);

            // Monthly sales: 2,350 of 6,000 EUR.
            _app.Do("click btn_more#1");
            Screens.Settle(_app);
            Assert.Equal("TargetDetailsActivity", _app.Activity);
            screen = _app.Screen;
            Assert.Contains("Monthly sales", screen);
            Assert.Contains("6,000.00 EUR", screen);
            Assert.Contains("3,650.00 EUR", screen);
            Assert.Contains("39.17%", screen);

            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("ProgressBar (39/100)", _app.Screen);

            _app.Do("pick tabLayout 2");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("1. Nina Ostra", screen);
            Assert.Contains("2. Dario Vell", screen);

            // The visit's dashboard opens the list for its customer: a target whose customer set
            // is not on the tablet is listed as one that is not the customer's.
            _app.DeviceExecute("UPDATE [_Targets] SET [CustomerExpressionID] = 99 WHERE [ID] = 3");
            try
            {
                _app.BackToMain();
                Presenting.Show<ITargetsView>(_app, view => view.CustomerID = 101, PredefinedButtons.Back);
                Assert.Contains("rows 0-2 of 3", _app.Screen);
            }
            finally
            {
                _app.DeviceExecute("UPDATE [_Targets] SET [CustomerExpressionID] = 1 WHERE [ID] = 3");
            }
        }

        [Fact]
        public void TheCustomersOfATargetCanHideThoseThatReachedIt()
        {
            _app.Do(Screens.Open("Targets.TargetsActivity", "TargetsViewProxy"));
            _app.Do("click btn_more#2");
            Screens.Settle(_app);
            Assert.Contains("Shops buying snacks", _app.Screen);
            _app.Do("click \"All shops\"");
            Screens.Settle(_app);
            Assert.Equal("TargetCustomerExpressionActivity", _app.Activity);
            Assert.Contains("rows 0-4 of 5", _app.Screen);
            Assert.Contains("Lowmere Cafe", _app.Screen);

            // Lowmere Cafe reached the target: excluding those leaves the other four.
            _app.Do("click headerFilterButton");
            Screens.Settle(_app);
            string screen = _app.Screen;
            Assert.Contains("rows 0-3 of 4", screen);
            Assert.DoesNotContain("Lowmere Cafe", screen);
        }
    }
}
