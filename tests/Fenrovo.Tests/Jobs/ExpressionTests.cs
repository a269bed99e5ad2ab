using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 27: the expression editor, from a target's product set (targets are opened directly,
    /// their menu entry needing a licence).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ExpressionTests
    {
        private readonly AppFixture _app;

        public ExpressionTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void ATargetsProductSetListsItsProductsAndFindsOne()
        {
            _app.Do(Screens.Open("Targets.TargetsActivity", "TargetsViewProxy"));
            Screens.Settle(_app);
            // Beverages in boxes counts the products of the Beverages set.
            _app.Do("click btn_more#0");
            Screens.Settle(_app);
            Assert.Contains("Beverages in boxes", _app.Screen);
            _app.Do("click Beverages");
            Screens.Settle(_app);
            Assert.Equal("ExpressionActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("rows 0-3 of 4", screen);
            Assert.Contains("Sparkling water 1.5 l", screen);
            Assert.Contains("Cola 0.33 l can", screen);

            _app.Do("menu Search");
            _app.Do("type search_src_text cola");
            Screens.Settle(_app);
            screen = _app.Screen;
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("Cola 0.33 l can", screen);
        }
    }
}
