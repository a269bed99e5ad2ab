using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Hosting;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Questionnaires;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 17's IR pictures per picture set: the shelf photo questionnaire's action (licensed, so
    /// handed to its presenter as a tap on it would) opens the IR pictures screen, whose pending
    /// row takes a set with the Fenrovo detector (IRCamera 'fenrovo', as the data gives it). The
    /// detector sends the session the test writes, as a person running the host names one with
    /// --ir: one scene, one photo, the water (an app product) and a product the app doesn't know.
    /// The Shelf pack's IR photo (licensed too) opens the IR pictures the same way with the
    /// camera's picture (--camera).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class IRPicturesTests : IDisposable
    {
        private readonly AppFixture _app;

        public IRPicturesTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);

            string folder = Path.Combine(_app.Folder, "ir-set");
            Directory.CreateDirectory(folder);
            PictureTests.WriteShelfPicture(Path.Combine(folder, "shelf.jpg"));
            string session = Path.Combine(folder, "session.json");
            File.WriteAllText(session, ("{'sessionId':'IR-SET-1','customerId':'101','userId':'1','status':'OK','scenes':[{"
                + "'photos':[{'fileCreationDate':1765000000000,'horizontalIndex':0,'verticalIndex':0,'photoPath':'shelf.jpg'}],"
                + "'recognizedProducts':[{'productId':1,'productName':'Sparkling water 1.5 l','facingCount':4,'skuCount':1},"
                + "{'productId':9001,'productName':'Unknown rival can','facingCount':2,'skuCount':1}]}]}").Replace('\'', '"'));
            Device.Inputs["ir"] = session;
            Device.Inputs["camera"] = Path.Combine(folder, "shelf.jpg");
        }

        public void Dispose()
        {
            Device.Inputs.Remove("ir");
            Device.Inputs.Remove("camera");
        }

        [Fact]
        public void TheShelfPhotosIRPictureSetIsStoredListedAndAnswersTheQuestionnaire()
        {
            OpenIRPictures();
            string pending = AppFixture.Text("Pictures_PictureInPending");
            int row = ProductTests.RowTexts(_app.Screen).FindIndex(r => r.Contains(pending));
            Assert.True(row >= 0, _app.Screen);
            byte number = (byte)(row + 1);

            // The pending row takes the set: the session's JSON, photo and thumbnail, the set's
            // result and its link to the questionnaire are stored under its number.
            _app.Do("pick recyclerView " + row);
            VisitScreens.Settle(_app);
            Assert.Equal("IRPictures2Activity", _app.Activity);
            string taken = ProductTests.RowTexts(_app.Screen)[row];
            Assert.Contains("Shelf photo", taken);
            Assert.DoesNotContain(pending, taken);
            long visit = VisitScreens.VisitID(_app);
            string pictures = Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pictures");
            string photo = $"{{1}}{{101}}{{{DateTime.Today:ddMMyyyy}}}{{IR00}}{{5}}{{Dario Vell}}{{Corner Market Brenton}}{number}.jpg";
            Assert.True(File.Exists(Path.Combine(pictures, photo)), photo);
            Assert.True(File.Exists(Path.Combine(pictures, "Thumbs", photo)), photo);
            Assert.Contains("IR-SET-1", File.ReadAllText(Path.Combine(pictures, $"{{1}}{{101}}{{{DateTime.Today:ddMMyyyy}}}{{5}}_IR_Result{number}.json")));
            Assert.Contains("IR-SET-1", (string)_app.DeviceQuery($"SELECT [JSONResult] FROM [_TJSONResultsIR] WHERE [CustomerID] = 101 AND date([Date]) = date('now', 'localtime') AND [Context] = '5#{number}'").Single()[0]);
            Assert.Equal(5L, Convert.ToInt64(_app.DeviceQuery($"SELECT [QuestionnaireID] FROM [_VisitIRQuestionnaireLinks] WHERE [VisitID] = {visit} AND [PictureNo] = {number} AND [Delete] = 0").Single()[0]));
            Assert.Equal(6L, Result(visit, number)); // Accepted: to be processed when the screen saves

            // Its info lists the recognised products, the water with the questionnaire it answers.
            _app.Do("click " + AppFixture.Text("ProductInfo_QProductInfoPlural") + "#" + row);
            VisitScreens.Settle(_app);
            Assert.Equal("ProductResultsIRActivity", _app.Activity);
            var products = ProductTests.RowTexts(_app.Screen);
            Assert.Contains(products, r => r.Contains("Sparkling water 1.5 l") && r.Contains("Photo"));
            Assert.Contains(products, r => r.Contains("Unknown rival can") && !r.Contains("Photo"));
            _app.Do("back");
            VisitScreens.Settle(_app);

            // Leaving the screen saves: the products once more, then the water's presence answers
            // the questionnaire and the set is submitted.
            _app.Do("menu home");
            VisitScreens.Settle(_app);
            Assert.Equal("ProductResultsIRActivity", _app.Activity);
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.Contains("Chestionarul a fost actualizat.", _app.Screen);
            _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Equal("QuestionnaireActivity", _app.Activity);
            Assert.Equal(7L, Result(visit, number));
            Assert.Equal("11", Answer(visit, 19)); // Present
            Assert.Null(Answer(visit, 20)); // the cola wasn't on the photo

            // Deleting the set frees its row and takes its answer back when the screen saves.
            OpenIRPictures();
            _app.Do("click " + AppFixture.Text("CommonTexts_Delete") + "#" + row);
            _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Contains(pending, ProductTests.RowTexts(_app.Screen)[row]);
            Assert.False(File.Exists(Path.Combine(pictures, photo)));
            Assert.Empty(_app.DeviceQuery($"SELECT 1 FROM [_VisitIRPictureResults] WHERE [VisitID] = {visit} AND [PictureNo] = {number} AND [Delete] = 0"));
            _app.Do("menu home");
            VisitScreens.Settle(_app);
            _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Equal("QuestionnaireActivity", _app.Activity);
            Assert.Null(Answer(visit, 19));
        }

        [Fact]
        public void ThePacksIRPhotoIsTakenForTheChosenQuestionnaire()
        {
            // The Shelf pack holds the shelf photo questionnaire; its IR photo item (licensed)
            // opens the IR pictures with the pack's IR questionnaires, as TakeIRPhotos does.
            _app.Do(VisitScreens.Open("Questionnaires.FillQuestionnairesListActivity", "Questionnaires.FillQuestionnairesListViewProxy", VisitScreens.Customer + ",'CurrentEmployeeID':1"));
            VisitScreens.Settle(_app);
            _app.Do("pick recyclerView 0");
            _app.Do("click \"" + AppFixture.Text("Questionnaires_EditQuestionnaire") + "\"");
            VisitScreens.Settle(_app);
            Assert.Equal("QuestionnairePackActivity", _app.Activity);
            Presenting.Show<IIRPicturesView>(_app, v =>
            {
                v.PictureContextInfo = new IRPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo, Customer.GetByID(101), DateTime.Today, null) { AllowTakePicture = true };
                v.IRQuestionnaireIDs = new List<int> { 5 };
            });
            Assert.Equal("IRPicturesActivity", _app.Activity);
            int row = ProductTests.RowTexts(_app.Screen).FindIndex(r => r.Contains(AppFixture.Text("Pictures_PictureInPending")));
            Assert.True(row >= 0, _app.Screen);

            // The pending row asks which questionnaire the photo is for, then the camera takes it.
            _app.Do("pick recyclerView " + row);
            VisitScreens.Settle(_app);
            Assert.Equal("ChooseQuestionnairesActivity", _app.Activity);
            _app.Do("check list_row_checkbox#0 on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            VisitScreens.Settle(_app);
            for (int i = 0; i < 3 && _app.Activity != "IRPicturesActivity"; i++)
            {
                _app.Do("menu home");
                VisitScreens.Settle(_app);
            }
            Assert.Equal("IRPicturesActivity", _app.Activity);
            Assert.Contains("Shelf photo", ProductTests.RowTexts(_app.Screen)[row]);
            long visit = VisitScreens.VisitID(_app);
            string photo = $"{{1}}{{101}}{{{DateTime.Today:ddMMyyyy}}}{{IR00}}{{5}}{{Dario Vell}}{{Corner Market Brenton}}{row + 1}.jpg";
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pictures", photo)), photo);
            Assert.Equal(4L, Result(visit, (byte)(row + 1))); // Pending
            Assert.Equal(5L, Convert.ToInt64(_app.DeviceQuery($"SELECT [QuestionnaireID] FROM [_VisitIRQuestionnaireLinks] WHERE [VisitID] = {visit} AND [PictureNo] = {row + 1} AND [Delete] = 0").Single()[0]));

            // Once the visit ended, the IR pictures of Lowmere Cafe, not visited today, list their
            // empty slots on both screens; a tap on one that can't be taken does nothing.
            _app.BackToMain();
            var lowmere = new IRPictureContextInfo(ApplicationContext.Current.CurrentEmployeeInfo, Customer.GetByID(103), DateTime.Today, new List<int> { 5 });
            Presenting.Show<IIRPictures2View>(_app, v =>
            {
                v.PictureContextInfo = lowmere;
                v.IRQuestionnaireIDs = v.SelectedQuestionnaireIDs = new List<int> { 5 };
            });
            Assert.Equal("IRPictures2Activity", _app.Activity);
            Assert.DoesNotContain("dialog: ", _app.Screen);
            Assert.Contains(AppFixture.Text("Pictures_PictureUnavailable"), ProductTests.RowTexts(_app.Screen)[1]);
            _app.Do("pick recyclerView 1");
            VisitScreens.Settle(_app);
            Assert.DoesNotContain("dialog: ", _app.Screen);
            _app.Do("back");
            VisitScreens.Settle(_app);
            Presenting.Show<IIRPicturesView>(_app, v =>
            {
                v.PictureContextInfo = lowmere;
                v.IRQuestionnaireIDs = new List<int> { 5 };
            });
            Assert.Equal("IRPicturesActivity", _app.Activity);
            Assert.DoesNotContain("dialog: ", _app.Screen);
            Assert.Contains(AppFixture.Text("Pictures_PictureUnavailable"), ProductTests.RowTexts(_app.Screen)[1]);
        }

        /// <summary>
        /// The shelf photo questionnaire of the visit and its IR pictures action, as a tap on the
        /// action the licence shows does.
        /// </summary>
        private void OpenIRPictures()
        {
            if (_app.Activity != "QuestionnaireActivity")
            {
                _app.Do(VisitScreens.Open("Questionnaires.FillQuestionnairesListActivity", "Questionnaires.FillQuestionnairesListViewProxy", VisitScreens.Customer + ",'CurrentEmployeeID':1"));
                VisitScreens.Settle(_app);
                _app.Do("click \"Take a photo of the beverages shelf\"");
                _app.Do("click \"" + AppFixture.Text("Questionnaires_EditQuestionnaire") + "\"");
                VisitScreens.Settle(_app);
                Assert.Equal("QuestionnaireActivity", _app.Activity);
            }
            var questionnaire = (QuestionnaireFragment)((Android.Support.V4.App.FragmentActivity)ActivityManager.Top).SupportFragmentManager.Fragments.Single(f => f is QuestionnaireFragment);
            _ = questionnaire.HandleNavigationActionAsync(new NavigationAction("IRPictures", null));
            VisitScreens.Settle(_app);
            Assert.Equal("IRPictures2Activity", _app.Activity);
        }

        private long Result(long visit, byte number)
        {
            return Convert.ToInt64(_app.DeviceQuery($"SELECT [Result] FROM [_VisitIRPictureResults] WHERE [VisitID] = {visit} AND [PictureNo] = {number} AND [Delete] = 0").Single()[0]);
        }

        /// <summary>The visit's answer of the shelf photo questionnaire to a question, null when none.</summary>
        private string Answer(long visit, int questionID)
        {
            var rows = _app.DeviceQuery($"SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[VisitID] = {visit} AND R.[QuestionnaireID] = 5 AND QR.[QuestionID] = {questionID} AND QR.[Delete] = 0");
            return (string)rows.SingleOrDefault()?[0];
        }
    }
}
