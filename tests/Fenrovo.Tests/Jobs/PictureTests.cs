using System;
using System.IO;
using System.Linq;
using Android.Hosting;
using SkiaSharp;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 19: the visit's pictures (take one, its info: comment and tags, delete it). The visit
    /// offers them only with merchandising licensed, so the list is opened directly, with the
    /// picture context the visit hands it; the camera "takes" a picture the test names, as a
    /// person running the host names one with --camera.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PictureTests : IDisposable
    {
        private readonly AppFixture _app;
        private readonly string _picture;

        public PictureTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);

            _picture = Path.Combine(_app.Folder, "shelf.jpg");
            WriteShelfPicture(_picture);
            Device.Inputs["camera"] = _picture;
        }

        public void Dispose()
        {
            Device.Inputs.Remove("camera");
        }

        /// <summary>A small picture of a shelf, as a camera would take it.</summary>
        internal static void WriteShelfPicture(string path)
        {
            using (var bitmap = new SKBitmap(64, 48))
            {
                bitmap.Erase(SKColors.SteelBlue);
                using (SKData data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 80))
                    File.WriteAllBytes(path, data.ToArray());
            }
        }

        [Fact]
        public void TakeAVisitPictureWithACommentAndATagThenDeleteIt()
        {
            OpenPictures();
            Assert.Contains(AppFixture.Text("Pictures_PictureInPending"), Row(0));

            // The camera takes the first picture; its info opens at once.
            _app.Do("pick recyclerView 0");
            VisitScreens.Settle(_app);
            Assert.Equal("PictureInfoActivity", _app.Activity);
            _app.Do("type detail_item_editor Shelf after restock");
            _app.Do("pick tabLayout 1");
            VisitScreens.Settle(_app);
            _app.Do("check list_row_checkbox#" + TagRow("Shelf") + " on");
            // Closing asks whether to keep the changes.
            _app.Do("menu home");
            _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Equal("EditPictureActivity", _app.Activity);
            _app.Do("menu home");
            VisitScreens.Settle(_app);
            Assert.Equal("PicturesActivity", _app.Activity);

            string row = Row(0);
            Assert.Contains("Shelf after restock", row);
            Assert.Contains(AppFixture.Text("Pictures_PictureInfo").Replace("{0}", string.Empty).Trim(), row);
            Assert.Contains(AppFixture.Text("Pictures_PictureInPending"), Row(1));
            string folder = PicturesFolder();
            Assert.Single(Directory.GetFiles(folder, "*1.jpg"));
            long visit = VisitScreens.VisitID(_app);
            Assert.Equal(2L, Convert.ToInt64(_app.DeviceQuery("SELECT [ImageTagID] FROM [_VisitImageTags] WHERE [VisitID] = " + visit + " AND [PictureNo] = 1").Single()[0]));

            // Deleting the picture frees its slot, its file and its tags.
            _app.Do("click " + AppFixture.Text("CommonTexts_Delete") + "#0");
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button1");
            VisitScreens.Settle(_app);
            Assert.Contains(AppFixture.Text("Pictures_PictureInPending"), Row(0));
            Assert.Empty(Directory.GetFiles(folder, "*1.jpg"));
            Assert.Empty(_app.DeviceQuery("SELECT [ImageTagID] FROM [_VisitImageTags] WHERE [VisitID] = " + visit + " AND [PictureNo] = 1"));
        }

        private void OpenPictures()
        {
            string context = "'PictureContextInfo':{'$type':'Fenrovo.Taltedex.Business.Model.Pictures.VisitPictureContextInfo, Fenrovo.Taltedex.Business','$object':{"
                + "'Employee':{'_id':1,'_name':'Dario Vell'},'Customer':{'_id':101,'_name':'Corner Market Brenton'},"
                + $"'Date':'{DateTime.Today:yyyy-MM-dd}T00:00:00','AllowTakePicture':true}}}}";
            _app.Do(VisitScreens.Open("Pictures.PicturesActivity", "Pictures.PicturesViewProxy", context));
            VisitScreens.Settle(_app);
            Assert.Equal("PicturesActivity", _app.Activity);
        }

        private string Row(int index)
        {
            string screen = _app.Screen;
            int start = screen.IndexOf($"row {index}: ", StringComparison.Ordinal);
            Assert.True(start >= 0, screen);
            int end = screen.IndexOf("\n        row ", start + 1, StringComparison.Ordinal);
            return end < 0 ? screen.Substring(start) : screen.Substring(start, end - start);
        }

        private int TagRow(string tag)
        {
            var tags = _app.DeviceQuery("SELECT [Name] FROM [_ImageTags] WHERE [Category] = 1 ORDER BY [Name]").Select(r => (string)r[0]).ToList();
            return tags.IndexOf(tag);
        }

        private string PicturesFolder()
        {
            return Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pictures");
        }
    }
}
