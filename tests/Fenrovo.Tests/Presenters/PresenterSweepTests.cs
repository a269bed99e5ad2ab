using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Stocks;
using Fenrovo.Tests.Business;
using Xunit;

namespace Fenrovo.Tests.Presenters
{
    /// <summary>
    /// The product batches screen as MakeStockDocumentPresenter opens it for an unloading note
    /// (IProductBatchesView): it records the edit mode and the batch list it is given; every other
    /// member does nothing and returns its type's default (a completed task for async members).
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
            Type type = targetMethod.ReturnType;
            if (type == typeof(void))
                return null;
            if (type == typeof(Task))
                return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                Type result = type.GetGenericArguments()[0];
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(result)
                    .Invoke(null, new[] { result.IsValueType ? Activator.CreateInstance(result) : null });
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>
    /// Rules of the presenters that the first commit's comments told wrongly and that the jobs
    /// rest on without a job test reaching them.
    /// </summary>
    [Collection(PresentersOnSyncedDatabase.Name)]
    public class PresenterSweepTests
    {
        private readonly SyncedDatabase _db;

        public PresenterSweepTests(SyncedDatabase db)
        {
            _db = db;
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
    }
}
