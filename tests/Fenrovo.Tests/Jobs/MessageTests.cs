/*
 * Drives the messages screens through the shared app fixture and checks each step both on screen
 * and in the device database through DeviceQuery. Each test opens its screen directly, acts
 * through text commands such as click, type, pick and menu, and settles the screen before it reads
 * it. The tests share one app in an xUnit collection, so rows a test changes, such as the Training
 * message it marks deleted, stay changed for the tests that follow.
 */
using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 21: messages (list, read, reply, write, delete). The drawer offers them only with the
    /// messages feature licensed, so the screens are opened directly, as the launcher would.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class MessageTests
    {
        private readonly AppFixture _app;

        /// <summary>
        /// xUnit builds a new instance for every test, so BackToMain runs before each one and every
        /// test starts from the main screen.
        /// </summary>
        public MessageTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void ReadAMessageAnswerItAndDeleteTheAnswer()
        {
            _app.Do(Screens.Open("Messages.MessagesActivity", "MessagesViewProxy"));
            Screens.Settle(_app);
            string screen = _app.Screen;
            // The inbox: messages to the device's user, newest first, not deleted.
            Assert.Contains("rows 0-4 of 5", screen);
            // Ordinal positions in the screen dump: the newer Promotion must be listed above
            // Training.
            Assert.True(screen.IndexOf("Promotion", StringComparison.Ordinal) < screen.IndexOf("Training", StringComparison.Ordinal));

            // Opening an unread message marks it read.
            Assert.Equal(0L, ReadStatus("Promotion"));
            _app.Do("click Promotion");
            Assert.Equal("EditMessageActivity", _app.Activity);
            Assert.Contains("Mara Kest", _app.Screen);
            Assert.Equal(1L, ReadStatus("Promotion"));

            // The reply goes to the sender.
            _app.Do("click " + AppFixture.Text("Messages_Reply"));
            _app.Do($"type {AppFixture.Text("Messages_Content")} Thanks, noted.");
            _app.Do("menu Send");
            Assert.Equal("MessagesActivity", _app.Activity);
            // Single fails when the text matches no row or more than one, so the reply text must
            // be unique; ToUserID 4 is the sender of the opened message and UserID 1 the device's
            // user, as the assertions expect.
            var reply = _app.DeviceQuery("SELECT [ID], [ToUserID], [UserID], [ReadStatus] FROM [_Messages] WHERE [Content] = 'Thanks, noted.'").Single();
            Assert.Equal(4L, Convert.ToInt64(reply[1]));
            Assert.Equal(1L, Convert.ToInt64(reply[2]));

            // A message not synced yet is deleted outright; a synced one is only marked.
            _app.Do("pick tabLayout 1");
            // Tab 1 lists the sent messages, and the fresh, unsynced reply is their first row.
            Screens.Settle(_app);
            Assert.Contains("Thanks, noted.", _app.Screen);
            // Delete#0 is the first row's delete button, and Button1 confirms the dialog it opens.
            _app.Do("click Delete#0");
            _app.Do("click Button1");
            Assert.DoesNotContain("Thanks, noted.", _app.Screen);
            // The unsynced reply leaves no row at all in _Messages.
            Assert.Empty(_app.DeviceQuery("SELECT [ID] FROM [_Messages] WHERE [Content] = 'Thanks, noted.'"));
            _app.Do("pick tabLayout 0");
            Screens.Settle(_app);
            // Delete#4 is the fifth and oldest inbox row, which the query below expects to be
            // Training; its row stays, only with Deleted set to 1.
            _app.Do("click Delete#4");
            _app.Do("click Button1");
            Assert.Equal(1L, Convert.ToInt64(_app.DeviceQuery("SELECT [Deleted] FROM [_Messages] WHERE [Subject] = 'Training'")[0][0]));
            Assert.DoesNotContain("Training", _app.Screen);
        }

        [Fact]
        public void AMessageLinksToItsAssetAndADerogationNeedsTheWebServer()
        {
            _app.Do(Screens.Open("Messages.MessagesActivity", "MessagesViewProxy"));
            Screens.Settle(_app);
            _app.Do("click \"Cooler check\"");
            _app.Do("click " + AppFixture.Text("Message_TapToViewAsset"));
            Screens.Settle(_app);
            Assert.Equal("FridgeInfoActivity", _app.Activity);
            Assert.Contains("FL300-00071", _app.Screen);
            _app.Do("back");
            _app.Do("back");

            // The derogation is kept on the web server, which doesn't answer here.
            _app.Do("click \"Discount request\"");
            _app.Do("click " + AppFixture.Text("Message_TapToViewDerogation"));
            string screen = _app.Screen;
            // The derogation request fails in the background, so the screen is settled up to 20
            // times until a dialog line appears; the assertion after the loop then checks the
            // message either way.
            for (int i = 0; i < 20 && !screen.Contains("dialog: "); i++)
            {
                Screens.Settle(_app);
                screen = _app.Screen;
            }
            Assert.Contains(AppFixture.Text("Messages_CannotAccessDerogation"), screen);
            _app.Do("click Button1");
            Assert.Equal("EditMessageActivity", _app.Activity);
        }

        [Fact]
        public void WriteANewMessage()
        {
            _app.Do(Screens.Open("Messages.EditMessageActivity", "EditMessageViewProxy"));
            Assert.Contains(AppFixture.Text("Messages_NewMessage"), _app.Screen);

            // The recipient is mandatory.
            _app.Do($"type {AppFixture.Text("Messages_Subject")} Crates");
            // Only the subject is filled, so Send must leave the editor open.
            _app.Do("menu Send");
            Assert.Equal("EditMessageActivity", _app.Activity);

            var receivers = _app.DeviceQuery("SELECT [Name] FROM [_Users] ORDER BY [Name]").Select(r => (string)r[0]).ToList();
            // The recipient picker is given Office's position among the users sorted by name, plus
            // one.
            _app.Do("pick detail_item_editor " + (receivers.IndexOf("Office") + 1));
            _app.Do($"type {AppFixture.Text("Messages_Content")} Need more crates");
            _app.Do("menu Send");
            Assert.Equal("MainActivity", _app.Activity);
            // ToUserID 5 is Office as picked, UserID 1 the device's user, and _Dirty 1 marks the
            // new row as waiting for the sync.
            var sent = _app.DeviceQuery("SELECT [ToUserID], [UserID], [Subject], [ReadStatus], [_Dirty] FROM [_Messages] WHERE [Content] = 'Need more crates'").Single();
            Assert.Equal(5L, Convert.ToInt64(sent[0]));
            Assert.Equal(1L, Convert.ToInt64(sent[1]));
            Assert.Equal("Crates", sent[2]);
            Assert.Equal(1L, Convert.ToInt64(sent[4]));
        }

        /// <summary>
        /// Reads the first matching row's ReadStatus, 0 for unread and 1 once opened, as the first
        /// test shows; the subject goes into the SQL as written, and indexing throws when no row
        /// matches.
        /// </summary>
        private long ReadStatus(string subject)
        {
            return Convert.ToInt64(_app.DeviceQuery($"SELECT [ReadStatus] FROM [_Messages] WHERE [Subject] = '{subject}'")[0][0]);
        }
    }
}
