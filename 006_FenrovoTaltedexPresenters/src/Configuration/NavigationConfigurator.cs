/*
 * Loads the navigation groups and dashboard items for one context and optional customer when
 * constructed, and sets their image names and descriptions. It creates one dashboard presenter per
 * item name when first asked and caches it for reuse. ConfigureDashboardAsync prepares every
 * presenter's data on a background task, then clears and refills the given container. Dispose
 * empties the arrays, detaches each cached presenter's view and disposes it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Activities;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Messages;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Presenters.Reports;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public class NavigationConfigurator : IDisposable
    {
        private readonly IConfigurationService _configurationService;
        private readonly NavigationContext _context;
        /// <summary>
        /// Null means no customer. The value is passed to the configuration service and to the
        /// customer-aware presenters.
        /// </summary>
        private readonly int? _customerId;

        private NavigationGroup[] _navigationGroups;
        private DashboardItem[] _dashboardItems;
        /// <summary>
        /// A concurrent dictionary, since GetDashboardItemPresenter is also called from the
        /// Task.Run body in ConfigureDashboardAsync. It is keyed by item name, so items with the
        /// same name share one presenter.
        /// </summary>
        private readonly ConcurrentDictionary<string, IDashboardViewPresenter> _presentersCache = new ConcurrentDictionary<string, IDashboardViewPresenter>();

        public NavigationConfigurator(IConfigurationService configurationService, NavigationContext context, int? customerID = null)
        {
            _context = context;
            _customerId = customerID;
            _configurationService = configurationService;
            Initialize();
        }

        /// <summary>
        /// Runs from the constructor, so both service calls happen while the object is being built.
        /// </summary>
        private void Initialize()
        {
            _navigationGroups = _configurationService.GetNavigationGroups(_context, _customerId);
            foreach (var group in _navigationGroups)
            {
                foreach (var item in group.Items)
                {
                    item.ImageName = ImageNames.GetNavigationItemImageName(item.Name);
                }
            }

            _dashboardItems = _configurationService.GetDashboardItems(_context, _customerId);
            foreach (var item in _dashboardItems)
            {
                ConfigureDashboardItem(item);
            }
        }

        private void ConfigureDashboardItem(DashboardItem item)
        {
            // Convert.ToBoolean treats a null Tag as false, so such items keep the image name they
            // came with.
            if (Convert.ToBoolean(item.Tag))
                item.ImageName = ImageNames.GetDashboardItemImageName(item.Name);

            if (item.Name == "VisitsReport")
            {
                item.Description = Properties.Resources.Customers_VisitsReportDescription;
            }
        }

        /// <summary>
        /// Unknown names fall back to a plain DashboardViewPresenter, so every name gets a
        /// presenter. Only orders, sales, presentations and credit info receive the customer ID.
        /// </summary>
        private IDashboardViewPresenter CreatePresenter(DashboardItem item)
        {
            switch (item.Name)
            {
                case "ActivityReport":
                    return new ActivityReportDashboardPresenter();
                case "VisitsReport":
                    return new VisitsReportDashboardPresenter();
                case "Orders": 
                    return new OrdersDashboardPresenter(_customerId);
                case "Sales": 
                    return new SalesDashboardPresenter(_customerId);
                case "Customers": 
                    return new CustomersDashboardPresenter();
                case "Products": 
                    return new ProductsDashboardPresenter();
                case "Presentations": 
                    return new MultimediaDocumentsDashboardPresenter(_customerId);
                case "Messages": 
                    return new MessagesDashboardPresenter();
                case "Stocks": 
                    return new StocksDashboardPresenter();
                case "StockDocuments": 
                    return new StockDocumentsDashboardPresenter();
                case "Totals": 
                    return new TotalsDashboardPresenter();
                case "TakePictures": 
                    return new TakePicturesDashboardPresenter();
                case "CreditInfo": 
                    return new CreditInfoDashboardPresenter(_customerId);
                case "Cylerex": 
                    return new CylerexDashboardPresenter();
                default:
                    return new DashboardViewPresenter();
            }
        }

        public NavigationGroup[] NavigationGroups { get { return _navigationGroups; } }

        public DashboardItem[] DashboardItems {  get { return _dashboardItems; } }

        /// <summary>
        /// PrepareData runs for every item on a thread-pool thread. The container is cleared and
        /// refilled only after that work finishes.
        /// </summary>
        public async Task ConfigureDashboardAsync(IDashboardContainer container)
        {
            await Task.Run(() =>
            {
                foreach (var item in DashboardItems)
                {
                    var presenter = GetDashboardItemPresenter(item);
                    if (presenter != null)
                        presenter.PrepareData();
                }
            }
            );

            container.ClearDashboardItems();
            container.AddDashboardItems(DashboardItems);
        }

        /// <summary>
        /// Creates a presenter on the first request for a name and caches it; later requests for
        /// that name return the cached one.
        /// </summary>
        public IDashboardViewPresenter GetDashboardItemPresenter(DashboardItem item)
        {
            IDashboardViewPresenter result;
            if (_presentersCache.TryGetValue(item.Name, out result) == false)
            {
                result = CreatePresenter(item);
                _presentersCache.TryAdd(item.Name, result);
            }
            return result;
        }

        /// <summary>
        /// Each presenter's view is detached before it is disposed, and the cache is then emptied.
        /// After this both arrays are null, so the item properties return null.
        /// </summary>
        public void Dispose()
        {
            _navigationGroups = null;
            _dashboardItems = null;

            foreach (var item in _presentersCache)
            {
                item.Value.View = null;
                ((IDisposable)item.Value).Dispose();
            }
            _presentersCache.Clear();
        }
    }
}
