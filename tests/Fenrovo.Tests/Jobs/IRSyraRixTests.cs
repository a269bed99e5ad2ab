using System;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Hosting;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Questionnaires;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 17's image recognition through the SyraRix camera (the synced setting IRCamera, which
    /// the test sets to 'SyraRix' on the device and puts back): the visit's questionnaires list
    /// takes the camera's session (the host answers with the session file the test writes, as
    /// --ir does), stores it and fills the IR questionnaire (5, Shelf photo: water, product 1,
    /// is question 19). The list's TakeIRPictures action is licensed, so its presenter is handed
    /// the action, as a tap on it would; the photo-not-taken dialog opens from the list as a
    /// person opens it.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class IRSyraRixTests : IDisposable
    {
        private const string Broadcast = "com.ssbs.sw.ircamera.BROADCAST_SESSION_COMPLETED";
        private const string NoValidAnswer = "Nu s-a primit raspuns valabil de la preluarea fotografiilor. Reveniti la preluare fotografii.";
        private const string PhotosDeleted = "Pozele facute au fost sterse";

        private readonly AppFixture _app;
        private readonly string _folder;
        private readonly string _picture;

        public IRSyraRixTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);

            _folder = Path.Combine(_app.Folder, "ir");
            Directory.CreateDirectory(_folder);
            _picture = Path.Combine(_folder, "shelf.jpg");
            PictureTests.WriteShelfPicture(_picture);
            _app.UseCustomSetting("IRCamera", "SyraRix");
        }

        public void Dispose()
        {
            Device.Inputs.Remove("ir");
            _app.UseCustomSetting("IRCamera", "fenrovo");
        }

        [Fact]
        public void AnInProgressSessionIsTakenOnceTheCameraBroadcastsItCompletedAndAnEmptyOneClearsIt()
        {
            OpenQuestionnaires();

            // The camera answers "in progress" and broadcasts the completed session a moment later.
            TakeIRPictures(Session("RESULT_INPROGRESS", "shelf.jpg"), Session("RESULT_OK", _picture));
            Assert.Equal("IRSummaryResultsActivity", _app.Activity);
            string summary = _app.Screen;
            Assert.Contains("Sparkling water 1.5 l", summary);
            Assert.Contains("Unknown brand soda", summary);
            Assert.Contains("999", summary);
            _app.Do("back");
            VisitScreens.Settle(_app);
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);

            long visit = VisitScreens.VisitID(_app);
            Assert.Contains("RESULT_OK", Json());
            Assert.Equal(File.ReadAllBytes(_picture), File.ReadAllBytes(Photos().Single()));
            Assert.Equal(1L, Scalar($"SELECT COUNT(*) FROM [_VisitIRPictureResults] WHERE [VisitID] = {visit} AND [Delete] = 0"));
            Assert.Equal(1L, Scalar($"SELECT COUNT(*) FROM [_VisitIRQuestionnaireLinks] WHERE [VisitID] = {visit} AND [QuestionnaireID] = 5 AND [Delete] = 0"));
            Assert.Equal("", Scalar($"SELECT [IRComment] FROM [_Visits] WHERE [ID] = {visit}"));
            Assert.Equal(1L, Scalar($"SELECT [IRPictures] FROM [_Visits] WHERE [ID] = {visit}"));
            // The water is present (answer 11); the unknown product maps to none of the app's.
            Assert.Equal(new[] { "11" }, Answers(visit));
            // The facings questionnaire (8) takes the water's 4 facings as its integer answer (question 25) holds them.
            Assert.Equal("4", Scalar($"SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[VisitID] = {visit} AND R.[QuestionnaireID] = 8 AND QR.[QuestionID] = 25 AND QR.[Delete] = 0"));

            // Only "in progress", in the result and in the broadcast: nothing valid came back.
            TakeIRPictures(Session("RESULT_INPROGRESS", "shelf.jpg"));
            Assert.Contains(NoValidAnswer, _app.Screen);
            _app.Do("click Button1");
            Assert.Contains("RESULT_OK", Json());
            Assert.Equal(1L, Scalar($"SELECT [IRPictures] FROM [_Visits] WHERE [ID] = {visit}"));

            // An empty session: the photos were deleted in the camera, the visit's are cleared.
            TakeIRPictures(Session("RESULT_EMPTY", null));
            Assert.Contains(PhotosDeleted, _app.Screen);
            _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Contains("RESULT_EMPTY", Json());
            Assert.Empty(Photos());
            Assert.Equal(0L, Scalar($"SELECT COUNT(*) FROM [_VisitIRPictureResults] WHERE [VisitID] = {visit} AND [Delete] = 0"));
            Assert.Equal(DBNull.Value, Scalar($"SELECT [IRComment] FROM [_Visits] WHERE [ID] = {visit}"));
            Assert.Equal(0L, Scalar($"SELECT [IRPictures] FROM [_Visits] WHERE [ID] = {visit}"));
            Assert.Empty(Answers(visit));
        }

        [Fact]
        public void ThePhotoNotTakenDialogSetsTheVisitsIRComment()
        {
            OpenQuestionnaires();
            long visit = VisitScreens.VisitID(_app);
            // No decision yet: an empty session clears what an earlier one left.
            TakeIRPictures(Session("RESULT_EMPTY", null));
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Equal(DBNull.Value, Scalar($"SELECT [IRComment] FROM [_Visits] WHERE [ID] = {visit}"));

            // Opening the IR questionnaire first asks whether the photos will be taken.
            EditThePhotoQuestionnaire();
            Assert.Equal("ReasonPhotoNotTakenActivity", _app.Activity);
            Assert.Contains("[radioButton1] AppCompatRadioButton (on)", _app.Screen);
            Assert.Contains("[textViewComment] AppCompatEditText (disabled)", _app.Screen);
            // No: the reason is then mandatory.
            _app.Do("check radioButton2 on");
            Assert.Contains("[radioButton1] AppCompatRadioButton (off)", _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Contains("Motiv nepreluare fotografii este obligatoriu", _app.Screen);
            Assert.Equal("ReasonPhotoNotTakenActivity", _app.Activity);
            _app.Do("type textViewComment \"Shelf blocked by pallets\"");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            VisitScreens.Settle(_app);

            // The reason is the visit's IR comment and the questionnaire opens.
            Assert.Equal("QuestionnaireActivity", _app.Activity);
            Assert.Equal("Shelf blocked by pallets", Scalar($"SELECT [IRComment] FROM [_Visits] WHERE [ID] = {visit}"));
            Assert.NotEqual(DBNull.Value, Scalar($"SELECT [IRReasonID] FROM [_Visits] WHERE [ID] = {visit}"));
            _app.Do("back");
            VisitScreens.Settle(_app);

            // With a reason given the dialog is not asked again; an empty session clears it.
            EditThePhotoQuestionnaire();
            Assert.Equal("QuestionnaireActivity", _app.Activity);
            _app.Do("back");
            VisitScreens.Settle(_app);
            TakeIRPictures(Session("RESULT_EMPTY", null));
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Equal(DBNull.Value, Scalar($"SELECT [IRComment] FROM [_Visits] WHERE [ID] = {visit}"));
        }

        /// <summary>The Shelf photo row's Edit survey (the row shows its actions once tapped).</summary>
        private void EditThePhotoQuestionnaire()
        {
            string edit = AppFixture.Text("Questionnaires_EditQuestionnaire");
            if (!_app.Screen.Contains(edit))
                _app.Do("click Photo");
            _app.Do("click \"" + edit + "\"");
            VisitScreens.Settle(_app);
        }

        private void OpenQuestionnaires()
        {
            _app.Do(VisitScreens.Open("Questionnaires.FillQuestionnairesListActivity", "Questionnaires.FillQuestionnairesListViewProxy", VisitScreens.Customer + ",'CurrentEmployeeID':1"));
            VisitScreens.Settle(_app);
            Assert.Equal("FillQuestionnairesListActivity", _app.Activity);
            Assert.Contains("Take a photo of the beverages shelf", _app.Screen);
        }

        /// <summary>
        /// The list's TakeIRPictures action, the camera answering with the session (and, when
        /// given, broadcasting another before its own completion broadcast).
        /// </summary>
        private void TakeIRPictures(string session, string broadcast = null)
        {
            string file = Path.Combine(_folder, "session.json");
            File.WriteAllText(file, session);
            Device.Inputs["ir"] = file;
            var list = (FillQuestionnairesListFragment)((Android.Support.V4.App.FragmentActivity)ActivityManager.Top).SupportFragmentManager.Fragments.Single(f => f is FillQuestionnairesListFragment);
            if (broadcast != null)
                Device.Queue.Post(() => Android.App.Application.Context.SendBroadcast(new Intent(Broadcast).PutExtra("IRCameraResult", broadcast)), 300);
            _ = list.Presenter.PerformActionAsync(new NavigationAction("TakeIRPictures", "TakeIRPictures"));
            Thread.Sleep(1500);
            VisitScreens.Settle(_app);
        }

        /// <summary>
        /// A session as the camera sends it: one photo with the water (product 1) and a product the
        /// app does not know (999); an empty session has no photos left and one deleted.
        /// </summary>
        private static string Session(string status, string photo)
        {
            string results = photo == null ? "[]" : "[{'sceneId':'scene-1','contentFileId':'photo-1','sceneCreationDate':1700000000000,'fileCreationDate':1700000001000,'horizontalIndex':0,'verticalIndex':0,'imagePath':" + JsonString(photo) + ",'recognizedProducts':["
                + "{'productId':1,'productName':'Sparkling water 1.5 l','facingCount':4,'skuCount':1,'resultId':'r1'},"
                + "{'productId':999,'productName':'Unknown brand soda','facingCount':2,'skuCount':1,'resultId':'r2'}]}]";
            int photos = photo == null ? 0 : 1;
            return ("{'SessionId':'S-101-1','VisitId':'VISIT-101','OutletId':'101','UserID':'agent1','Status':'" + status + "','SceneCount':" + photos
                + ",'PhotoCount':" + photos + ",'DeletedPhotoCount':" + (1 - photos) + ",'results':" + results + "}").Replace('\'', '"');
        }

        private static string JsonString(string text) => "'" + text.Replace("\\", "\\\\") + "'";

        /// <summary>The visit's stored session JSON (context: the IR questionnaires 5 and 8).</summary>
        private string Json()
        {
            return (string)_app.DeviceQuery("SELECT [JSONResult] FROM [_TJSONResultsIR] WHERE [CustomerID] = 101 AND [Context] = '5_8' AND date([Date]) = date('now', 'localtime')").Single()[0];
        }

        /// <summary>The visit's IR photos at Corner Market Brenton.</summary>
        private string[] Photos()
        {
            string folder = Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pictures");
            return Directory.GetFiles(folder, "{1}{101}{" + DateTime.Today.ToString("ddMMyyyy") + "}{IR*}{5, 8}*.jpg");
        }

        /// <summary>The visit's answers to the IR questionnaire's water question.</summary>
        private string[] Answers(long visit)
        {
            return _app.DeviceQuery($"SELECT QR.[Response] FROM [_QuestionResults] QR INNER JOIN [_QuestionnaireResults] R ON R.[ID] = QR.[QuestionnaireResultID] WHERE R.[VisitID] = {visit} AND R.[QuestionnaireID] = 5 AND QR.[QuestionID] = 19 AND QR.[Delete] = 0")
                .Select(r => (string)r[0]).ToArray();
        }

        private object Scalar(string sql) => _app.DeviceQuery(sql).Single()[0];
    }
}
