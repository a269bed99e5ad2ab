using System;
using System.IO;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Documents;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 12: documents — the document series (activating the receipts' series), the sale
    /// documents kept on the web server, the multimedia documents (presentations) and a
    /// signature. These screens are opened as their callers (main menu, credit info, orders and
    /// sales) open them.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class DocumentTests
    {
        private readonly AppFixture _app;

        public DocumentTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void ActivateTheReceiptsSeries()
        {
            // As on a device where no receipt was made yet (the receipt screen activates the only
            // series on its own); what was active is put back afterwards.
            var wasActive = _app.DeviceQuery("SELECT [DocumentTypeID], [PrintLayoutID], [DocumentSeriesID] FROM [_ActiveSeries] WHERE [DocumentTypeID] = 1");
            _app.DeviceExecute("DELETE FROM [_ActiveSeries] WHERE [DocumentTypeID] = 1");
            try
            {
                Presenting.Show<IDocumentSeriesView>(_app, view =>
                {
                    view.DocumentType = DocumentType.Unspecified;
                    view.PrintLayout = null;
                    view.MandatorySeriesActivation = false;
                });
                Assert.Equal("DocumentSeriesActivity", _app.Activity);
                // Without the van sales licence only the receipts' series are offered; each row
                // shows the series' next number.
                Assert.Contains("CH.", _app.Screen);
                _app.Do("menu Filter");
                Screens.Settle(_app);
                Assert.Contains("choices: *0:Receipt]", _app.Screen);
                _app.Do("back");

                // Declined, the row stays unchecked; confirmed, the series is the receipts' active one.
                _app.Do("check list_row_checkbox#0 on");
                Assert.Contains(AppFixture.Text("DocumentSeries_ActivationConfirmation"), _app.Screen);
                _app.Do("click Button2");
                Screens.Settle(_app);
                Assert.Contains("[list_row_checkbox off]", _app.Screen);
                Assert.Empty(_app.DeviceQuery("SELECT [DocumentSeriesID] FROM [_ActiveSeries] WHERE [DocumentTypeID] = 1"));
                _app.Do("check list_row_checkbox#0 on");
                _app.Do("click Button1");
                Screens.Settle(_app);
                Assert.Contains("[list_row_checkbox on]", _app.Screen);
                var active = _app.DeviceQuery("SELECT S.[Prefix] FROM [_ActiveSeries] A INNER JOIN [_DocumentSeries] S ON S.[ID] = A.[DocumentSeriesID] WHERE A.[DocumentTypeID] = 1").Single();
                Assert.Equal("CH", active[0]);
                // The search box keeps the series whose number holds the text: none for the invoices' FX.
                _app.Do("menu Search");
                _app.Do("type search_src_text FX");
                Screens.Settle(_app);
                Assert.Contains("rows 0 of 0", _app.Screen);
            }
            finally
            {
                _app.BackToMain();
                _app.DeviceExecute("DELETE FROM [_ActiveSeries] WHERE [DocumentTypeID] = 1");
                foreach (object[] row in wasActive)
                    _app.DeviceExecute($"INSERT INTO [_ActiveSeries] ([DocumentTypeID], [PrintLayoutID], [DocumentSeriesID]) VALUES ({row[0]}, {(row[1] is DBNull ? "NULL" : row[1])}, {row[2]})");
            }
        }

        [Fact]
        public void SaleDocumentsNeedTheWebServer()
        {
            // Proforma invoices are asked of the office's web server, which doesn't answer here.
            Presenting.Show<ISaleDocumentsView>(_app, view =>
            {
                view.SaleDocumentType = SaleDocumentType.Proforma;
                view.EmployeeID = 1;
            });
            Assert.Equal("SaleDocumentsActivity", _app.Activity);
            string screen = _app.Screen;
            for (int i = 0; i < 20 && !screen.Contains("dialog: "); i++)
            {
                Screens.Settle(_app);
                screen = _app.Screen;
            }
            Assert.Contains(AppFixture.Text("CommonTexts_CouldNotRetrieveInformation"), screen);
            _app.Do("click Button1");
            Assert.Contains("rows 0 of 0", _app.Screen);

            // An order's delivered info (the orders list's action) asks them of any type (None).
            _app.BackToMain();
            Presenting.Show<ISaleDocumentsView>(_app, view =>
            {
                view.SaleDocumentType = SaleDocumentType.None;
                view.SelectedCustomer = Presenting.Customer(102);
                view.OrderID = 1002;
            });
            Assert.Equal("SaleDocumentsActivity", _app.Activity);
            Assert.Contains(AppFixture.Text("Orders_DeliveredInfo"), _app.Screen);
        }

        [Fact]
        public void ThePresentationsOfferedOutsideAVisit()
        {
            Presenting.Show<IMultimediaDocumentsView>(_app);
            Assert.Equal("MultimediaDocumentsActivity", _app.Activity);
            string screen = _app.Screen;
            // The price list is for every customer; the water promotion only for a customer group
            // and the capsule video for one customer.
            Assert.Contains("rows 0-0 of 1", screen);
            Assert.Contains("Price list | " + AppFixture.Text("MultimediaDocuments_NotDownloaded"), screen);

            // Download fetches it from the server; a tap opens the file in the device's viewer.
            _app.Do("menu " + AppFixture.Text("MultimediaDocuments_Download"));
            Screens.Settle(_app);
            Assert.Contains("Price list | 1.06 KB", _app.Screen);
            Assert.Contains("1_Price%20list.pdf typ=application/pdf", _app.Do("click \"Price list\""));
        }

        [Fact]
        public void SignAndKeepTheSignature()
        {
            var view = Presenting.Show<ISignatureView>(_app, v => v.Title = AppFixture.Text("Signature_ContactSignature"), PredefinedButtons.OK | PredefinedButtons.Cancel);
            Assert.Equal("SignatureActivity", _app.Activity);
            _app.Do("sign signaturePad");
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("MainActivity", _app.Activity);
            string path = ((SignaturePresenter)view.Presenter).SignaturePath;
            Assert.True(File.Exists(path), path);
            byte[] png = File.ReadAllBytes(path);
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
        }

        [Fact]
        public void AnEmptySignatureIsNotKept()
        {
            var view = Presenting.Show<ISignatureView>(_app, v => v.Title = AppFixture.Text("Signature_EmployeeSignature"), PredefinedButtons.OK | PredefinedButtons.Cancel);
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.False(File.Exists(((SignaturePresenter)view.Presenter).SignaturePath));
        }
    }
}
