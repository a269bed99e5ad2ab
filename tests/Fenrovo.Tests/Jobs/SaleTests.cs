using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Hosting;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 8: sales from the van's stock, during a visit at Corner Market Brenton (customer 101).
    /// Make sale and the Sales list need the van-sales licence, so the test hands the visit's
    /// screen those entries as its dashboard tap would.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SaleTests
    {
        private readonly AppFixture _app;

        public SaleTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
            VisitScreens.StartVisit(_app);
        }

        [Fact]
        public void MakeASalePrintItsInvoiceAndFindItInTheSalesList()
        {
            decimal vanStock = Convert.ToDecimal(_app.DeviceQuery("SELECT [Quantity] FROM [_EmployeeStocks] WHERE [ProductID] = 4").First()[0]);
            // The invoices' series (FV, from 0001) issues its next number.
            int invoiceNumber = 1 + InvoiceCounter();
            OperationScreens.Navigate(_app, "MakeSale");
            OperationScreens.AnswerOpeningQuestions(_app, useProposal: false);
            Assert.Equal("MakeSaleActivity", _app.Activity);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            OperationScreens.TypeQuantity(_app, "Salted crackers 250 g", "1");

            _app.Do("menu " + AppFixture.Text("Operations_SalePreview"));
            Screens.Settle(_app);
            Assert.Equal("PreviewSaleActivity", _app.Activity);
            // A box of 10 packs at 1.10, VAT 10 %.
            Assert.Contains("12.10 EUR", _app.Screen);
            _app.Do("back");
            Screens.Settle(_app);

            // Finalizing asks for the print settings (the invoice series), then lists the invoice.
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Contains(AppFixture.Text("Operations_ConfirmFinalizeSale").Split('\n')[0], _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal("PrintConfigurationActivity", _app.Activity);
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("PrintDocumentsActivity", _app.Activity);
            _app.Do("menu " + AppFixture.Text("Printing_PrintAll"));
            Screens.Settle(_app);
            while (_app.Screen.Contains("dialog: "))
                _app.Do("click Button1");
            _app.Do("back");
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);

            object[] sale = _app.DeviceQuery("SELECT [ID], [Value], [VATValue], [Weight], [Series] FROM [_Sales] WHERE [CustomerID] = 101 AND [ID] < 0 ORDER BY [SaleDate] DESC").First();
            Assert.Equal(11.00m, Convert.ToDecimal(sale[1]));
            Assert.Equal(1.10m, Convert.ToDecimal(sale[2]));
            // In kg: 10 packs of 250 g.
            Assert.Equal(2.5m, Convert.ToDecimal(sale[3]));
            Assert.Equal("FV." + invoiceNumber.ToString("0000"), sale[4]);
            // The next invoice takes the number after it.
            Assert.Equal(invoiceNumber + 1, 1 + InvoiceCounter());
            List<object[]> details = _app.DeviceQuery("SELECT [ProductID], [BasicQuantity], [Value] FROM [_SaleDetails] WHERE [SaleID] = " + sale[0]);
            Assert.Equal("4 10 11", string.Join(" ", details.Single().Select(v => Convert.ToDecimal(v).ToString("0.##"))));
            // The van gave the 10 packs.
            Assert.Equal(vanStock - 10, Convert.ToDecimal(_app.DeviceQuery("SELECT [Quantity] FROM [_EmployeeStocks] WHERE [ProductID] = 4").First()[0]));
            // The printer (a file on the device) printed the invoice with its line.
            string invoice = Directory.GetFiles(Device.ExternalFolder, "Invoice_*.txt").OrderBy(File.GetLastWriteTimeUtc).Last();
            Assert.Contains("Salted crackers 250 g", File.ReadAllText(invoice));

            OperationScreens.Navigate(_app, "Sales");
            Assert.Equal("SalesActivity", _app.Activity);
            string list = _app.Screen;
            Assert.Contains("Corner Market Brenton", list);
            Assert.Contains("12.10 EUR", list);
            // All of the customer's sales: the search keeps those whose series holds the text.
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            _app.Do("menu Search");
            _app.Do("type search_src_text \"FV 40\"");
            Screens.Settle(_app);
            Assert.Matches(@"rows 0-0 of 1:\s+row 0: Corner Market Brenton \| Invoice FV 40 /", _app.Screen);
        }

        [Fact]
        public void ASaleProposalFillsTheSaleWithTheChosenProducts()
        {
            OperationScreens.Navigate(_app, "MakeSale");
            OperationScreens.AnswerOpeningQuestions(_app, useProposal: true);
            Assert.Equal("SaleProposalsActivity", _app.Activity);
            // The customer's standard proposal: 2 capsule packs and 24 cans of cola.
            string proposal = _app.Screen;
            Assert.Contains("rows 0-1 of 2", proposal);
            Assert.Contains("24 pc", proposal);

            // Only the cola (the capsules go through their batches and serial numbers).
            _app.Do("check list_row_checkbox#" + OperationScreens.Row(proposal, "Cola 0.33 l can") + " on");
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Screens.Settle(_app);
            Assert.Equal("MakeSaleActivity", _app.Activity);

            string products = _app.Screen;
            Assert.Equal("1 box", OperationScreens.Quantity(products, "Cola 0.33 l can"));
            Assert.DoesNotContain("Coffee machine capsules 50 pc", products);
            OperationScreens.Leave(_app);
        }

        [Fact]
        public void ASaleExportedToPdfLabelsTheAgentsPhoneAsAPhoneNumber()
        {
            // The office adds the agent's area, with his phone, to the sales' PDFs.
            _app.DeviceExecute("INSERT INTO [_CustomData] ([ID], [Property], [Value]) VALUES (901, 'spdfEmployeeArea', '1:2'), (902, 'spdfEmployeePhone', '1')");
            try
            {
                OperationScreens.Navigate(_app, "Sales");
                _app.Do("pick tabLayout 1");
                Screens.Settle(_app);
                _app.Do("click btnOptions#0");
                Assert.Contains("event: outside the app", _app.Do("menu " + AppFixture.Text("CommonActions_ExportToPdf")));
                Screens.Settle(_app);
                string pdf = Directory.GetFiles(Path.Combine(Path.GetDirectoryName(_app.DatabasePath), "Pdf"), "*.pdf").OrderBy(File.GetLastWriteTimeUtc).Last();
                List<string> lines = PdfLines(pdf);
                Assert.Contains(AppFixture.Text("CustomPdf_PhoneNumber") + ": +39 010 000001", lines);
                Assert.DoesNotContain(lines, line => line.StartsWith(AppFixture.Text("CustomPdf_Email")));
            }
            finally
            {
                _app.DeviceExecute("DELETE FROM [_CustomData] WHERE [ID] IN (901, 902)");
            }
        }

        private int InvoiceCounter()
        {
            return Convert.ToInt32(_app.DeviceQuery("SELECT [Counter] FROM [_DocumentSeries] WHERE [Prefix] = 'FV'").Single()[0]);
        }

        /// <summary>
        /// The texts a PDF shows: each is written as hex glyph codes, which the font's ToUnicode
        /// map turns back into characters.
        /// </summary>
        private static List<string> PdfLines(string file)
        {
            List<string> streams = PdfReader.Open(file, PdfDocumentOpenMode.Import).Internals.GetAllObjects().OfType<PdfDictionary>()
                .Where(o => o.Stream != null).Select(o => Encoding.Latin1.GetString(o.Stream.UnfilteredValue)).ToList();
            var map = new Dictionary<int, char>();
            foreach (Match range in streams.SelectMany(s => Regex.Matches(s, "<([0-9A-F]{4})><([0-9A-F]{4})><([0-9A-F]{4})>")))
            {
                int first = Convert.ToInt32(range.Groups[1].Value, 16);
                for (int code = first; code <= Convert.ToInt32(range.Groups[2].Value, 16); code++)
                    map[code] = (char)(Convert.ToInt32(range.Groups[3].Value, 16) + code - first);
            }
            return streams.SelectMany(s => Regex.Matches(s, @"<([0-9A-F\s]+)>\s*Tj")).Select(m => Regex.Replace(m.Groups[1].Value, @"\s", ""))
                .Select(hex => new string(Enumerable.Range(0, hex.Length / 4).Select(i => map.GetValueOrDefault(Convert.ToInt32(hex.Substring(4 * i, 4), 16), '?')).ToArray())).ToList();
        }
    }
}
