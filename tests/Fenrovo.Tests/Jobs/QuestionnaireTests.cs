using System;
using System.IO;
using System.Linq;
using Android.Hosting;
using Fenrovo.Taltedex.Questionnaires;
using SkiaSharp;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 17: questionnaires during a visit (fill in, packs, product info, KPIs and the history).
    /// The visit's menu offers them only with merchandising licensed, so the screens are opened
    /// directly, from the visit at Corner Market Brenton (customer 101), with the customer the
    /// visit would hand them.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class QuestionnaireTests
    {
        private readonly AppFixture _app;

        public QuestionnaireTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);
        }

        [Fact]
        public void FillInTheShelfCheck()
        {
            OpenQuestionnaires();
            Assert.Contains("Which of our products are on the shelf", _app.Screen);

            _app.Do("click \"Which of our products are on the shelf\"");
            _app.Do("click \"" + AppFixture.Text("Questionnaires_EditQuestionnaire") + "\"");
            VisitScreens.Settle(_app);
            Assert.Equal("QuestionnaireActivity", _app.Activity);
            // The root group lists its two shelves; the beverages shelf holds the questions.
            string screen = _app.Screen;
            Assert.Contains("Beverages shelf", screen);
            Assert.Contains("Snacks shelf", screen);
            // A long press selects a shelf in the action bar; a second one unselects it and ends
            // the bar.
            LongPress("Snacks shelf");
            Assert.Contains("action mode \"1 selected\"", _app.Screen);
            LongPress("Snacks shelf");
            Assert.DoesNotContain("action mode", _app.Screen);
            _app.Do("click \"Beverages shelf\"");
            VisitScreens.Settle(_app);
            Assert.Contains("Rival listed", _app.Screen);

            // Yes / No answers are radio buttons; the facings an up/down number.
            _app.Do("pick GroupCompoundButtons#3 0");
            _app.Do("type EditTextWidget 6");
            _app.Do("back");
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);

            Assert.Equal("1", Answer(1, 24));
            Assert.Equal("6", Answer(1, 6));
        }

        [Fact]
        public void TheShelfPackAnswersAProductInEachQuestionnaire()
        {
            OpenQuestionnaires();
            // The Shelf category's row comes first and edits its questionnaires together.
            _app.Do("pick recyclerView 0");
            _app.Do("click \"" + AppFixture.Text("Questionnaires_EditQuestionnaire") + "\"");
            VisitScreens.Settle(_app);
            Assert.Equal("QuestionnairePackActivity", _app.Activity);
            LongPress("Snacks shelf");
            Assert.Contains("action mode \"1 selected\"", _app.Screen);
            LongPress("Snacks shelf");
            Assert.DoesNotContain("action mode", _app.Screen);
            _app.Do("click \"Beverages shelf\"");
            VisitScreens.Settle(_app);
            _app.Do("click \"Water listed\"");
            VisitScreens.Settle(_app);
            // One row per questionnaire that asks about the water.
            string screen = _app.Screen;
            Assert.Contains("OOS", screen);
            Assert.Contains("Prices", screen);

            _app.Do("pick GroupCompoundButtons#1 1");
            _app.Do("type EditTextWidget 0.61");
            _app.Do("back");
            _app.Do("back");
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);

            // "No" is answer 2; a price is kept in hundredths.
            Assert.Equal("2", Answer(2, 7));
            Assert.Equal("61", Answer(3, 9));
        }

        [Fact]
        public void TheKPIsCountTheVisitsAnswers()
        {
            OpenQuestionnaires();
            _app.Do("click \"Which of our products are on the shelf\"");
            _app.Do("click \"" + AppFixture.Text("Questionnaires_EditQuestionnaire") + "\"");
            VisitScreens.Settle(_app);
            _app.Do("click \"Beverages shelf\"");
            VisitScreens.Settle(_app);
            // Water and juice yes, cola no; the snacks keep the last visit's yes.
            _app.Do("pick GroupCompoundButtons#0 0");
            _app.Do("pick GroupCompoundButtons#1 0");
            _app.Do("pick GroupCompoundButtons#2 1");
            _app.Do("back");
            _app.Do("back");
            VisitScreens.Settle(_app);

            _app.Do(VisitScreens.Open("Questionnaires.KPIs.KPIsActivity", "Questionnaires.KPIs.KPIsViewProxy", "'CustomerID':101"));
            VisitScreens.Settle(_app);
            // KPI 1 = listed products / asked products = 4 / 5; the customer's objective is 100 %
            // for 30 points, so 80 % of them is the bonus.
            string row = _app.Screen.Split('\n').Single(l => l.Contains("Products on the shelf"));
            Assert.Contains("80.00%", row);
            Assert.Contains("100.00%", row);
            Assert.Contains("24.00", row);
        }

        [Fact]
        public void ProductInfoOfAScannedProductKeepsADecimalTypedDigitByDigit()
        {
            _app.Do(VisitScreens.Open("Questionnaires.ProductsCollectQRActivity", "Questionnaires.ProductsCollectQRViewProxy", VisitScreens.Customer));
            VisitScreens.Settle(_app);

            // In barcode mode the scanner reads the water's barcode and the list finds it.
            string picture = Path.Combine(_app.Folder, "water-barcode.png");
            WriteBarcode("8000000000011", picture);
            Device.Inputs["barcode"] = picture;
            try
            {
                _app.Do("click barcode_btn");
                System.Threading.Thread.Sleep(1000);
                VisitScreens.Settle(_app);
            }
            finally
            {
                Device.Inputs.Remove("barcode");
            }
            string screen = _app.Screen;
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("Sparkling water 1.5 l", screen);
            _app.Do("pick recyclerView 0");
            VisitScreens.Settle(_app);
            Assert.Equal("ProductCollectQRDetailsActivity", _app.Activity);

            // Each key goes to the item as it is typed: "0." is not rewritten to "0.00".
            _app.Do("type \"Shelf price\" 0.65");
            _app.Do("type Facings 5");
            Assert.Contains("\"0.65\"", _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            VisitScreens.Settle(_app);
            Assert.Contains("Shelf price: 0.65", _app.Screen);

            var prices = _app.DeviceQuery("SELECT PR.[Response] FROM [_ProductResults] PR INNER JOIN [_ProductInfoResults] R ON R.[ID] = PR.[ProductInfoResultID] WHERE R.[ID] < 0 AND R.[ProductInfoID] = 1 AND PR.[ProductID] = 1");
            Assert.Equal("65", (string)prices.Single()[0]);
        }

        [Fact]
        public void TheChecklistsHistoryShowsItsChoiceQuestions()
        {
            _app.Do(VisitScreens.Open("Questionnaires.QuestionnairesActivity", "Questionnaires.QuestionnairesViewProxy", VisitScreens.Customer));
            _app.Do("pick tabLayout 1");
            VisitScreens.Settle(_app);
            _app.Do("click Checklist");
            VisitScreens.Settle(_app);
            Assert.Equal("QuestionnaireActivity", _app.Activity);
            _app.Do("click Inside");
            VisitScreens.Settle(_app);

            // "Which materials are up?" takes several answers: check boxes, two of them checked.
            var checks = Screens.FindViews<QuestionGroupChecks>().ToList();
            Assert.Single(checks);
            var boxes = Screens.FindViews<Android.Widget.CheckBox>().Where(c => IsIn(c, checks[0])).ToList();
            Assert.Equal(3, boxes.Count);
            Assert.Equal(2, boxes.Count(c => c.Checked));
            Assert.Contains("Shelf was moved next to the till", _app.Screen);
        }

        /// <summary>A picture of a Code 128 barcode, as the scanner's camera sees it.</summary>
        private static void WriteBarcode(string text, string path)
        {
            var writer = new ZXing.BarcodeWriterPixelData
            {
                Format = ZXing.BarcodeFormat.CODE_128,
                Options = new ZXing.Common.EncodingOptions { Width = 400, Height = 120, Margin = 20 }
            };
            ZXing.Rendering.PixelData pixels = writer.Write(text);
            using (var bitmap = new SKBitmap(new SKImageInfo(pixels.Width, pixels.Height, SKColorType.Bgra8888, SKAlphaType.Premul)))
            {
                System.Runtime.InteropServices.Marshal.Copy(pixels.Pixels, 0, bitmap.GetPixels(), pixels.Pixels.Length);
                using (SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                    File.WriteAllBytes(path, data.ToArray());
            }
        }

        private void OpenQuestionnaires()
        {
            _app.Do(VisitScreens.Open("Questionnaires.FillQuestionnairesListActivity", "Questionnaires.FillQuestionnairesListViewProxy", VisitScreens.Customer + ",'CurrentEmployeeID':1"));
            VisitScreens.Settle(_app);
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);
        }

        /// <summary>The answer of the current visit's result of a questionnaire to a question.</summary>
        private string Answer(int questionnaireID, int questionID)
        {
            var rows = _app.DeviceQuery($"SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[ID] < 0 AND R.[QuestionnaireID] = {questionnaireID} AND QR.[QuestionID] = {questionID}");
            return (string)rows.Single()[0];
        }

        /// <summary>A long press on the shown list row that holds the text, as a finger gives it.</summary>
        private void LongPress(string text)
        {
            Android.Views.View row = Screens.FindViews<Android.Widget.TextView>().First(t => t.IsShown && t.Text == text);
            while (!(row.Parent is Android.Support.V7.Widget.RecyclerView))
                row = (Android.Views.View)row.Parent;
            ((row as Fenrovo.CompactFramework.UI.Layouts.SwipeRevealLayout)?.MainView ?? row).PerformLongClick();
            _app.Do("wait 1");
        }

        private static bool IsIn(Android.Views.View view, Android.Views.View group)
        {
            for (var parent = view.Parent as Android.Views.View; parent != null; parent = parent.Parent as Android.Views.View)
            {
                if (parent == group)
                    return true;
            }
            return false;
        }
    }

    /// <summary>The visit the merchandising screens belong to, and how a person opens them.</summary>
    internal static class VisitScreens
    {
        /// <summary>The view proxy property of the visit's customer, Corner Market Brenton.</summary>
        internal const string Customer = "'SelectedCustomer':{'_businessObjectType':'Fenrovo.Taltedex.Business.Model.Customers.Customer, Fenrovo.Taltedex.Business','_businessObject':{'_id':101,'_name':'Corner Market Brenton','_ownerID':101}}";

        /// <summary>
        /// Customers, Monday's route, Corner Market Brenton, Start visit (Enter visit once it was
        /// visited today): the visit's dashboard.
        /// </summary>
        internal static void StartVisit(AppFixture app)
        {
            app.Do("click Customers");
            Settle(app);
            if (app.Screen.Contains("dialog: "))
                app.Do("click Button2");
            app.Do("pick tabLayout 0");
            Settle(app);
            app.Do("click \"Corner Market Brenton\"");
            // The row's first action starts the visit (or enters it again once visited today).
            string customerRow = app.Screen.Split('\n').First(l => l.Contains("row ") && l.Contains("Corner Market Brenton")).Trim();
            int row = int.Parse(customerRow.Substring(4, customerRow.IndexOf(':') - 4));
            app.Do("pick recyclerView " + (row + 1));
            Settle(app);
            Assert.Equal("CustomerInfoActivity", app.Activity);
        }

        /// <summary>
        /// The host command that opens a screen with a new presenter, its view proxy carrying
        /// what the screen's caller would give it (JSON properties, e.g. <see cref="Customer"/>).
        /// </summary>
        internal static string Open(string activity, string proxy, string properties)
        {
            return $"open Fenrovo.Taltedex.{activity} \"ViewProxy={{'$type':'Fenrovo.Taltedex.{proxy}, Fenrovo.Taltedex','$object':{{'ViewType':'Fenrovo.Taltedex.{activity}, Fenrovo.Taltedex',{properties}}}}}\"";
        }

        internal static void Settle(AppFixture app)
        {
            Screens.Settle(app);
        }

        /// <summary>The ID of today's visit at Corner Market Brenton, the server's once a sync took it.</summary>
        internal static long VisitID(AppFixture app)
        {
            return Convert.ToInt64(app.DeviceQuery("SELECT [ID] FROM [_Visits] WHERE [CustomerID] = 101 AND date([Date]) = date('now', 'localtime')").Single()[0]);
        }
    }
}
