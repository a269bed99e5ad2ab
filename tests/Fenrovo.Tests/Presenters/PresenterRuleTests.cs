using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model.Questionnaires;
using Fenrovo.Taltedex.Business.Model.Questionnaires.KPIs;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using Fenrovo.Taltedex.Presenters.Questionnaires.KPIs;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Tests.Business;
using Xunit;

namespace Fenrovo.Tests.Presenters
{
    /// <summary>
    /// The add-city screen's view as AddCityPresenter sees it: it keeps the items the presenter
    /// adds, hands them back by their data member and records the last data source; every other
    /// member does nothing and returns its type's default.
    /// </summary>
    public class AddCityViewDouble : DispatchProxy
    {
        public readonly Dictionary<string, DetailItemDescriptor> Items = new Dictionary<string, DetailItemDescriptor>();
        public object DataSource;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name.StartsWith("Add") && args.Length == 1 && args[0] is DetailItemDescriptor added)
                Items[added.DataMember ?? added.Caption] = added;
            else if (targetMethod.Name == nameof(IDetailView.GetItemProperties))
                return Items[(string)args[0]];
            else if (targetMethod.Name == "set_" + nameof(IDetailView.DataSource))
                DataSource = args[0];
            return MainViewDouble.DefaultOf(targetMethod.ReturnType);
        }
    }

    /// <summary>
    /// The product batches screen as MakeStockDocumentPresenter opens it for an unloading note
    /// (IProductBatchesView): it records the edit mode and the batch list it is given; every other
    /// member does nothing and returns its type's default.
    /// </summary>
    public class BatchesViewDouble : DispatchProxy
    {
        public BatchEditMode EditMode;
        public IBindingListView Batches;
        private IPresenter _presenter;

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                case "get_" + nameof(IProductBatchesView.EditMode):
                    return EditMode;
                case nameof(IProductBatchesView.SetHeaderListDataBinding):
                    Batches = (IBindingListView)args[0];
                    return null;
                case "get_" + nameof(IView.Presenter):
                    return _presenter;
                case "set_" + nameof(IView.Presenter):
                    _presenter = (IPresenter)args[0];
                    return null;
            }
            return MainViewDouble.DefaultOf(targetMethod.ReturnType);
        }
    }

    /// <summary>
    /// Rules of 006 that the jobs rest on and that their tests do not reach: the distance of a
    /// visit's fix from the customer, the new city's county choice (job 26) and the order of the
    /// question names in the product info results (job 17), the batches of an unloading note (job 11)
    /// and of a sale by the box (job 8), the bonus of a KPI with a zero target (job 17).
    /// </summary>
    [Collection(PresentersOnSyncedDatabase.Name)]
    public class PresenterRuleTests
    {
        private readonly SyncedDatabase _db;

        public PresenterRuleTests(SyncedDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task DistanceCountyChoiceAndQuestionOrder()
        {
            // Corner Market Brenton stands at 44.4056, 8.9463 (±10 m); a fix about 22 m north,
            // ±20 m, lies inside the combined accuracy: no distance.
            var customer = new CustomerRowItem(Customer.GetByID(101));
            var fix = new GpsPosition(44.4058, 8.9463) { Accuracy = 20 };
            MethodInfo distance = typeof(CustomersPresenter).GetMethod("ComputeDistanceFromCustomer", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(0m, (decimal)distance.Invoke(new CustomersPresenter(null, null, null, null), new object[] { customer, fix }));

            // A new city starts without a county, and the county list offers that empty choice,
            // so the first county (North County) is a choice of its own.
            IAddCityView view = DispatchProxy.Create<IAddCityView, AddCityViewDouble>();
            var presenter = new AddCityPresenter { View = view };
            presenter.ConfigureView();
            await ((IViewPresenter)presenter).LoadDataAsync();
            var counties = (DetailComboBoxItemDescriptor)((AddCityViewDouble)(object)view).Items["CountyID"];
            Assert.True(counties.AllowEmptySelection);
            Assert.Equal(0, ((City)((AddCityViewDouble)(object)view).DataSource).CountyID);

            // The names of a day's product info results follow the questions' positions, not the
            // order in which they were answered.
            var bestBefore = ProductInfoResult.CreateNew();
            bestBefore.ProductInfoID = 3;
            var shelfPrice = ProductInfoResult.CreateNew();
            shelfPrice.ProductInfoID = 1;
            var row = new ProductInfoResultRowItem(shelfPrice, new List<ProductInfoResult> { bestBefore, shelfPrice });
            Assert.Equal("Shelf price, Best before", row.QuestionsNames);
        }

        [Fact]
        public void AKPIWithAZeroTargetThatIsNotPassedGivesNoBonus()
        {
            // The water facings KPI (2, 10 points) aimed at none, as an out-of-stock KPI is, and
            // none counted: its row shows no bonus instead of dividing by the zero target.
            _db.Execute("UPDATE [_KPIs] SET [Target] = 0 WHERE [ID] = 2");
            try
            {
                KPIInfo facings = KPIInfo.GetByCustomerAndDate(103, System.DateTime.Today).Single(k => k.ID == 2);
                var row = new KPIInfoRowItem(facings, 0m);
                Assert.Null(row.BonusAchieved);
                Assert.Equal(string.Empty, row.BonusAchievedFormat);
            }
            finally
            {
                _db.Execute("UPDATE [_KPIs] SET [Target] = 4 WHERE [ID] = 2");
            }
        }

        [Fact]
        public async Task AnUnloadKeepsTheUndamagedBottlesWhenItsDamagedOnesAreLowered()
        {
            // Job 11: 60 bottles of water (product 1) in the van, 4 damaged ones in batch W2401
            // (36 bottles); W2402 holds 24.
            string restore = string.Join(";", _db.Query(
                "SELECT 'UPDATE [_EmployeeStocks] SET [Quantity] = ' || [Quantity] || ', [Damaged] = ' || [Damaged] || " +
                "' WHERE [ProductID] = 1' FROM [_EmployeeStocks] WHERE [ProductID] = 1 UNION ALL " +
                "SELECT 'UPDATE [_EmployeeStockBatchInfo] SET [Quantity] = ' || [Quantity] || ', [Damaged] = ' || [Damaged] || " +
                "' WHERE [Batch] = ''' || [Batch] || '''' FROM [_EmployeeStockBatchInfo] WHERE [ProductID] = 1")
                .Select(r => (string)r[0]));
            _db.Execute("UPDATE [_EmployeeStocks] SET [Quantity] = 60, [Damaged] = 4 WHERE [ProductID] = 1;" +
                        "UPDATE [_EmployeeStockBatchInfo] SET [Quantity] = 36, [Damaged] = 4 WHERE [Batch] = 'W2401';" +
                        "UPDATE [_EmployeeStockBatchInfo] SET [Quantity] = 24, [Damaged] = 0 WHERE [Batch] = 'W2402';");
            try
            {
                var stockManager = _db.Resolve<IStockManager>();
                stockManager.PrepareEmployeeProductsStock(0, 0, 0, 0, true, false, StockUnloadOptions.All);
                EmployeeProductStock water = stockManager.GetEmployeeProductsStock().Single(p => p.ProductID == 1);
                var presenter = new ProductBatchesPresenter(_db.Resolve<IOperationService>());
                IProductBatchesView view = DispatchProxy.Create<IProductBatchesView, BatchesViewDouble>();
                var recorder = (BatchesViewDouble)(object)view;
                recorder.EditMode = BatchEditMode.StockUnload;
                presenter.View = view;
                view.Presenter = presenter;
                presenter.SetStockItem(water);
                await ((IViewPresenter)presenter).LoadDataAsync();

                // The whole stock unloaded brings its 4 damaged bottles.
                water.RQuantity = 60;
                Assert.Equal(4m, water.RDamaged);
                // One damaged bottle less: the 56 undamaged ones stay in the unload.
                water.RDamaged = 1;
                Assert.Equal(57m, water.RQuantity);
                // The same on a batch: W2401 with 2 damaged keeps its 32 undamaged bottles.
                var w2401 = recorder.Batches.Cast<StockBatchInfoRowItem>().Single(b => b.Batch == "W2401");
                await presenter.SaveBatchQuantityAsync(w2401, 2, true);
                Assert.Equal(34m, w2401.RQuantity);
            }
            finally
            {
                _db.Execute(restore);
            }
        }

        [Fact]
        public async Task ASaleByTheBoxKeepsTheBottlesTypedOnABatch()
        {
            // Job 8: water sold by the box of 6 bottles; 7 bottles on batch W2401 make no whole
            // box, and the batch keeps them.
            var presenter = new ProductBatchesPresenter(_db.Resolve<IOperationService>());
            IProductBatchesView view = DispatchProxy.Create<IProductBatchesView, BatchesViewDouble>();
            var recorder = (BatchesViewDouble)(object)view;
            recorder.EditMode = BatchEditMode.Sale;
            presenter.View = view;
            view.Presenter = presenter;
            presenter.SetStockItem(EmployeeStock.GetByProductID(1), 2);
            await ((IViewPresenter)presenter).LoadDataAsync();

            var w2401 = recorder.Batches.Cast<StockBatchInfoRowItem>().Single(b => b.Batch == "W2401");
            await presenter.SaveBatchQuantityAsync(w2401, 7, false);
            Assert.Equal(7m, w2401.RQuantity);
        }
    }
}
