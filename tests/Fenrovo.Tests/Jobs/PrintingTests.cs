using System;
using System.IO;
using System.Linq;
using Android.Hosting;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Receipts;
using Fenrovo.Taltedex.Presenters.Stocks;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 24: printing — a report printed to the file printer (print configuration: layout,
    /// template, series, copies; the documents to print), to the Bluetooth printer the host
    /// stands in for, a list exported to PDF, and a print refused for want of a template.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PrintingTests
    {
        /// <summary>
        /// The collection's single app instance, shared by every test class in AppCollection;
        /// screens and data left behind carry over to the next test.
        /// </summary>
        private readonly AppFixture _app;

        public PrintingTests(AppFixture app)
        {
            _app = app;
            // Each test starts from the main screen, whatever screen the previous test ended on.
            _app.BackToMain();
        }

        [Fact]
        public void PrintTheCashRegisterToTheFilePrinter()
        {
            // Report files from earlier prints stay in the folder, so the count is taken before
            // printing; for example, 3 before and 4 after proves this print wrote exactly one new
            // file.
            int printed = Directory.GetFiles(Device.ExternalSubFolder(), "Report_*.txt").Length;
            string file = PrintCashRegister();
            // The file printer writes a new file for each print, named after the document type.
            Assert.Equal(printed + 1, Directory.GetFiles(Device.ExternalSubFolder(), "Report_*.txt").Length);
            // The path is the newest report file by write time, as PrintCashRegister returns it.
            Assert.Contains("CASH REGISTER", File.ReadAllText(file));
        }

        [Fact]
        public void PrintTheCashRegisterToTheBluetoothPrinter()
        {
            // The office switches the agent to a Bluetooth printer (a setting the sync brings); the
            // host's paired printer writes to a file.
            string output = Path.Combine(_app.Folder, "bluetooth.txt");
            Device.Inputs["bluetooth"] = output;
            // Sets the server's PrintMode to 1 and syncs it to the device; the finally block sets
            // it back to 0.
            SyncPrintMode(1);
            try
            {
                OpenCashRegisterPrint();
                // No printer chosen yet: the documents screen offers the Bluetooth settings.
                _app.Do("menu Printing_PrintAll");
                Screens.Settle(_app);
                Assert.Contains(AppFixture.Text("Printing_MissingBluetoothAddress"), _app.Screen);
                // The missing-address dialog must be dismissed before the action bar's menu can be
                // used.
                _app.Do("click Button1");
                _app.Do("menu \"" + AppFixture.Text("Printing_ConfigurationCaption") + "\"");
                Screens.Settle(_app);
                Assert.Equal("BluetoothSettingsActivity", _app.Activity);
                // Choosing the host's paired printer and saving returns to the documents screen
                // with an address set, so the second Print all can succeed.
                _app.Do("click \"File printer\"");
                _app.Do("menu Save");
                Screens.Settle(_app);
                Assert.Equal("PrintDocumentsActivity", _app.Activity);

                _app.Do("menu Printing_PrintAll");
                Screens.Settle(_app);
                Assert.Contains(AppFixture.Text("Printing_PrintFinished"), _app.Screen);
                _app.Do("click Button1");
                // Read as raw bytes, because the printer's control codes are not text.
                byte[] sent = File.ReadAllBytes(output);
                // The printer's codes frame the text: initialize (ESC @) and bold (ESC E 1).
                Assert.Equal(new byte[] { 27, 64 }, sent.Take(2).ToArray());
                // The control bytes decode to ASCII characters too, so the report text is still
                // found as a substring.
                Assert.Contains("CASH REGISTER", System.Text.Encoding.ASCII.GetString(sent));
            }
            finally
            {
                // Runs even after a failed assertion: home and BackToMain leave whatever screen is
                // open, so the drawer menu that SyncPrintMode uses is reachable.
                _app.Do("menu home");
                _app.BackToMain();
                SyncPrintMode(0);
                Device.Inputs.Remove("bluetooth");
            }
        }

        [Fact]
        public void PrintTheCashRegisterOnALayoutWithoutSeries()
        {
            // The office adds a second report layout with no number series, its two cash register
            // templates both marked default; the layout is chosen in the print configuration.
            _app.ServerScalar("INSERT INTO [_PrintLayouts] ([ID], [Name], [DocumentTypeID]) VALUES (5, 'Report narrow', 4)");
            // Both templates point at layout 5, which lets the cleanup delete them by
            // PrintLayoutID alone.
            _app.ServerScalar("INSERT INTO [_PrintTemplates] ([ID], [Name], [PrintOperationID], [PrinterID], [PrintLayoutID], [DetailsNo], [Copies], [LinkedDocumentTypeID], [StatusMask]) VALUES " +
                "(11, 'Cash register A', 13, 1, 5, 0, 1, NULL, 3), (12, 'Cash register B', 13, 1, 5, 0, 1, NULL, 3)");
            _app.ServerScalar("INSERT INTO [_PrintTemplateLines] ([ID], [PrintTemplateID], [LineNo], [DetailsCollection]) VALUES (111, 11, 1, NULL)");
            // Only template A gets a line and an item, so finding this text in the output shows
            // that template A was printed.
            _app.ServerScalar("INSERT INTO [_PrintTemplateItems] ([ID], [PrintTemplateLineID], [Category], [Item], [ColumnNo], [Length], [StartFrom], [Align], [Bold], [Italic], [Type], [Format]) VALUES " +
                "(111, 111, 0, 'NARROW REGISTER', 0, 40, 0, 1, 1, 0, 'S', NULL)");
            // The device sees the new layout only after this sync, so it must come before the
            // print screen opens.
            _app.Sync();
            try
            {
                _app.BackToMain();
                Presenting.Show<ICashRegisterView>(_app, buttons: PredefinedButtons.OK | PredefinedButtons.Cancel);
                _app.Do("menu CommonActions_Print");
                Screens.Settle(_app);
                // Index 1 of the first spinner is the second layout, the one just inserted; the
                // next assertions check that the choice took.
                _app.Do("pick detail_item_editor#0 1");
                Screens.Settle(_app);
                Assert.Contains("Print layout | Report narrow", _app.Screen);
                Assert.Contains("Cash register A", _app.Screen);
                _app.Do("menu OK");
                Screens.Settle(_app);
                Assert.Equal("PrintDocumentsActivity", _app.Activity);
                _app.Do("menu Printing_PrintAll");
                Screens.Settle(_app);
                Assert.Contains(AppFixture.Text("Printing_PrintFinished"), _app.Screen);
                _app.Do("click Button1");
                Assert.Contains(AppFixture.Text("DocumentStatus_Printed"), _app.Screen);
                // Takes the newest report file by write time, which is taken to be the one this
                // print wrote.
                string file = Directory.GetFiles(Device.ExternalSubFolder(), "Report_*.txt").Select(f => new FileInfo(f)).OrderByDescending(f => f.LastWriteTimeUtc).First().FullName;
                Assert.Contains("NARROW REGISTER", File.ReadAllText(file));
            }
            finally
            {
                _app.Do("menu home");
                _app.BackToMain();
                // Deletes children before parents (items, lines, templates, then the layout), then
                // syncs so the device drops them as well.
                _app.ServerScalar("DELETE FROM [_PrintTemplateItems] WHERE [ID] = 111");
                _app.ServerScalar("DELETE FROM [_PrintTemplateLines] WHERE [ID] = 111");
                _app.ServerScalar("DELETE FROM [_PrintTemplates] WHERE [PrintLayoutID] = 5");
                _app.ServerScalar("DELETE FROM [_PrintLayouts] WHERE [ID] = 5");
                _app.Sync();
            }
        }

        [Fact]
        public void PrintTheReceiptsReportAndExportTheListToPdf()
        {
            Presenting.Show<IReceiptsView>(_app);
            // Switches to the list's second tab before printing.
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            _app.Do("menu CommonActions_Print");
            Screens.Settle(_app);
            Assert.Equal("PrintConfigurationActivity", _app.Activity);
            Assert.Contains("Receipts report", _app.Screen);
            _app.Do("menu OK");
            Screens.Settle(_app);
            _app.Do("menu Printing_PrintAll");
            Screens.Settle(_app);
            _app.Do("click Button1");
            // The report is read from the newest file by write time.
            string report = File.ReadAllText(Directory.GetFiles(Device.ExternalSubFolder(), "Report_*.txt").Select(f => new FileInfo(f)).OrderByDescending(f => f.LastWriteTimeUtc).First().FullName);
            Assert.Contains("RECEIPTS REPORT", report);
            Assert.Contains("CH 16", report);
            Assert.Contains("CH 17", report);
            // Back leaves the documents screen and returns to the receipts list for the export.
            _app.Do("back");
            Screens.Settle(_app);

            // The same list as a PDF, handed to the device's PDF viewer.
            Assert.Equal("ReceiptsActivity", _app.Activity);
            // Do returns the host's output; handing the PDF to another app shows up there as an
            // event.
            Assert.Contains("event: outside the app", _app.Do("menu CommonActions_ExportToPdf"));
            Screens.Settle(_app);
            // Exported PDFs are written to a Pdf folder beside the app's database.
            string pdf = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pdf"), "*.pdf").Select(f => new FileInfo(f)).OrderByDescending(f => f.LastWriteTimeUtc).First().FullName;
            // Every PDF file begins with the bytes "%PDF", so checking its first four bytes shows
            // a PDF was written.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(pdf).Take(4).ToArray()));
        }

        [Fact]
        public void AReportWithoutATemplateIsNotPrinted()
        {
            // The stock report has no template for the agent's printer.
            Presenting.Show<IStocksView>(_app);
            _app.Do("menu CommonActions_Print");
            Screens.Settle(_app);
            Assert.Equal("PrintConfigurationActivity", _app.Activity);
            Assert.Contains(AppFixture.Text("Printing_EmptyTemplateSelection"), _app.Screen);
            // With no template chosen, OK does not move on, and the configuration screen stays
            // open.
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("PrintConfigurationActivity", _app.Activity);
            // A dialog may or may not follow the refused OK, so it is dismissed only when one is
            // shown.
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button1");
            // Back does nothing on the print configuration: its close button leaves it.
            _app.Do("menu home");
            Screens.Settle(_app);
        }

        /// <summary>The cash register's print: configuration, then the documents to print.</summary>
        private void OpenCashRegisterPrint()
        {
            // Shown with OK and Cancel buttons, as the screen's caller shows it.
            Presenting.Show<ICashRegisterView>(_app, buttons: PredefinedButtons.OK | PredefinedButtons.Cancel);
            _app.Do("menu CommonActions_Print");
            Screens.Settle(_app);
            Assert.Equal("PrintConfigurationActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("Print layout | Report", screen);
            Assert.Contains("Cash register", screen);
            // Reports are numbered in their own series.
            Assert.Contains("Series | RP |", screen);
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("PrintDocumentsActivity", _app.Activity);
        }

        private string PrintCashRegister()
        {
            OpenCashRegisterPrint();
            _app.Do("menu Printing_PrintAll");
            Screens.Settle(_app);
            Assert.Contains(AppFixture.Text("Printing_PrintFinished"), _app.Screen);
            _app.Do("click Button1");
            Assert.Contains(AppFixture.Text("DocumentStatus_Printed"), _app.Screen);
            // Returns the newest report file, the one the caller reads.
            return Directory.GetFiles(Device.ExternalSubFolder(), "Report_*.txt").Select(f => new FileInfo(f)).OrderByDescending(f => f.LastWriteTimeUtc).First().FullName;
        }

        /// <summary>The office's print mode setting, brought to the device by a sync.</summary>
        private void SyncPrintMode(int mode)
        {
            // Only the server is changed here; the device's copy changes through the sync that
            // follows.
            _app.ServerScalar("UPDATE [_hhcParameters] SET [Value] = @value WHERE [Property] = 'PrintMode'", ("@value", mode.ToString()));
            _app.Do("menu " + AppFixture.Text("NavigationAction_Synchronize"));
            Assert.Equal("SynchronizationActivity", _app.Activity);
            _app.Do("click btnSync");
            // The sync runs in the background, so the test waits for it before checking for the
            // success message.
            _app.Do("wait 60");
            Assert.Contains(AppFixture.Text("SynchronizationView_SyncSuccess"), _app.Screen);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            _app.WalkToDashboard();
            // Reads the device's own copy of the parameter, confirming that the sync brought the
            // new mode.
            Assert.Equal(mode.ToString(), _app.DeviceQuery("SELECT [Value] FROM [_hhcParameters] WHERE [Property] = 'PrintMode'")[0][0]);
        }
    }
}
