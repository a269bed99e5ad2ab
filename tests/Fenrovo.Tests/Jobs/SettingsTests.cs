/*
 * Tests the settings screen, the Bluetooth printer it links to, and the region hierarchy that the
 * customers' filter opens, all by driving the running app with the fixture's text commands and
 * reading its text rendering of the screen. The constructor sends the app back to the main screen,
 * so each test starts from there whatever the previous one left open. The settings test points the
 * "bluetooth" device input at a file, so the test page lands in that file. It then checks the
 * saved result in three places: the in-memory LocalSettings, its JSON file and the device
 * database. Before it ends it puts all of them back. The static helpers Editor and Choice turn a
 * caption or a choice text into the index that the "check" and "pick" commands take.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Hosting;
using Fenrovo.Taltedex.Business.Common;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 4: the settings (reached from the drawer), the Bluetooth printer that the settings'
    /// link picks (a paired printer stands in the host when the device input "bluetooth" names a
    /// file, as --bluetooth does), and the custom attribute hierarchy that a hierarchy filter
    /// opens (Customers > Filter > Region).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SettingsTests
    {
        /// <summary>
        /// One fixture is shared by the whole collection, so any setting a test saves is still
        /// there in the next test unless that test restores it.
        /// </summary>
        private readonly AppFixture _app;

        public SettingsTests(AppFixture app)
        {
            _app = app;
            // Every test expects to begin on MainActivity.
            _app.BackToMain();
        }

        [Fact]
        public void SettingsAreSavedWithTheBluetoothPrinterThatPrintedATestPage()
        {
            // The test page's bytes are written to this file inside the fixture's folder.
            string printed = Path.Combine(_app.Folder, "bluetooth-settings.prn");
            // This is set before the settings open, so the Bluetooth screen lists the file
            // printer. It is removed in finally because
            // WithoutBluetoothNoPrinterIsListedAndNoTestPageIsSent asserts the key is absent.
            Device.Inputs["bluetooth"] = printed;
            try
            {
                OpenSettings();
                string screen = _app.Screen;
                // The settings have no pages: no tab bar above them.
                Assert.DoesNotContain("[tabLayout]", screen);
                Assert.Contains("Settings_SyncProfileUser | " + AppFixture.User, screen);
                // One captured screen serves both lookups. Toggling a check box changes its on/off
                // text but not how many editors come before a row, so the computed indexes stay
                // valid.
                _app.Do("check " + CheckBox(screen, "Settings_SearchCustomersByAddress") + " on");
                // The printer is picked before the test page is printed, because the page is
                // printed with the choice still unsaved on this screen.
                _app.Do("pick " + Spinner(screen, "Settings_MobilePrinter") + " " + Choice(screen, "Mobile printer (hex codes)"));

                // The Bluetooth link lists the paired printer; a test page goes to it.
                _app.Do("click Settings_Bluetooth");
                Assert.Equal("BluetoothSettingsActivity", _app.Activity);
                screen = _app.Screen;
                Assert.Contains("Settings_BluetoothIsOn", screen);
                Assert.Contains("File printer | 00:11:22:33:44:55", screen);
                // Row 0 is the only paired printer listed.
                _app.Do("pick recyclerView 0");
                _app.Do("menu Settings_PrintTestPage");
                _app.Do("click Button1");
                // This waits before reading the file, so the printed bytes are already there.
                _app.Do("wait 10");
                // Latin1 maps each byte to one char, so the escape sequences compare byte for
                // byte.
                string page = File.ReadAllText(printed, Encoding.Latin1);
                Assert.Contains("Printer Test Page", page);
                // Printed with the printer just picked: the hex-coded one, which has no italic codes.
                Assert.StartsWith("\u001b@", page);
                Assert.Contains("\u001bE\u0001", page);
                Assert.DoesNotContain("\u001b4", page);
                _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
                Assert.Equal("SettingsActivity", _app.Activity);
                Assert.Contains("Settings_Bluetooth | File printer", _app.Screen);

                // Saving returns to MainActivity. The checks below show where each choice lands:
                // the check box and the Bluetooth name and address in LocalSettings and its JSON
                // file, and the mobile printer in the _hhcParameters row.
                _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
                Assert.Equal("MainActivity", _app.Activity);
                Assert.True(LocalSettings.Instance.SearchCustomersByAddress);
                Assert.Equal("File printer", LocalSettings.Instance.BluetoothName);
                Assert.Equal("00:11:22:33:44:55", LocalSettings.Instance.BluetoothAddress);
                Assert.Contains("\"BluetoothName\":\"File printer\"", File.ReadAllText(Path.Combine(Device.Folder("files"), ".local", "share", "TaltedexSettings.json")));
                object[] printer = _app.DeviceQuery("SELECT [Value], [_DIRTY] FROM [_hhcParameters] WHERE [Property] = 'MobilePrinterID'").Single();
                // The test expects "2" for the hex-coded choice here and "1" after the 80-column
                // choice at the end.
                Assert.Equal("2", Convert.ToString(printer[0]));
                Assert.Equal(1L, Convert.ToInt64(printer[1]));

                // Shown again as saved.
                OpenSettings();
                screen = _app.Screen;
                Assert.Contains("Settings_SearchCustomersByAddress | " + AppFixture.Text("CommonTexts_Yes"), screen);
                Assert.Contains("Settings_MobilePrinter | Mobile printer (hex codes)", screen);
                Assert.Contains("Settings_Bluetooth | File printer", screen);

                // The other tests print on the first printer and search customers by name.
                _app.Do("check " + CheckBox(screen, "Settings_SearchCustomersByAddress") + " off");
                _app.Do("pick " + Spinner(screen, "Settings_MobilePrinter") + " " + Choice(screen, "Mobile printer 80 columns"));
                _app.Do("menu " + AppFixture.Text("CommonTexts_Save"));
            }
            finally
            {
                // This runs even when an assertion fails, so no later test sees the Bluetooth
                // input or the file printer. The check box and the mobile printer are restored
                // inside try instead, through the screen.
                Device.Inputs.Remove("bluetooth");
                LocalSettings.Instance.BluetoothName = null;
                LocalSettings.Instance.BluetoothAddress = null;
                LocalSettings.SaveJson();
            }
            // These checks, placed after finally, confirm that the restore done through the screen
            // was saved.
            Assert.False(LocalSettings.Instance.SearchCustomersByAddress);
            Assert.Equal("1", Convert.ToString(_app.DeviceQuery("SELECT [Value] FROM [_hhcParameters] WHERE [Property] = 'MobilePrinterID'").Single()[0]));
        }

        [Fact]
        public void WithoutBluetoothNoPrinterIsListedAndNoTestPageIsSent()
        {
            // This relies on the first test's finally having removed the input.
            Assert.False(Device.Inputs.ContainsKey("bluetooth"));
            OpenSettings();
            // The Bluetooth row is captured up to the line end, whether or not a printer was saved
            // before, and is compared after leaving.
            string printer = Regex.Match(_app.Screen, @"Settings_Bluetooth \|[^\n]*").Value;
            _app.Do("click Settings_Bluetooth");
            string screen = _app.Screen;
            Assert.Contains("Settings_BluetoothIsOff", screen);
            Assert.Contains("rows 0 of 0", screen);
            _app.Do("menu Settings_PrintTestPage");
            screen = _app.Screen;
            // With no printer picked, printing shows a message instead of sending a page.
            Assert.Contains("Settings_NoPrinterSelected", screen);
            _app.Do("click Button1");

            // Nothing chosen: the settings keep the printer they had (none, or one chosen before).
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Equal("SettingsActivity", _app.Activity);
            Assert.Equal(printer, Regex.Match(_app.Screen, @"Settings_Bluetooth \|[^\n]*").Value);
        }

        [Fact]
        public void LeavingTheSettingsWithoutSavingKeepsWhatWasSaved()
        {
            OpenSettings();
            string screen = _app.Screen;
            // This requires the saved value to be No, as the first test leaves it.
            Assert.Contains("Settings_SearchCustomersByAddress | " + AppFixture.Text("CommonTexts_No"), screen);
            _app.Do("check " + CheckBox(screen, "Settings_SearchCustomersByAddress") + " on");
            // The screen shows Yes at once, but only Save writes it, so LocalSettings stays false
            // after going back.
            Assert.Contains("Settings_SearchCustomersByAddress | " + AppFixture.Text("CommonTexts_Yes"), _app.Screen);
            _app.Do("back");
            Assert.Equal("MainActivity", _app.Activity);
            Assert.False(LocalSettings.Instance.SearchCustomersByAddress);

            OpenSettings();
            Assert.Contains("Settings_SearchCustomersByAddress | " + AppFixture.Text("CommonTexts_No"), _app.Screen);
        }

        [Fact]
        public void ARegionFilterNarrowsTheCustomersToAnAreaChosenInTheHierarchy()
        {
            OpenSundayCustomers();
            Assert.Contains("Greenleaf Grocery", _app.Screen);
            Assert.Contains("Harbour Kiosk", _app.Screen);

            OpenRegionHierarchy();
            // The hierarchy opens on its last level, the areas, each with its region.
            string screen = _app.Screen;
            // The quoted heading names the level on show.
            Assert.Contains("\"Areas\"", screen);
            Assert.Contains("Brenton area | North", screen);
            Assert.Contains("Kestrel area | North", screen);
            Assert.Contains("Lowmere area | South", screen);
            // Picking an area returns to the customers with the filters dialog still open.
            _app.Do("click \"Brenton area\"");
            CloseFilters();

            screen = _app.Screen;
            // One customer is left out of the two on this route.
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("Greenleaf Grocery", screen);
            Assert.DoesNotContain("Harbour Kiosk", screen);
            // Reopening the filter shows the label that the pick left, and back closes it again.
            _app.Do("menu Filter");
            Assert.Contains("Region | Brenton area", _app.Screen);
            _app.Do("back");
        }

        [Fact]
        public void AWholeRegionIsChosenOnItsOwnLevelAndTakesAllItsAreas()
        {
            OpenSundayCustomers();
            OpenRegionHierarchy();
            _app.Do("menu Hierarchy");
            // The popup lists the levels and marks the current one "on".
            Assert.Contains("popup menu: Regions (off), Areas (on)", _app.Screen);
            _app.Do("menu Regions");
            Screens.Settle(_app);
            string screen = _app.Screen;
            Assert.Contains("North | 2 Areas", screen);
            Assert.Contains("South | 1 Area", screen);

            // A region leads to its areas, headed by the whole region.
            _app.Do("click South");
            Screens.Settle(_app);
            screen = _app.Screen;
            // The ALL row stands for the whole region and takes all its areas.
            Assert.Contains("ALL | South", screen);
            Assert.Contains("Lowmere area | South", screen);
            Assert.DoesNotContain("Brenton area", screen);
            _app.Do("click ALL");
            CloseFilters();

            // No customer of the south is on Sunday's route.
            Assert.Contains("rows 0 of 0", _app.Screen);
            _app.Do("menu Filter");
            // A whole region is labelled as ALL followed by the region in brackets.
            Assert.Contains("Region | ALL (South)", _app.Screen);
            _app.Do("back");
        }

        private void OpenSettings()
        {
            _app.Do("menu home");
            _app.Do("click Settings");
            Assert.Equal("SettingsActivity", _app.Activity);
        }

        /// <summary>Customers, Sunday's route (Greenleaf Grocery in the Brenton area, Harbour Kiosk in the Kestrel area).</summary>
        private void OpenSundayCustomers()
        {
            // A dialog may come up when the customers open, and Button2 dismisses it.
            _app.Do("click Customers");
            Screens.Settle(_app);
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button2");
            _app.Do("pick tabLayout 6");
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);
        }

        private void OpenRegionHierarchy()
        {
            _app.Do("menu Filter");
            // The region filter must start unset each time the customers are opened.
            Assert.Contains("Region | CommonTexts_All", _app.Screen);
            _app.Do("click Region");
            Screens.Settle(_app);
            Assert.Equal("CustomAttributeHierarchyActivity", _app.Activity);
        }

        /// <summary>Back on the customers, the filters dialog (still open) is closed.</summary>
        private void CloseFilters()
        {
            Screens.Settle(_app);
            Assert.Equal("CustomersActivity", _app.Activity);
            if (_app.Screen.Contains("dialog: "))
                _app.Do("back");
            // This makes sure no dialog is left over for the next step.
            Assert.DoesNotContain("dialog: ", _app.Screen);
        }

        /// <summary>The check box of a detail row by its caption, as "detail_item_editor#N" (Nth check box).</summary>
        internal static string CheckBox(string screen, string caption) => Editor(screen, caption, @"\[detail_item_editor (on|off)\b");

        /// <summary>The combo box of a detail row by its caption, as "detail_item_editor#N" (Nth list).</summary>
        internal static string Spinner(string screen, string caption) => Editor(screen, caption, @"\[detail_item_editor choices:");

        /// <summary>
        /// Finds the first "row N: caption" line, then counts the matches of kind on all the lines
        /// above it. That count is the editor's index: with one check box on each of rows 0 and 1
        /// and the caption on row 2, it returns "detail_item_editor#2".
        /// </summary>
        private static string Editor(string screen, string caption, string kind)
        {
            string[] lines = screen.Split('\n');
            // The \b keeps "Settings_Bluetooth" from matching "Settings_BluetoothIsOn", because
            // there is no word boundary between "h" and "I".
            int row = Array.FindIndex(lines, l => Regex.IsMatch(l, @"^\s*row \d+: " + Regex.Escape(caption) + @"\b"));
            // A missing caption fails the assertion and shows the whole screen.
            Assert.True(row >= 0, caption + " not on the screen:\n" + screen);
            int before = lines.Take(row).Sum(l => Regex.Matches(l, kind).Count);
            return "detail_item_editor#" + before;
        }

        /// <summary>The index of a combo box's choice.</summary>
        internal static string Choice(string screen, string text)
        {
            // Takes the digits before the first "N:text" that ends in " |" or "]". When nothing
            // matches, Groups[1].Value is an empty string.
            return Regex.Match(screen, @"(\d+):" + Regex.Escape(text) + @"( \||\])").Groups[1].Value;
        }
    }
}
