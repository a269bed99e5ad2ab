/*
 * Tests the sync tables screen, which no menu opens. Each test reaches it by handing the visit's
 * CustomerInfoFragment the navigation action directly. The constructor puts the app on a started
 * visit, so the fragment is there to find. Edits are typed through the fixture's commands, and
 * text is committed when focus moves to another field. The results are read from the device tables
 * and, after a sync, from the server.
 */
using System;
using System.Linq;
using Android.Hosting;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Customers;
using Fenrovo.Taltedex.Presenters;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 3: the sync tables screen, a developer's screen that edits the synced test table
    /// (_SyncTable) and its links to the current visit (_VisitSyncTableLinks). No menu adds its
    /// action ("ST"), so the test hands the visit's screen that action as its menu would.
    /// A field's text reaches its row when the field loses focus (the next field typed into).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SyncTableTests
    {
        /// <summary>
        /// This fixture is shared by the collection, so rows added here stay in the device database
        /// for the later tests.
        /// </summary>
        private readonly AppFixture _app;

        public SyncTableTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);
        }

        [Fact]
        public void ARowIsEditedAndAddedWithItsVisitValuesAndSynced()
        {
            OpenSyncTables();
            string screen = _app.Screen;
            // The first row's columns are shown joined by " | ".
            Assert.Contains("10.50 | 0.00 | First row | 1 | 1", screen);
            // This is the row's position among the listed rows, used as the widget index.
            int second = Row(screen, "Second row");
            // The total before adding is the zero-based index the new row takes: with two rows,
            // the new one is #2.
            int added = Rows(screen);

            // The second row: its main value, and what the visit found.
            _app.Do($"type etMultiplier#{second} 7.25");
            _app.Do($"check ivPackIndicator#{second} on");
            _app.Do($"type tvInfo#{second} \"Shelf full\"");
            // A new row, named, with the visit's value.
            _app.Do("menu Add");
            Screens.Settle(_app);
            Assert.Equal(added + 1, Rows(_app.Screen));
            _app.Do($"type etProductInfo#{added} \"Added row\"");
            _app.Do($"type etPackDose#{added} 4.5");
            // Clicking another field takes focus away from etPackDose, so 4.5 reaches the row
            // before OK.
            _app.Do($"click etProductInfo#{added}");
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);

            // ID 2 is the row named "Second row", shown with "| 2" on the screen.
            object[] row = _app.DeviceQuery("SELECT [MainValue], [_Dirty] FROM [_SyncTable] WHERE [ID] = 2").Single();
            Assert.Equal(7.25m, Convert.ToDecimal(row[0]));
            Assert.Equal(1L, Convert.ToInt64(row[1]));
            long id = Convert.ToInt64(_app.DeviceQuery("SELECT [ID] FROM [_SyncTable] WHERE [Name] = 'Added row'").Single()[0]);
            // A row added on the device gets a negative ID.
            Assert.True(id < 0);
            object[] link = _app.DeviceQuery("SELECT [Verified], [Info], [VisitID] FROM [_VisitSyncTableLinks] WHERE [SyncTableID] = 2").Single();
            Assert.Equal(1L, Convert.ToInt64(link[0]));
            Assert.Equal("Shelf full", link[1]);
            long visit = Convert.ToInt64(link[2]);
            Assert.Equal(VisitScreens.VisitID(_app), visit);
            // The new row's visit value is kept in its link for this visit, not in _SyncTable.
            Assert.Equal(4.5m, Convert.ToDecimal(_app.DeviceQuery($"SELECT [VisitValue] FROM [_VisitSyncTableLinks] WHERE [SyncTableID] = {id} AND [VisitID] = {visit}").Single()[0]));

            // Shown again for the same visit.
            OpenSyncTables();
            screen = _app.Screen;
            Assert.Contains("7.25 | 0.00 | Second row | 2 | Shelf full | 2", screen);
            Assert.Contains("[ivPackIndicator on]", screen.Split('\n').First(l => l.Contains("Second row")));
            Assert.Contains("0.00 | 4.50 | Added row", screen);
            _app.Do("back");

            // After the sync, the server holds the edited main value and the link's info.
            _app.Sync();
            Assert.Equal(7.25m, Convert.ToDecimal(_app.ServerScalar("SELECT [MainValue] FROM [_SyncTable] WHERE [ID] = 2")));
            Assert.Equal("Shelf full", _app.ServerScalar("SELECT [Info] FROM [_VisitSyncTableLinks] WHERE [SyncTableID] = 2"));
        }

        [Fact]
        public void ARowLeftWithoutANameIsNotSaved()
        {
            OpenSyncTables();
            int added = Rows(_app.Screen);
            // These are the counts before adding, compared after OK.
            int rows = _app.DeviceQuery("SELECT 1 FROM [_SyncTable]").Count;
            int links = _app.DeviceQuery("SELECT 1 FROM [_VisitSyncTableLinks]").Count;
            _app.Do("menu Add");
            Screens.Settle(_app);
            _app.Do($"type etPackDose#{added} 3");
            _app.Do($"check ivPackIndicator#{added} on");
            // This moves focus away so the typed 3 is committed; the row still has no name.
            _app.Do($"click etProductInfo#{added}");
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);
            // Neither a row nor a link is written for the unnamed row.
            Assert.Equal(rows, _app.DeviceQuery("SELECT 1 FROM [_SyncTable]").Count);
            Assert.Equal(links, _app.DeviceQuery("SELECT 1 FROM [_VisitSyncTableLinks]").Count);
        }

        /// <summary>The visit's action that shows the sync tables screen.</summary>
        private void OpenSyncTables()
        {
            // Single throws unless the top activity holds exactly one CustomerInfoFragment.
            var visit = (CustomerInfoFragment)((Android.Support.V4.App.FragmentActivity)ActivityManager.Top).SupportFragmentManager.Fragments.Single(f => f is CustomerInfoFragment);
            // The returned task is not awaited; Settle waits for the screen to change instead.
            _ = visit.HandleNavigationActionAsync(new NavigationAction(MainPresenter.NavigationActionTestSyncTable, "Sync tables"));
            Screens.Settle(_app);
            Assert.Equal("EditSyncTableActivity", _app.Activity);
        }

        /// <summary>
        /// Reads N from "rows a-b of N" or "rows 0 of N", the total number of rows in the list.
        /// </summary>
        private static int Rows(string screen) => int.Parse(System.Text.RegularExpressions.Regex.Match(screen, @"rows (?:\d+-\d+|0) of (\d+)").Groups[1].Value);

        /// <summary>
        /// Returns -1 when no row text holds the name.
        /// </summary>
        private static int Row(string screen, string name) => ProductTests.RowTexts(screen).FindIndex(r => r.Contains(name));
    }
}
