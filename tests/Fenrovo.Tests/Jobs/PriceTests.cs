using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 14: prices. The dashboard's Promotions and Exchange rates entries need the sales
    /// licence's promotions and currency-prices features, which no data supplies, so the test hands
    /// the main screen those entries as a tap on their cards would. Mark-out discounts appear only
    /// while finalizing a document of a customer whose discounts are revealed, a right of the same
    /// licence.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PriceTests
    {
        private readonly AppFixture _app;

        public PriceTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void ThePromotionsListShowsTheRunningPromotionsWithConditionsAndBonuses()
        {
            OperationScreens.NavigateMain(_app, "Promotions");
            Assert.Equal("PromotionsActivity", _app.Activity);
            string list = _app.Screen;
            Assert.Contains("rows 0-2 of 3", list);
            Assert.Contains("Buy 10 boxes of water, get 1 free", list);
            // The summer promotion ended ten days ago.
            Assert.DoesNotContain("Summer juice promotion", list);
            // 12 of the water promotion's 100 were granted; a promotion without a stock shows none.
            Assert.Matches(@"Available: \s*88 \| Granted: \s*12 \| Stock: \s*100", RowText(list, "Buy 10 boxes of water, get 1 free"));
            Assert.DoesNotContain("Stock", RowText(list, "Cafe pack: capsules with a box of cola"));

            _app.Do("click btnMore#" + OperationScreens.Row(list, "Buy 10 boxes of water, get 1 free"));
            string details = _app.Screen;
            Assert.Contains("Winter promotion", details);
            Assert.Contains("10 box x Sparkling water 1.5 l", details);
            Assert.Contains("1 box x Sparkling water 1.5 l", details);

            // The search finds a promotion by its code.
            _app.Do("menu Search");
            _app.Do("type search_src_text PR-SNACK");
            Screens.Settle(_app);
            string found = _app.Screen;
            Assert.Contains("Snacks over 50 EUR: 5 % off", found);
            Assert.DoesNotContain("Cafe pack", found);

            // Its bonus is the 5 % its name tells.
            _app.Do("click btnMore#0");
            Assert.Contains("5.000% x Snacks", _app.Screen);
        }

        [Fact]
        public void TheExchangeRatesFollowTheChosenBankAndDate()
        {
            OperationScreens.NavigateMain(_app, "ExchangeRates");
            Assert.Equal("ExchangeRatesActivity", _app.Activity);
            // Today's rates of the first bank.
            string rates = _app.Screen;
            Assert.Contains("GBP | Pound Sterling | 1.1688 EUR", rates);
            Assert.Contains("USD | US Dollar | 0.9241 EUR", rates);

            // The other bank's rates of today.
            _app.Do("pick detail_item_editor#1 1");
            Screens.Settle(_app);
            rates = _app.Screen;
            Assert.Contains("GBP | Pound Sterling | 1.1675 EUR", rates);
            Assert.Contains("USD | US Dollar | 0.9250 EUR", rates);

            // The first bank two days ago knew only the dollar.
            _app.Do("pick detail_item_editor#1 0");
            _app.Do("pick detail_item_editor 2");
            Screens.Settle(_app);
            rates = _app.Screen;
            Assert.Contains("USD | US Dollar | 0.9215 EUR", rates);
            Assert.DoesNotContain("GBP", rates);
        }

        /// <summary>A list row's text, up to its first button.</summary>
        private static string RowText(string screen, string name)
        {
            int start = screen.IndexOf(": " + name, StringComparison.Ordinal);
            return screen.Substring(start, screen.IndexOf("[btnMore]", start, StringComparison.Ordinal) - start);
        }
    }
}
