using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Hosting;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 17's image recognition: in a visit's questionnaires list, TakeIRPictures hands the visit
    /// to the recognition app (the data's IRCamera 'fenrovo': the detector) and takes back its
    /// session. The action is licensed (merchandising's IR pictures), so the test hands the list's
    /// presenter the action as a tap on it would; the detector answers with the session file the
    /// test writes, as a person running the host names one with --ir.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class IRTests : IDisposable
    {
        private readonly AppFixture _app;
        private readonly string _session;

        public IRTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);

            string folder = Path.Combine(_app.Folder, "ir");
            Directory.CreateDirectory(folder);
            PictureTests.WriteShelfPicture(Path.Combine(folder, "shelf1.jpg"));
            _session = Path.Combine(folder, "session.json");
            Device.Inputs["ir"] = _session;
        }

        public void Dispose()
        {
            Device.Inputs.Remove("ir");
        }

        [Fact]
        public void TheRecognisedShelfAnswersTheIRQuestionnaireAndIsSynced()
        {
            File.WriteAllText(_session, Shelf);
            var list = OpenQuestionnaires();
            var taking = list.PerformActionAsync(new NavigationAction("TakeIRPictures", null));
            VisitScreens.Settle(_app);

            // The products found, the water with the app's product it maps to.
            Assert.Equal("ProductResultsIRActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("Sparkling water 1.5 l", screen);
            Assert.Contains("Unknown bottle", screen);
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.True(taking.IsCompleted);
            Assert.False(taking.IsFaulted, taking.Exception?.ToString());
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);

            // The recognised water answers the IR questionnaires: present (answer 11) on the shelf
            // photo (5), its 4 facings on the shelf facings (8); the cola, not on the photo, and
            // the unknown product answer nothing. The visit has one recognition picture, linked to
            // both, its photo kept.
            long visit = VisitScreens.VisitID(_app);
            Assert.Equal("11", Answer(5, 19));
            Assert.Equal("4", Answer(8, 25));
            Assert.Empty(Answers(8, 26));
            Assert.Equal(1L, Scalar($"SELECT [IRPictures] FROM [_Visits] WHERE [ID] = {visit}"));
            Assert.Equal(1L, Scalar($"SELECT COUNT(*) FROM [_VisitIRPictureResults] WHERE [VisitID] = {visit} AND [PictureNo] = 1 AND [Delete] = 0"));
            Assert.Equal(2L, Scalar($"SELECT COUNT(*) FROM [_VisitIRQuestionnaireLinks] WHERE [VisitID] = {visit} AND [QuestionnaireID] IN (5, 8) AND [PictureNo] = 1 AND [Delete] = 0"));
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM [_TJSONResultsIR] WHERE [CustomerID] = 101 AND [Context] = '5_8'"));
            Assert.Single(Directory.GetFiles(Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pictures"), "*{IR00}{5, 8}*1.jpg"));
            Assert.True(Rows(list).Single(r => r.ID == 5).HasIrPicturesTaken);
            Assert.True(Rows(list).Single(r => r.ID == 8).HasIrPicturesTaken);

            // A sync takes them to the server.
            _app.Sync();
            visit = VisitScreens.VisitID(_app);
            Assert.Equal(1L, Convert.ToInt64(_app.ServerScalar("SELECT [IRPictures] FROM [_Visits] WHERE [ID] = @v", ("v", visit))));
            Assert.Equal(1L, Convert.ToInt64(_app.ServerScalar("SELECT COUNT(*) FROM [_VisitIRPictureResults] WHERE [VisitID] = @v AND [PictureNo] = 1", ("v", visit))));
            Assert.Equal(1L, Convert.ToInt64(_app.ServerScalar("SELECT COUNT(*) FROM [_VisitIRQuestionnaireLinks] WHERE [VisitID] = @v AND [QuestionnaireID] = 5", ("v", visit))));
            Assert.Equal("11", _app.ServerScalar("SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[VisitID] = @v AND QR.[QuestionID] = 19 AND QR.[IR] = 1", ("v", visit)));
            Assert.Equal("4", _app.ServerScalar("SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[VisitID] = @v AND QR.[QuestionID] = 25 AND QR.[IR] = 1", ("v", visit)));

            // An empty session takes the pictures back: no picture, no IR answer, the rows unmarked.
            File.WriteAllText(_session, "{\"sessionId\":\"s-101\",\"customerId\":\"101\",\"status\":\"RESULT_EMPTY\",\"scenes\":[]}");
            VisitScreens.StartVisit(_app);
            list = OpenQuestionnaires();
            Assert.True(Rows(list).Single(r => r.ID == 8).HasIrPicturesTaken);
            taking = list.PerformActionAsync(new NavigationAction("TakeIRPictures", null));
            VisitScreens.Settle(_app);
            Assert.True(taking.IsCompleted);
            Assert.False(taking.IsFaulted, taking.Exception?.ToString());
            Assert.Equal(0L, Scalar($"SELECT [IRPictures] FROM [_Visits] WHERE [ID] = {visit}"));
            Assert.Empty(Answers(5, 19));
            Assert.Empty(Answers(8, 25));
            Assert.False(Rows(list).Single(r => r.ID == 5).HasIrPicturesTaken);

            // The shelf taken again answers again the questionnaires that the empty session cleared.
            File.WriteAllText(_session, Shelf);
            taking = list.PerformActionAsync(new NavigationAction("TakeIRPictures", null));
            VisitScreens.Settle(_app);
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.False(taking.IsFaulted, taking.Exception?.ToString());
            Assert.Equal("11", Answer(5, 19));
            Assert.Equal("4", Answer(8, 25));
        }

        /// <summary>One scene, one photo; the water (product 1, trained) and a product the app doesn't know.</summary>
        private const string Shelf = "{\"sessionId\":\"s-101\",\"customerId\":\"101\",\"status\":\"OK\",\"scenes\":[{"
            + "\"photos\":[{\"photoPath\":\"shelf1.jpg\",\"photoCreationDate\":1765699200000,\"horizontalIndex\":0,\"verticalIndex\":0}],"
            + "\"recognizedProducts\":[{\"productId\":1,\"productName\":\"Water on the shelf\",\"facingCount\":4,\"skuCount\":1},"
            + "{\"productId\":9001,\"productName\":\"Unknown bottle\",\"facingCount\":2,\"skuCount\":1}]}]}";

        private FillQuestionnairesListPresenter OpenQuestionnaires()
        {
            _app.Do(VisitScreens.Open("Questionnaires.FillQuestionnairesListActivity", "Questionnaires.FillQuestionnairesListViewProxy", VisitScreens.Customer + ",'CurrentEmployeeID':1"));
            VisitScreens.Settle(_app);
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);
            var activity = (Android.Support.V4.App.FragmentActivity)ActivityManager.Top;
            return ((Fenrovo.Taltedex.Questionnaires.FillQuestionnairesListFragment)activity.SupportFragmentManager.FindFragmentByTag("FillQuestionnairesListFragment")).Presenter;
        }

        private static IEnumerable<QuestionnaireRowItem> Rows(FillQuestionnairesListPresenter list)
        {
            return (IEnumerable<QuestionnaireRowItem>)list.GetType()
                .GetProperty("Items", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(list);
        }

        private long Scalar(string sql)
        {
            return Convert.ToInt64(_app.DeviceQuery(sql).Single()[0]);
        }

        /// <summary>The IR answers of today's visit to a question of a questionnaire (not deleted, with a response).</summary>
        private List<string> Answers(int questionnaireID, int questionID)
        {
            return _app.DeviceQuery($"SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[VisitID] = {VisitScreens.VisitID(_app)} AND R.[QuestionnaireID] = {questionnaireID} AND QR.[QuestionID] = {questionID} AND QR.[IR] = 1 AND QR.[Delete] = 0 AND QR.[Response] <> ''")
                .Select(r => (string)r[0]).ToList();
        }

        private string Answer(int questionnaireID, int questionID)
        {
            return Answers(questionnaireID, questionID).Single();
        }
    }
}
