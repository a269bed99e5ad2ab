/*
 * Lists report totals per category for a period chosen by the user and opens a detail view for a
 * selected row. OnBeginLoadViewDataAsync creates the ReportsFilterData behind the period and
 * checkbox filters and subscribes to its changes. Each change reloads the list under the view
 * lock. ProvideListItems chooses the categories from the user's permissions and asks the report
 * manager for their totals using the filter values, so it needs the filter object to exist.
 * OnUnloadData unsubscribes and disposes the filter object, and RebindData hands it back to the
 * view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  public class TotalsPresenter : DocumentsPresenter<ReportCategoryInfo, ReportCategoryInfoRowItem, ITotalsView>
  {
    private readonly IReportManager _reportManager;

    private readonly IAuthorizationService _authorizationService;

    /// <summary>
    /// The filter object is created in OnBeginLoadViewDataAsync and disposed and set to null in
    /// OnUnloadData.
    /// </summary>
    private ReportsFilterData _filterData;

    public TotalsPresenter(IReportManager reportManager, IAuthorizationService authorizationService)
    {
      _reportManager = reportManager;
      _authorizationService = authorizationService;
    }

    public override void ConfigureView()
    {
      View.Title = Resources.CommonTexts_TotalPlural;
      View.DelayLoad = false;
      View.NeedsSavingConfirmation = false;
    }

    protected override BusinessObjectCollection<ReportCategoryInfoRowItem> ProvideListItems()
    {
      // Categories are added in the order orders, delivered orders, sales, returns, receipts.
      // Delivered orders come only with the order permission.
      var categories = new List<ReportCategory>();
      if (_authorizationService.CanTakeOrders())
      {
        categories.AddRange(new[]
        {
          ReportCategory.Orders,
          ReportCategory.DeliveredOrders
        });
      }
      if (_authorizationService.CanMakeSales())
      {
        categories.AddRange(new[] { ReportCategory.Sales });
      }
      if (_authorizationService.CanMakeReturns())
      {
        categories.AddRange(new[] { ReportCategory.Returns });
      }
      if (_authorizationService.CanMakeReceipts())
      {
        categories.AddRange(new[] { ReportCategory.Receipts });
      }

      // The period and flag are read from _filterData at call time, and each returned category
      // info becomes one row item.
      var items = _reportManager.GetTotals(categories, _filterData.DatePeriod.Start, _filterData.DatePeriod.End, _filterData.ExcludeInvalidated)
        .Select(reportCategoryInfo => new ReportCategoryInfoRowItem(reportCategoryInfo)).ToList();
      return new BusinessObjectCollection<ReportCategoryInfoRowItem>(items);
    }

    protected override void ApplyFilterCore()
    {
      // The base filtering runs first, and the text filter is then applied to the items.
      base.ApplyFilterCore();
      // The search text matches what the row shows: its category's name (the totals are not kept
      // per customer).
      Items.ApplyTextFilter(ReportCategoryInfoRowItem.NameProperty, View.SearchBarText);
    }

    protected override BusinessObjectConnector<ReportCategoryInfo> CreateConnector()
    {
      // Asking for a connector always throws NotSupportedException.
      throw new NotSupportedException();
    }

    protected override Task OnBeginLoadViewDataAsync()
    {
      _filterData = new ReportsFilterData();
      View.AddFilter(new DetailPeriodItemDescriptor(Resources.CommonTexts_Period, nameof(ReportsFilterData.DatePeriod), DateTimePickerStyle.Date) { AllowEmptyPeriod = false });
      View.AddFilter(new DetailCheckBoxItemDescriptor(Resources.Totals_ExcludeInvalidated, nameof(ReportsFilterData.ExcludeInvalidated)));
      // The handler is attached before the object becomes the view's filter data source.
      _filterData.FilterChanged += OnFilterDataChanged;
      View.FiltersDataSource = _filterData;

      // Simple and advanced search are both enabled. The prompt text depends on the local
      // SearchCustomersByAddress setting.
      View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced), LocalSettings.Instance.SearchCustomersByAddress ? Resources.Customers_SearchByNameOrAddress : Resources.Customers_SearchByName);
      return base.OnBeginLoadViewDataAsync();
    }

    protected override async Task OnShowDocumentAsync(ReportCategoryInfoRowItem reportItem)
    {
      // A null row does nothing.
      if (reportItem == null) return;

      // The using block disposes the detail view only after DisplayPresentationViewAsync has
      // completed. The cast expects the view's presenter to be a ReportDetailsPresenter.
      using (var view = GetView<IReportDetailsView>())
      {
        view.CurrentReportCategory = reportItem.BusinessObject.Category;
        var viewPresenter = (ReportDetailsPresenter)view.Presenter;
        // The current period and flag are copied so that the detail view uses the same filter
        // settings as the list row.
        viewPresenter.DatePeriod = _filterData.DatePeriod;
        viewPresenter.ExcludeInvalidated = _filterData.ExcludeInvalidated;

        await View.DisplayPresentationViewAsync(view, PredefinedButtons.Back);
      }
    }

    protected override NavigationGroup GetDocumentActions(ReportCategoryInfoRowItem documentItem)
    {
      return base.GetDocumentActions(documentItem);
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();

      // The null check turns an unload before any load, or a second unload, into a no-op for the
      // filter object.
      if (_filterData != null)
      {
        _filterData.FilterChanged -= OnFilterDataChanged;
        DisposeHelper.DisposeAndNullify(ref _filterData);
      }
      View.FiltersDataSource = null;
    }

    public override void RebindData()
    {
      base.RebindData();
      // After the base rebind, the view gets the same filter object back as its data source.
      View.FiltersDataSource = _filterData;
    }

    private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
    {
      // If the view lock cannot be taken, this change is ignored and the list is not reloaded.
      if (!AquireViewLock(true)) return;
      try
      {
        _filterData.IsBusy = true;
        await LoadListDataAsync();
      }
      finally
      {
        // The finally block clears IsBusy and releases the lock even when loading throws.
        _filterData.IsBusy = false;
        ReleaseViewLock();
      }
    }
  }
}
