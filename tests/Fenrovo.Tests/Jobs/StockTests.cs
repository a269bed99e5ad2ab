using System;
using System.Linq;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Stocks;
using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 11: stocks — the van's stock with its batches, the stock documents (a loading note
    /// loaded into the van, an unloading note made, previewed and deleted), and a stock request
    /// from the proposal. The stock screens sit behind the van sales licence, so they are opened
    /// as the main menu opens them; the stock documents with the host's open, their settings in
    /// the view proxy as a person types them.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StockTests
    {
        private readonly AppFixture _app;

        public StockTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void TheVansStockAndAProductsBatches()
        {
            Presenting.Show<IStocksView>(_app);
            Assert.Equal("StocksActivity", _app.Activity);
            string screen = _app.Screen;
            Assert.Contains("Sparkling water 1.5 l", screen);
            // Only products with batches have the more button, at once on the first opening.
            Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("[btnMore]")));

            _app.Do("click btnMore#" + ProductTests.Row(screen, "Sparkling water 1.5 l"));
            Screens.Settle(_app);
            Assert.Equal("ProductBatchesActivity", _app.Activity);
            screen = _app.Screen;
            Assert.Contains("W2401", screen);
            Assert.Contains("W2402", screen);
            Assert.Contains("2 " + AppFixture.Text("CommonTexts_BatchPlural"), screen);
        }

        [Fact]
        public void LoadTheWaitingLoadingNoteIntoTheVan()
        {
            OpenStockDocuments();
            double water = VanStock(1);
            string note = "Loading note#2240";
            Assert.Contains(note, _app.Screen);
            // The search box keeps the documents whose type, series or details hold the text.
            _app.Do("menu Search");
            _app.Do("type search_src_text 2240");
            Screens.Settle(_app);
            Assert.Contains("rows 0-0 of 1", _app.Screen);
            _app.Do("click btnOptions#" + OptionsRow(note));
            _app.Do("menu \"" + AppFixture.Text("StockDocuments_Load") + "\"");
            Assert.Contains(AppFixture.Text("StockDocuments_ConfirmLoadStock"), _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);

            var loaded = _app.DeviceQuery("SELECT [EmployeeDayID], [DocumentStatusID] FROM [_StockNotes] WHERE [LinkID] = 'SN-2240'").Single();
            Assert.NotNull(loaded[0]);
            Assert.Equal((long)DocumentStatus.Loaded, Convert.ToInt64(loaded[1]));
            // The note's 36 bottles are in the van; a loaded note has nothing left to do.
            Assert.Equal(water + 36, VanStock(1), 3);
            Assert.Equal(-1, OptionsRow(note));
        }

        [Fact]
        public void MakeAnUnloadingNotePreviewItAndDeleteIt()
        {
            OpenStockDocuments();
            double crackers = VanStock(4), juice = VanStock(2), cola = VanStock(3);
            double colaDamaged = Convert.ToDouble(_app.DeviceQuery("SELECT [Damaged] FROM [_EmployeeStocks] WHERE [ProductID] = 3")[0][0]);
            _app.Do("menu \"" + AppFixture.Text("StockDocuments_NewStockUnload") + "\"");
            Screens.Settle(_app);
            Assert.Equal("MakeStockDocumentActivity", _app.Activity);
            _app.Do("type \"Comments (###)\" End of day");
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            // All the cans, then only one of the damaged ones: the undamaged cans stay unloaded.
            _app.Do("type Quantity#" + EditorRow("Cola 0.33 l can") + " " + cola);
            _app.Do("type Damaged#" + EditorRow("Cola 0.33 l can", "Damaged") + " 1");
            _app.Do("type Quantity#" + EditorRow("Salted crackers 250 g") + " 3");
            _app.Do("type Quantity#" + EditorRow("Orange juice 1 l") + " 4");
            _app.Do("menu OK");
            Screens.Settle(_app);
            Assert.Equal("StockDocumentsActivity", _app.Activity);

            var note = _app.DeviceQuery("SELECT [ID], [DocumentStatusID] FROM [_UnloadingNotes] WHERE [ID] < 0").Single();
            Assert.Equal((long)DocumentStatus.Printing, Convert.ToInt64(note[1]));
            var lines = _app.DeviceQuery($"SELECT [ProductID], [Quantity] FROM [_UnloadingNoteDetails] WHERE [UnloadingNoteID] = {note[0]} ORDER BY [ProductID]")
                .Select(r => (Convert.ToInt64(r[0]), Convert.ToDouble(r[1]))).ToList();
            Assert.Equal(new[] { (2L, 4.0), (3L, cola - colaDamaged + 1), (4L, 3.0) }, lines);
            Assert.Equal(crackers - 3, VanStock(4), 3);
            Assert.Equal(juice - 4, VanStock(2), 3);

            // Its preview lists what it takes out of the van.
            string partial = AppFixture.Text("StockUnloadType_Partial");
            _app.Do("click btnMore#" + ProductTests.Row(_app.Screen, partial));
            Screens.Settle(_app);
            Assert.Equal("PreviewStockDocumentActivity", _app.Activity);
            Assert.Contains("Salted crackers 250 g", _app.Screen);
            Assert.Contains("Orange juice 1 l", _app.Screen);
            _app.Do("back");
            Screens.Settle(_app);

            // Not printed yet, it can be deleted, which puts the stock back.
            _app.Do("click btnOptions#" + OptionsRow(partial));
            _app.Do("menu " + AppFixture.Text("CommonActions_Delete"));
            Assert.Contains(AppFixture.Text("StockDocuments_ConfirmDeleteStockDocument"), _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Empty(_app.DeviceQuery("SELECT [ID] FROM [_UnloadingNotes] WHERE [ID] < 0"));
            Assert.Equal(crackers, VanStock(4), 3);
            Assert.Equal(juice, VanStock(2), 3);
        }

        [Fact]
        public void AnUnloadingNoteTakesNoMoreThanTheVanHas()
        {
            OpenStockDocuments();
            _app.Do("menu \"" + AppFixture.Text("StockDocuments_NewStockUnload") + "\"");
            Screens.Settle(_app);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            double juice = VanStock(2);
            int row = EditorRow("Orange juice 1 l");
            _app.Do($"type Quantity#{row} {juice + 100}");
            // Moving on to the next field takes the quantity typed.
            _app.Do("type Quantity#" + EditorRow("Salted crackers 250 g") + " 0");
            Screens.Settle(_app);
            Assert.Contains(string.Format(AppFixture.Text("StockDocuments_InvalidQuantity"), "Orange juice 1 l"), _app.Screen);
            _app.Do("click Button1");
            Assert.Equal(juice, Convert.ToDouble(_app.DeviceQuery("SELECT [RQuantity] FROM [_EmployeeProductsStock] WHERE [ProductID] = 2")[0][0]), 3);
            _app.Do("menu home");
            Screens.Settle(_app);
            if (_app.Screen.Contains("dialog: "))
                _app.Do("click Button2");
            Screens.Settle(_app);
        }

        [Fact]
        public void AskTheWarehouseForTheProposedStock()
        {
            // The stock documents' new request opens the request; its menu shows the proposal.
            Presenting.Show<IMakeStockDocumentView>(_app, view => view.DocumentType = StockDocumentTypes.StockRequest, PredefinedButtons.OK | PredefinedButtons.Cancel);
            Assert.Equal("MakeStockDocumentActivity", _app.Activity);
            _app.Do("menu \"" + AppFixture.Text("StockDocuments_PreviewRequest") + "\"");
            Screens.Settle(_app);
            Assert.Equal("StockProposalActivity", _app.Activity);
            string screen = _app.Screen;
            // The proposal is worked out from the sales history of the period.
            Assert.Contains("Cola 0.33 l can", screen);
            Assert.Contains("Valued at \"48 pc\"", screen);

            _app.Do("type Request#" + EditorRow("Cola 0.33 l can", "Request") + " 24");
            _app.Do("menu home");
            Assert.Contains(AppFixture.Text("CommonTexts_SaveDataConfirmation"), _app.Screen);
            _app.Do("click Button1");
            Screens.Settle(_app);
            Assert.Equal("MakeStockDocumentActivity", _app.Activity);
            _app.Do("pick tabLayout 1");
            Screens.Settle(_app);
            Assert.Contains("Request \"24 pc\"", _app.Screen);
            _app.Do("menu home");
            Screens.Settle(_app);
        }

        /// <summary>The stock documents as the host's open starts them, their settings in the view proxy.</summary>
        private void OpenStockDocuments()
        {
            _app.Do(VisitScreens.Open("Stocks.StockDocumentsActivity", "Stocks.StockDocumentsViewProxy", $"'StockTypes':{(int)(StockDocumentTypes.StockNote | StockDocumentTypes.UnloadingNote)},'AllowStockOperations':true"));
            Screens.Settle(_app);
            Assert.Equal("StockDocumentsActivity", _app.Activity);
        }

        /// <summary>The index among the rows' option buttons of the row with a text; -1 when it has none.</summary>
        private int OptionsRow(string text)
        {
            return ProductTests.Row(_app.Screen, text, "[btnOptions]");
        }

        /// <summary>The index of a product's row among the rows with editors.</summary>
        private int EditorRow(string product, string caption = "Quantity")
        {
            return ProductTests.Row(_app.Screen, product, "label: " + caption);
        }

        private double VanStock(int productID)
        {
            return Convert.ToDouble(_app.DeviceQuery($"SELECT [Quantity] FROM [_EmployeeStocks] WHERE [ProductID] = {productID}")[0][0]);
        }
    }
}
