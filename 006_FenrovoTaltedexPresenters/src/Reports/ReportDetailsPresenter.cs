/*
 * Shows a sortable, searchable list of report detail rows for one report category and date period,
 * with a footer of totals. ConfigureView sets up the title, subtitle and sort choices.
 * OnBeginLoadViewDataAsync creates the product filter data, subscribes to it and prepares the
 * report on a background task. ProvideListItems then reads the details, narrowed by the three
 * product filter IDs and the measure unit. ApplyFilterCore narrows the list further by search
 * text, and UpdateFooter sums the rows. A change to a filter goes through OnFilterDataChanged,
 * which refetches only the filter levels below the changed one and then reloads the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    /// <summary>
    /// A list presenter over ReportDetailInfo records, each wrapped in a ReportDetailRowItem. It
    /// needs DatePeriod and ExcludeInvalidated to be set before the view is configured and loaded.
    /// </summary>
    public class ReportDetailsPresenter : Fenrovo.CompactFramework.Presentation.ListPresenter<ReportDetailInfo, ReportDetailRowItem, IReportDetailsView>
    {
        #region private Fields

        private readonly IReportManager _reportManager;
        private readonly IProductManager _productManager;
        /// <summary>
        /// Owned by this presenter: it is created on each load, attached to the view as the filter
        /// panel's source, and unsubscribed and disposed in OnUnloadData. ProvideListItems,
        /// UpdateFooter and GetFiltersKey read it without a null check.
        /// </summary>
        private ProductsFilterData _filterData;

        #endregion //private Fields

        public ReportDetailsPresenter(IReportManager reportManager, IProductManager productManager)
        {
            _reportManager = reportManager;
            _productManager = productManager;
        }

        public override void ConfigureView()
        {
            // The resource key is "ReportCategory_" followed by the string form of the view's
            // current category.
            this.View.Title = Resources.ResourceManager.GetString(string.Format("ReportCategory_{0}", this.View.CurrentReportCategory));
            // On a phone the subtitle is only the period. Elsewhere it carries a label, as
            // "Period: " followed by the period text.
            this.View.Subtitle = this.IsRunningOnPhone ? this.DatePeriod.ToString() : string.Concat(Resources.CommonTexts_Period, ": ", this.DatePeriod);
            this.View.FiltersTitle = Resources.Products_FiltersTitle;

            this.View.SetSearchMode((SearchMode.Simple | SearchMode.Advanced));
            this.View.DelayLoad = false;
            this.View.NeedsSavingConfirmation = false;

            this.View.AllowSort = true;
            // Each entry pairs a ReportDetailRowItem property name with its display label, so the
            // names must match that row type's properties.
            this.View.SetSortingProperties(new List<PropertyNameInfo>
            {
                new PropertyNameInfo("Name", Resources.CommonTexts_Name),
                new PropertyNameInfo("ProductCode", Resources.CommonTexts_Code),
                new PropertyNameInfo("FormattedQuantity", Resources.Operations_Quantity),
                new PropertyNameInfo("ValueWithVAT", Resources.CommonTexts_Value),
                new PropertyNameInfo("FormattedValueWithoutVAT", Resources.CommonTexts_Value + " (-" + Resources.CommonTexts_VAT + ")"),
                new PropertyNameInfo("FormattedWeight", Resources.CommonTexts_Weight)
            });
        }

        protected override async Task OnBeginLoadViewDataAsync()
        {
            // A fresh filter object is built on each load. The depot filter is off, and the
            // measure unit filter follows the "MeasureUnitsFilter" application setting, which
            // defaults to false.
            _filterData = new ProductsFilterData
            {
                UseDepotFilter = false,
                UseMeasureUnitFilter = ApplicationContext.Current.GetSetting("MeasureUnitsFilter", false)
            };
            _filterData.ConfigureTargetView(this.View);
            // The matching unsubscribe is in OnUnloadData. Because the object is new on each load,
            // the handler is attached once per filter object.
            _filterData.FilterChanged += OnFilterDataChanged;

            this.View.FiltersDataSource = _filterData;

            // Report preparation runs off the calling thread. It is awaited, so this method
            // returns only after PrepareReportDetails has finished with the category, period
            // bounds and invalidation flag.
            await Task.Run(() =>
            {
                // Prepares report-details data
                _reportManager.PrepareReportDetails(View.CurrentReportCategory, DatePeriod.Start, DatePeriod.End, ExcludeInvalidated);
            });
        }

        protected override BusinessObjectCollection<ReportDetailRowItem> ProvideListItems()
        {
            // Asks the manager for the current category's details under the current filter IDs and
            // measure unit, and wraps each record in a row item.
            return new BusinessObjectCollection<ReportDetailRowItem>(
                _reportManager.GetReportDetails(View.CurrentReportCategory, _filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID, _filterData.MeasureUnitID)
                    .Select(reportDetailInfo => new ReportDetailRowItem(reportDetailInfo)).ToList());
        }

        protected override async Task LoadFiltersData()
        {
            // The first load starts at level 1, so all filter levels are fetched. applyFilter is
            // false, so this call does not itself reload the list.
            await this.LoadFiltersDataAsync(1, false);
        }

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();

            // Nothing is filtered before the items exist.
            if (this.Items == null)
            {
                return;
            }

            IFilterSpecification<ReportDetailRowItem> filterSpec = null;
            // The search text is matched against Name or ProductCode, so a row that matches either
            // one stays visible.
            if (!string.IsNullOrEmpty(this.View.SearchBarText))
            {
                // Name-filter
                filterSpec = BusinessObjectBase<ReportDetailRowItem>.PropertyFilteredBy("Name", this.View.SearchBarText, false, true)
                             .Or(BusinessObjectBase<ReportDetailRowItem>.PropertyFilteredBy("ProductCode", this.View.SearchBarText, false, true));
            }

            // An empty search bar removes any earlier filter, so all items show again.
            if (filterSpec != null)
            {
                this.Items.ApplyFilter(filterSpec);
            }
            else
            {
                this.Items.RemoveFilter();
            }
        }

        protected override void UpdateFooter()
        {
            if (this.Items == null)
            {
                return;
            }

            decimal totalQuantity = default(decimal), totalValue = default(decimal), totalValueWithoutVAT = default(decimal), totalWeight = default(decimal);
            totalQuantity = this.Items.Sum(x => x.BusinessObject.Quantity);
            totalValue = this.Items.Sum(x => x.BusinessObject.ValueWithVAT);
            totalValueWithoutVAT = this.Items.Sum(x => x.BusinessObject.ValueNoVAT);
            totalWeight = this.Items.Sum(x => x.BusinessObject.Weight);

            // The quantity is formatted with the unit looked up from the filter's MeasureUnitID.
            // The last argument is true only when that ID is greater than zero.
            var totalQuantityDescription = string.Concat(Resources.CommonTexts_TotalQuantity, ": ", Utilities.FormatQuantityValue(totalQuantity, MeasureUnitInfo.GetByID(_filterData.MeasureUnitID), _filterData.MeasureUnitID > 0));
            var totalValueDescription = string.Concat(Resources.CommonTexts_TotalValue, ": ", Utilities.FormatCurrencyValue(totalValue));
            var totalValueWithoutVATDescription = string.Concat(Resources.CommonTexts_TotalValue, " (-", Resources.CommonTexts_VAT, "): ", Utilities.FormatCurrencyValue(totalValueWithoutVAT));
            // The summed weight is divided by 1000 before it is formatted in the weight unit. For
            // example, a total of 2500 is shown as 2.5.
            var totalWeightDescription = string.Concat(Resources.CommonTexts_TotalWeight, ": ", Utilities.FormatQuantityValue(totalWeight / 1000, MeasureUnitInfo.GetWeightMeasureUnit(), true));

            // The count comes from Items.Count and goes through FormatFooter, so it uses the
            // product singular or plural wording.
            this.View.UpdateTotals(FormatFooter(this.Items.Count), totalQuantityDescription, totalValueDescription, totalValueWithoutVATDescription, totalWeightDescription);
        }

        public override void RebindData()
        {
            base.RebindData();

            // Rebinding attaches the same filter object to the view again, so the filter panel
            // keeps its current selections.
            this.View.FiltersDataSource = _filterData;

        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            // This check covers an unload when no load has created the filter data. The handler is
            // removed before disposal so the disposed object no longer calls into this presenter.
            if (_filterData != null)
            {
                _filterData.FilterChanged -= OnFilterDataChanged;
                DisposeHelper.DisposeAndNullify(ref _filterData);
            }
            this.View.FiltersDataSource = null;
        }

        protected override int GetFiltersKey()
        {
            // Relies on _filterData created by OnBeginLoadViewDataAsync.
            return _filterData.GetFilterKey();
        }

        protected override string FormatFooter(long count)
        {
            return FormattingHelper.FormatCount(count, Resources.CommonTexts_Product, Resources.CommonTexts_ProductPlural);
        }

        #region Filters

        /// <summary>
        /// fromFilterNo picks the first level to refetch, and every level below it is refetched
        /// too: 1 covers all four, 2 covers filter 2, filter 3 and measure unit, 3 covers filter 3
        /// and measure unit, and 4 covers only the measure unit. For example, a call with 3 leaves
        /// filter1Items and filter2Items null.
        /// </summary>
        private async Task LoadFiltersDataAsync(byte fromFilterNo, bool applyFilter, bool showNotifications = false)
        {
            var filter1Descriptor = this.View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter1ID");
            var filter2Descriptor = this.View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter2ID");
            var filter3Descriptor = this.View.GetFilterProperties<DetailComboBoxItemDescriptor>("Filter3ID");
            var mufilterDescriptor = this.View.GetFilterProperties<DetailComboBoxItemDescriptor>("MeasureUnitID");

            // A level that is skipped keeps a null list, and the display block below uses that to
            // leave its combo box unchanged.
            List<ProductFilterItem> filter1Items = null, filter2Items = null, filter3Items = null;
            List<NamedItem> muFilterItems = null;

            // The value is passed unchanged to GetFilter1Items, GetFilter2Items and
            // GetFilter3Items, so all three filter levels are fetched with the same properties.
            var filterProperties = ProductFilterProperties.Normal | ProductFilterProperties.Packagings |
                                   ProductFilterProperties.Discounts | ProductFilterProperties.VAN;

            if (showNotifications)
            {
                this.View.UpdateOverlayView("Loading filters");
            }
            // Change notifications are off while the IDs below may be reset and turned back on
            // after the fetch, so these resets are not meant to reach OnFilterDataChanged.
            _filterData.SuppressChangeNotifications = true;

            await Task.Run(() =>
            {
                #region Fetch filters data

                if (fromFilterNo == 1)
                {
                    // Get filter-1 items
                    filter1Items = _productManager.GetFilter1Items(filterProperties, null);

                    // If filter1-value fetched no longer exists set first filter-1 item
                    if (filter1Items.All(item => item.ID != _filterData.Filter1ID))
                    {
                        _filterData.Filter1ID = filter1Items[0].ID;
                    }
                }

                if (filter2Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2)
                    {
                        // Get filter-2 items
                        filter2Items = _productManager.GetFilter2Items(filterProperties, null, _filterData.Filter1ID);

                        // If filter2-value fetched no longer exists set first filter-2 item
                        if (filter2Items.All(item => item.ID != _filterData.Filter2ID))
                        {
                            _filterData.Filter2ID = filter2Items[0].ID;
                        }
                    }
                }

                if (filter3Descriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3)
                    {
                        // Get filter-3 items
                        filter3Items = _productManager.GetFilter3Items(filterProperties, null, _filterData.Filter1ID, _filterData.Filter2ID);

                        // If filter3-value fetched no longer exists set first filter-3 item
                        if (filter3Items.All(item => item.ID != _filterData.Filter3ID))
                        {
                            _filterData.Filter3ID = filter3Items[0].ID;
                        }
                    }
                }

                if (mufilterDescriptor != null)
                {
                    if (fromFilterNo == 1 || fromFilterNo == 2 || fromFilterNo == 3 || fromFilterNo == 4)
                    {
                        // Get MU items
                        muFilterItems = _productManager.GetMeasureUnits(_filterData.Filter1ID, _filterData.Filter2ID, _filterData.Filter3ID);

                        // If MU fetched no longer exists set first item
                        if (muFilterItems.All(item => item.ID != _filterData.MeasureUnitID))
                        {
                            _filterData.MeasureUnitID = muFilterItems[0].ID;
                        }
                    }
                }

                #endregion
            });

            _filterData.SuppressChangeNotifications = false;

            #region Display filters data

            // The fetched lists are pushed to the view after the await, outside the Task.Run body.
            // A descriptor is updated only if it exists and its list was fetched in this call.
            if (filter1Descriptor != null && filter1Items != null)
            {
                filter1Descriptor.DataSource = filter1Items;
                View.UpdateFilterProperties(filter1Descriptor);
            }

            if (filter2Descriptor != null && filter2Items != null)
            {
                filter2Descriptor.DataSource = filter2Items;
                View.UpdateFilterProperties(filter2Descriptor);
            }

            if (filter3Descriptor != null && filter3Items != null)
            {
                filter3Descriptor.DataSource = filter3Items;
                View.UpdateFilterProperties(filter3Descriptor);
            }

            if (mufilterDescriptor != null && muFilterItems != null)
            {
                mufilterDescriptor.DataSource = muFilterItems;
                View.UpdateFilterProperties(mufilterDescriptor);
            }

            #endregion

            // When applyFilter is true, the list is reloaded with the new filter IDs after the
            // filter panels have been refreshed.
            if (applyFilter)
            {
                if (showNotifications)
                {
                    this.View.UpdateOverlayView("Loading products");
                }
                await this.LoadListDataAsync();
            }

            // The overlay is hidden only in the mode that showed it.
            if (showNotifications)
            {
                await this.View.HideOverlayViewAsync();
            }
        }

        /// <summary>
        /// Maps a filter change to the narrowest refresh: an empty property name refetches every
        /// level, a filter ID refetches only the levels below it, and a measure unit change reloads
        /// only the list. For example, a change to Filter2ID calls LoadFiltersDataAsync with 3, so
        /// Filter1ID is kept.
        /// </summary>
        private async void OnFilterDataChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refresh all filters
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                await this.LoadFiltersDataAsync(1, applyFilter: true);
            }
            else
            {
                switch (e.PropertyName)
                {
                    case "Filter1ID":
                        // Refresh filter 2 & 3
                        await this.LoadFiltersDataAsync(2, applyFilter: true);
                        break;
                    case "Filter2ID":
                        // Refresh filter 3
                        await this.LoadFiltersDataAsync(3, applyFilter: true);
                        break;
                    case "Filter3ID":
                        // Filter 3 changes might affect only the MU-filter
                        if (_filterData.UseMeasureUnitFilter)
                        {
                            await this.LoadFiltersDataAsync(4, applyFilter: true);
                        }
                        else
                        {
                            await this.LoadListDataAsync();
                        }
                        break;
                    case "MeasureUnitID":
                        // Refresh list and totals
                        await this.LoadListDataAsync();
                        break;
                }
            }
        }

        #endregion //Filters

        #region Properties

        /// <summary>
        /// Read by ConfigureView for the subtitle and by OnBeginLoadViewDataAsync for the bounds
        /// passed to PrepareReportDetails.
        /// </summary>
        public TimePeriod DatePeriod { get; set; }

        /// <summary>
        /// Passed to PrepareReportDetails when the view data loads.
        /// </summary>
        public bool ExcludeInvalidated { get; set; }

        #endregion //Properties
    }
}
