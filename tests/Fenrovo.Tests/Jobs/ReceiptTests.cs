using System;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Receipts;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 10: receipts — a receipt made during a visit for a customer's unpaid invoice (series,
    /// value, preview, save), the receipts list with its preview and cancel, and the cash
    /// register's count. The receipt screens sit behind the receipts licence, so they are opened
    /// as their callers (the visit's dashboard, the main menu) open them.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ReceiptTests
    {
        private readonly AppFixture _app;

        public ReceiptTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void MakeAReceiptForAnUnpaidInvoiceThenCancelIt()
        {
            VisitScreens.StartVisit(_app);
            int counter = SeriesCounter();
            MakeReceipt();
            // The header proposes the cash receipts' next number of their range.
            Assert.Contains($"Series | CH | {counter + 1}", _app.Screen);

            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("FV 8890", _app.Screen);
            _app.Do("check list_row_checkbox#" + InvoiceRow("FV 8890") + " on");
            _app.Do("pick tabLayout 0");
            Screens.Settle(_app);
            // The value is what is left to pay of the invoices chosen.
            Assert.Contains("Value \"213.90\"", _app.Screen);

            _app.Do("menu Save");
            Screens.Settle(_app);
            Assert.Equal("PreviewReceiptActivity", _app.Activity);
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("CustomerInfoActivity", _app.Activity);

            var receipt = _app.DeviceQuery("SELECT [ID], [Series], [Value], [DocumentStatusID], [PaymentModeID] FROM [_Receipts] WHERE [ID] < 0 AND [DocumentStatusID] <> 15").Single();
            Assert.Equal($"CH.{counter + 1}", receipt[1]);
            Assert.Equal(213.9, Convert.ToDouble(receipt[2]), 2);
            Assert.Equal(0L, Convert.ToInt64(receipt[3]));
            var detail = _app.DeviceQuery($"SELECT [InvoiceSeries], [PayedValue] FROM [_ReceiptDetails] WHERE [ReceiptID] = {receipt[0]}").Single();
            Assert.Equal("FV 8890", detail[0]);
            Assert.Equal(213.9, Convert.ToDouble(detail[1]), 2);
            // The invoice is paid, in cash, and the series moves on.
            Assert.Equal(0.0, InvoiceUnpaid("INV-8890"), 2);
            Assert.Equal(counter + 1, SeriesCounter());

            // The customer's receipts list it; its preview shows the invoice paid; cancelling it
            // gives the invoice back its debt.
            Presenting.Show<IReceiptsView>(_app, view => view.SelectedCustomer = Presenting.Customer(101), PredefinedButtons.Back);
            Assert.Contains($"CH.{counter + 1}", _app.Screen);
            _app.Do("click btnMore#0");
            Screens.Settle(_app);
            Assert.Equal("PreviewReceiptActivity", _app.Activity);
            Assert.Contains("FV 8890", _app.Screen);
            _app.Do("back");
            Screens.Settle(_app);
            _app.Do("click btnOptions#0");
            _app.Do("menu " + AppFixture.Text("CommonActions_Cancel"));
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal(15L, Convert.ToInt64(_app.DeviceQuery($"SELECT [DocumentStatusID] FROM [_Receipts] WHERE [ID] = {receipt[0]}")[0][0]));
            Assert.Equal(213.9, InvoiceUnpaid("INV-8890"), 2);
        }

        [Fact]
        public void AReceiptWithNoInvoiceChosenIsRefused()
        {
            VisitScreens.StartVisit(_app);
            int before = _app.DeviceQuery("SELECT [ID] FROM [_Receipts]").Count;
            MakeReceipt();
            _app.Do("menu Save");
            Screens.Settle(_app);
            // A receipt for invoices needs the invoices it pays.
            Assert.Contains(AppFixture.Text("ReceiptValidation_SelectInvoices"), _app.Screen);
            _app.Do("click Button1");
            Assert.Equal("MakeReceiptActivity", _app.Activity);
            Assert.Equal(before, _app.DeviceQuery("SELECT [ID] FROM [_Receipts]").Count);
        }

        [Fact]
        public void SearchTheReceiptsByCustomerOrSeries()
        {
            _app.Do(Screens.Open("Receipts.ReceiptsActivity", "ReceiptsViewProxy"));
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            // Newest receipts come first: Greenleaf's CH 17 of 3 days ago before Corner Market's CH 16 of 7 days ago.
            string all = _app.Screen;
            Assert.InRange(all.IndexOf("CH 17 /", StringComparison.Ordinal), 0, all.IndexOf("CH 16 /", StringComparison.Ordinal) - 1);
            // The search box keeps the receipts whose customer name or series holds the text.
            _app.Do("menu Search");
            _app.Do("type search_src_text Greenleaf");
            Screens.Settle(_app);
            long greenleaf = Convert.ToInt64(_app.DeviceQuery("SELECT COUNT(*) FROM [_Receipts] WHERE [CustomerID] = 102")[0][0]);
            string screen = _app.Screen;
            Assert.Contains($"rows 0-{greenleaf - 1} of {greenleaf}", screen);
            Assert.Contains("Greenleaf Grocery", screen);
            Assert.DoesNotContain("Corner Market Brenton", screen);
            _app.Do("type search_src_text ZZ99");
            Screens.Settle(_app);
            Assert.Contains("rows 0 of 0", _app.Screen);

            // A receipt the server sent without a payment mode is listed as well.
            _app.DeviceExecute("UPDATE [_Receipts] SET [PaymentModeID] = NULL WHERE [ID] = 3002");
            try
            {
                _app.BackToMain();
                _app.Do(Screens.Open("Receipts.ReceiptsActivity", "ReceiptsViewProxy"));
                _app.Do("pick tabLayout 1");
                Screens.Settle(_app);
                Assert.Contains("CH 17 /", _app.Screen);
            }
            finally
            {
                _app.DeviceExecute("UPDATE [_Receipts] SET [PaymentModeID] = 1 WHERE [ID] = 3002");
            }
        }

        [Fact]
        public void CountTheCashRegister()
        {
            // The main menu offers it while the day is being closed.
            Presenting.Show<ICashRegisterView>(_app, buttons: PredefinedButtons.OK | PredefinedButtons.Cancel);
            Assert.Equal("CashRegisterActivity", _app.Activity);
            Assert.Contains("rows 0-9 of 10", _app.Screen);
            _app.Do("type numberEdit#1 3");
            _app.Do("type numberEdit#3 2");
            // The footer totals the counts taken so far (a field's count is taken as it loses the focus).
            Assert.Contains(Utilities.FormatCurrencyValue(3 * 50m), _app.Screen);
            _app.Do("menu OK");
            Screens.Settle(_app);
            var counted = _app.DeviceQuery("SELECT C.[BanknoteID], C.[Number] FROM [_CashRegister] C WHERE C.[EmployeeDayID] = (SELECT [ID] FROM [_EmployeeDays] ORDER BY [Date] DESC LIMIT 1) AND C.[Number] > 0 ORDER BY C.[BanknoteID]")
                .Select(r => (Convert.ToInt64(r[0]), Convert.ToInt64(r[1]))).ToList();
            Assert.Equal(new[] { (2L, 3L), (4L, 2L) }, counted);
        }

        /// <summary>The visit's dashboard opens a receipt for its customer.</summary>
        private void MakeReceipt()
        {
            Presenting.Show<IMakeReceiptView>(_app, view => view.SelectedCustomer = Presenting.Customer(101), PredefinedButtons.Back | PredefinedButtons.Custom);
            Assert.Equal("MakeReceiptActivity", _app.Activity);
        }

        private int InvoiceRow(string series)
        {
            return ProductTests.Row(_app.Screen, series, "[list_row_checkbox");
        }

        private double InvoiceUnpaid(string linkID)
        {
            return Convert.ToDouble(_app.DeviceQuery($"SELECT [UnpaidValue] FROM [_UnpaidInvoices] WHERE [LinkID] = '{linkID}'")[0][0]);
        }

        private int SeriesCounter()
        {
            return Convert.ToInt32(_app.DeviceQuery("SELECT [Counter] FROM [_DocumentSeries] WHERE [Prefix] = 'CH'")[0][0]);
        }
    }
}
