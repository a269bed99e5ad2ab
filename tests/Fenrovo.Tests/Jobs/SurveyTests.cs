using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 18: surveys during a visit (fill in the general questions and the products, the list
    /// of surveys). The visit offers them only with merchandising licensed, so the screens are
    /// opened directly from the visit at Corner Market Brenton.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SurveyTests
    {
        private readonly AppFixture _app;

        public SurveyTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);
        }

        [Fact]
        public void FillInASurveyAndFindItInTodaysSurveys()
        {
            _app.Do(VisitScreens.Open("Surveys.FillSurveysActivity", "Surveys.FillSurveysViewProxy", VisitScreens.Customer));
            VisitScreens.Settle(_app);
            _app.Do("pick tabLayout 0");
            VisitScreens.Settle(_app);
            _app.Do("check detail_item_editor#0 on");
            _app.Do("type \"How many rival brands are on the shelf?\" 3");
            _app.Do("type \"Lowest rival water price\" 0.49");
            _app.Do("pick detail_item_editor 2");

            // The products tab takes the stock and the price the agent counts on the shelf.
            _app.Do("pick tabLayout 1");
            VisitScreens.Settle(_app);
            int water = ProductRow("Sparkling water 1.5 l");
            _app.Do($"type Stock#{water} 14");
            _app.Do($"type Price#{water} 0.62");
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);

            // A check box is kept as 1, a decimal in hundredths, a list answer by its ID.
            long visit = VisitScreens.VisitID(_app);
            var general = _app.DeviceQuery("SELECT [QuestionID], [Answer] FROM [_GeneralSurvey] WHERE [VisitID] = " + visit + " ORDER BY [QuestionID]")
                .ToDictionary(r => Convert.ToInt32(r[0]), r => (string)r[1]);
            Assert.Equal("1", general[1]);
            Assert.Equal("3", general[2]);
            Assert.Equal("49", general[3]);
            Assert.Equal("2", general[5]);
            Assert.Equal(14m, Convert.ToDecimal(_app.DeviceQuery("SELECT [Quantity] FROM [_StockSurvey] WHERE [VisitID] = " + visit + " AND [ProductID] = 1").Single()[0]));
            Assert.Equal(0.62m, Convert.ToDecimal(_app.DeviceQuery("SELECT [Price] FROM [_PriceSurvey] WHERE [VisitID] = " + visit + " AND [ProductID] = 1").Single()[0]));

            // Today's surveys list the visit once per kind of survey, the general one included.
            _app.Do(VisitScreens.Open("Surveys.SurveysActivity", "Surveys.SurveysViewProxy", VisitScreens.Customer));
            VisitScreens.Settle(_app);
            string screen = _app.Screen;
            Assert.Contains(AppFixture.Text("Surveys_GeneralSurvey"), screen);
            Assert.Contains(AppFixture.Text("Surveys_StockSurvey"), screen);
            Assert.Contains(AppFixture.Text("Surveys_PriceSurvey"), screen);
        }

        /// <summary>The list position of a product's row on the survey's products tab.</summary>
        private int ProductRow(string name)
        {
            var rows = _app.Screen.Split('\n').Where(l => l.TrimStart().StartsWith("row ", StringComparison.Ordinal)).ToList();
            string line = rows.First(l => l.Contains(name));
            string number = line.TrimStart().Substring(4, line.TrimStart().IndexOf(':') - 4);
            return int.Parse(number);
        }
    }
}
