using System;
using System.Linq;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 6: the working day (open, close, reopen), the days left open, other activities.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class DayTests
    {
        private readonly AppFixture _app;

        public DayTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void TheDaysLeftOpenWereClosedAndTodayIsOpen()
        {
            // The first start closed the business days after the last synced day (3 days ago) with
            // one type (holiday) and opened today with the odometer reading typed in.
            var days = _app.DeviceQuery("SELECT [Date], [EmployeeDayTypeID], [KmBefore], [KmAfter] FROM [_EmployeeDays] WHERE date([Date]) > date('now', 'localtime', '-3 days') ORDER BY [Date]");
            Assert.True(days.Count >= 1);
            var today = days.Last();
            Assert.Equal(DateTime.Today, Convert.ToDateTime(today[0]).Date);
            Assert.Equal(1L, Convert.ToInt64(today[1]));
            Assert.Equal(12200L, Convert.ToInt64(today[2]));
            Assert.Equal(-1L, Convert.ToInt64(today[3]));
            int holiday = Convert.ToInt32(_app.DeviceQuery("SELECT [ID] FROM [_EmployeeDayTypes] WHERE [Name] = 'Holiday'")[0][0]);
            Assert.All(days.Take(days.Count - 1), d => Assert.Equal(holiday, Convert.ToInt32(d[1])));
        }

        [Fact]
        public void CloseTheDayAndReopenIt()
        {
            string kmAfter = AppFixture.Text("OpenCloseDays_KmAfter");
            _app.Do("menu " + AppFixture.Text("OpenCloseDays_CloseAction"));
            Assert.Equal("OpenCloseDayActivity", _app.Activity);

            // A closing reading below the opening one is refused and the dialog stays.
            _app.Do($"type {kmAfter} 12100");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Equal("OpenCloseDayActivity", _app.Activity);
            Assert.Equal(-1L, Convert.ToInt64(TodayKm()[1]));

            _app.Do($"type {kmAfter} 12290");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("MainActivity", _app.Activity);
            Assert.Equal(12290L, Convert.ToInt64(TodayKm()[1]));
            // A closed day leaves only the action that opens it again.
            Assert.DoesNotContain(AppFixture.Text("OpenCloseDays_CloseAction"), MenuLine());

            _app.Do("menu " + AppFixture.Text("OpenCloseDays_OpenAction"));
            Assert.Contains(AppFixture.Text("OpenCloseDays_ReopenCaption"), _app.Screen);
            _app.Do("click " + AppFixture.Text("OpenCloseDays_ReopenAction"));
            Screens.Settle(_app);
            Assert.Equal("MainActivity", _app.Activity);
            Assert.Equal(-1L, Convert.ToInt64(TodayKm()[1]));
            Assert.Equal(12200L, Convert.ToInt64(TodayKm()[0]));
            Assert.Contains(AppFixture.Text("OpenCloseDays_CloseAction"), MenuLine());
        }

        [Fact]
        public void AddAnOtherActivityAndDeleteIt()
        {
            string before = ActivityCardOtherTime();
            _app.Do("menu home");
            _app.Do("click \"Other activities\"");
            Screens.Settle(_app);
            Assert.Equal("OtherActivitiesActivity", _app.Activity);
            _app.Do("click " + AppFixture.Text("Activities_CreateOtherActivity"));
            Screens.Settle(_app);
            Assert.Equal("EditOtherActivityActivity", _app.Activity);

            // Fuel asks a question: no answer, no saving. The empty choice comes first.
            var types = _app.DeviceQuery("SELECT [Name] FROM [_ActivityTypes] ORDER BY [Name]").Select(r => (string)r[0]).ToList();
            _app.Do("pick detail_item_editor " + (types.IndexOf("Fuel") + 1));
            Assert.Contains("Litres", _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Equal("EditOtherActivityActivity", _app.Activity);

            _app.Do("type Litres 35");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            // Back on the list, which shows the saved activity at once.
            Assert.Equal("OtherActivitiesActivity", _app.Activity);
            Assert.Contains("Fuel", _app.Screen);
            Assert.Equal("35", (string)_app.DeviceQuery("SELECT [Answer] FROM [_OtherActivities] WHERE [ID] < 0")[0][0]);

            // The dashboard's activity card counts the day's time spent on other activities (the
            // new one takes the day's free time from now on).
            _app.Do("back");
            Screens.Settle(_app);
            Assert.NotEqual(before, ActivityCardOtherTime());

            _app.Do("menu home");
            _app.Do("click \"Other activities\"");
            Screens.Settle(_app);
            _app.Do("click Delete#0");
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.DoesNotContain("Fuel", _app.Screen);
            Assert.Empty(_app.DeviceQuery("SELECT [ID] FROM [_OtherActivities] WHERE [ID] < 0"));
            _app.Do("back");
            Screens.Settle(_app);
            Assert.Equal(before, ActivityCardOtherTime());
        }

        /// <summary>The value label of the activity card's bar of other activities.</summary>
        private string ActivityCardOtherTime()
        {
            var card = Screens.FindViews<Fenrovo.CompactFramework.UI.Controls.ChartDashboardView>().Single(v => v.GetType().Name == "ActivityReportDashboardView");
            return card.Chart.Entries.Single(e => e.Label == AppFixture.Text("Activities_Other")).ValueLabel;
        }

        [Fact]
        public void TheReasonsOfAVisitStartFromTheDefaultOne()
        {
            // Asked when a visit ends without an order or a sale; opened directly here.
            _app.Do(Screens.Open("Activities.ReasonsActivity", "ReasonsViewProxy"));
            string screen = _app.Screen;
            Assert.Contains("Enough stock  [list_row_checkbox on]", screen);
            Assert.Contains("Shop closed  [list_row_checkbox off]", screen);
            // Packaging reasons are left out of a visit's reasons.
            Assert.DoesNotContain("No crates to return", screen);

            _app.Do("click \"Shop closed\"");
            Assert.Contains("Shop closed  [list_row_checkbox on]", _app.Screen);
        }

        /// <summary>Today's KmBefore and KmAfter.</summary>
        private object[] TodayKm()
        {
            return _app.DeviceQuery("SELECT [KmBefore], [KmAfter] FROM [_EmployeeDays] ORDER BY [Date] DESC LIMIT 1")[0];
        }

        private string MenuLine()
        {
            return _app.Screen.Split('\n').First(l => l.StartsWith("menu:", StringComparison.Ordinal));
        }
    }

    /// <summary>Steps the job tests share.</summary>
    internal static class Screens
    {
        /// <summary>
        /// The host command that opens an app screen with a new presenter of its own, as the
        /// launcher does for a screen whose menu entry a licence hides.
        /// </summary>
        internal static string Open(string activity, string proxy)
        {
            string ns = activity.Substring(0, activity.LastIndexOf('.'));
            return $"open {activity.Substring(ns.Length + 1)} \"ViewProxy={{'$type':'Fenrovo.Taltedex.{ns}.{proxy}, Fenrovo.Taltedex','$object':{{'ViewType':'Fenrovo.Taltedex.{activity}, Fenrovo.Taltedex'}}}}\"";
        }

        /// <summary>
        /// Lets the app finish what it awaits after a tap (a tab's view is shown after the tab
        /// animation's delay), as a person's next look at the screen does.
        /// </summary>
        internal static void Settle(AppFixture app)
        {
            System.Threading.Thread.Sleep(600);
            app.Do("wait 5");
        }

        /// <summary>The views of a type on the current screen.</summary>
        internal static System.Collections.Generic.IEnumerable<T> FindViews<T>() where T : Android.Views.View
        {
            var pending = new System.Collections.Generic.Stack<Android.Views.View>();
            pending.Push(Android.Hosting.ActivityManager.Top.Window.DecorView);
            while (pending.Count > 0)
            {
                var view = pending.Pop();
                if (view is T found)
                    yield return found;
                if (view is Android.Views.ViewGroup group)
                {
                    for (int i = 0; i < group.ChildCount; i++)
                        pending.Push(group.GetChildAt(i));
                }
            }
        }
    }
}
