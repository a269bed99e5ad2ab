/*
 * Shows one product's details in tabs named after TabProductDetails values: General and Other are
 * DetailView forms, and Discounts is a DataListView. The fragment reads ProductID, an optional
 * CustomerID and ShouldDisplayDiscounts from its arguments. It builds each tab's view on first
 * request and keeps it, then lets the presenter fill the forms through the IProductDetailsView
 * methods, which find the tab by name. ProductDetailsViewProxy carries the same three values to
 * ProductDetailsActivity and accepts the view calls without effect.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Prices;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Products
{
    public class ProductDetailsFragment : TabFragment<ProductDetailsPresenter>, IProductDetailsView
    {
        #region Fields

        /// <summary>
        /// Cached tab views stay null until GetTabView inflates them; the item and data-source
        /// methods act on these fields.
        /// </summary>
        private DetailView _detailGeneral;
        private DetailView _detailOther;
        private DataListView _listViewDiscounts;
        #endregion

        #region IProductDetailsView members

        public int ProductID { get; set; }

        public int? CustomerID { get; set; }

        public bool ShouldDisplayDiscounts { get; set; }

        #endregion

        #region Base members

        protected override void InitializeFromArguments(Bundle args)
        {
            ProductID = args.GetInt("ProductID");
            // A missing key means no customer, whereas GetInt alone would return 0 here.
            CustomerID = args.ContainsKey("CustomerID") ? (int?)args.GetInt("CustomerID") : null;
            ShouldDisplayDiscounts = args.GetBoolean("ShouldDisplayDiscounts");
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Fixed mode shows all tabs at once, centered in the bar, with no scrolling.
            TabLayout.TabMode = Android.Support.Design.Widget.TabLayout.ModeFixed;
            TabLayout.TabGravity = Android.Support.Design.Widget.TabLayout.GravityCenter;
        }


        /// <summary>
        /// Returns the view for a tab, inflating it only on the first call and reusing the cached
        /// instance after that. A name that does not parse to TabProductDetails, or an unhandled
        /// value, yields null. Inflating with attachToRoot false uses ContentFrame only for layout
        /// parameters, so the caller places the view. If the layout root is not the expected type,
        /// the as cast leaves the field null and the next call inflates again.
        /// </summary>
        protected override View GetTabView(TabInfo tabInfo)
        {
            if (!Enum.TryParse(tabInfo.Name, out TabProductDetails tab))
                return null;
            var inflater = (LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService);
            switch (tab)
            {
                case TabProductDetails.General:
                    if (_detailGeneral == null)
                    {
                        _detailGeneral = inflater.Inflate(Resource.Layout.ProductDetailsGeneralView, ContentFrame, false) as DetailView;
                        if (_detailGeneral != null)
                        {
                            // The presenter serves the form's commands, and icons are switched on
                            // for its items.
                            _detailGeneral.CommandProvider = Presenter;
                            _detailGeneral.VisibleIcons = true;
                            _detailGeneral.ShowDefaultIcons = true;
                        }
                    }
                    return _detailGeneral;
                case TabProductDetails.Other:
                    if (_detailOther == null)
                    {
                        _detailOther = inflater.Inflate(Resource.Layout.ProductDetailsOtherView, ContentFrame, false) as DetailView;
                        if (_detailOther != null)
                        {
                            _detailOther.CommandProvider = Presenter;
                            _detailOther.VisibleIcons = true;
                            _detailOther.ShowDefaultIcons = true;
                        }
                    }
                    return _detailOther;
                case TabProductDetails.Discounts:
                    if (_listViewDiscounts == null)
                    {
                        _listViewDiscounts = inflater.Inflate(Resource.Layout.DiscountListView, ContentFrame, false) as DataListView;
                        if (_listViewDiscounts != null)
                            _listViewDiscounts.Configurator = new DiscountsListConfigurator(Presenter, false);
                    }
                    return _listViewDiscounts;
                default:
                    return null;
            }
        }

        #endregion

        #region IProductGeneralView members

        /// <summary>
        /// Starts a batch of layout changes on a form tab, pairing with EndUpdateLayout. It can
        /// first empty the tab so its items are rebuilt from scratch. Unknown tabs, the Discounts
        /// tab and tabs not yet inflated are ignored here and by the item methods below.
        /// </summary>
        public void BeginUpdateLayout(string tabName, bool clearItems = false)
        {
            var tabDetail = GetTabDetail(tabName);
            if (tabDetail != null)
            {
                tabDetail.BeginUpdateLayout();
                if (clearItems)
                    tabDetail.Items.Clear();
            }
        }

        public void AddLabelItem(string tabName, DetailItemDescriptor itemDescriptor)
        {
            GetTabDetail(tabName)?.Items.Add(new DetailLabelItem(itemDescriptor));
        }

        public void AddLinkItem(string tabName, DetailLinkItemDescriptor itemDescriptor)
        {
            GetTabDetail(tabName)?.Items.Add(new DetailLinkItem(itemDescriptor));
        }

        public void AddSeparatorItem(string tabName, DetailSeparatorItemDescriptor itemDescriptor)
        {
            GetTabDetail(tabName)?.Items.Add(new DetailSeparatorItem(itemDescriptor));
        }

        /// <summary>
        /// Returns null when the tab has no DetailView to ask.
        /// </summary>
        public T GetItemProperties<T>(string tabName, string dataMember)
            where T : DetailItemDescriptor
        {
            var tabDetail = GetTabDetail(tabName);
            return tabDetail?.GetItemProperties<T>(dataMember);
        }

        public void UpdateItemProperties(string tabName, DetailItemDescriptor itemDescriptor)
        {
            GetTabDetail(tabName)?.UpdateItemProperties(itemDescriptor);
        }

        public void EndUpdateLayout(string tabName)
        {
            GetTabDetail(tabName)?.EndUpdateLayout();
        }

        /// <summary>
        /// Unlike the item methods, this also reaches the Discounts list. It uses the tab's cached
        /// view directly, so GetTabView must already have created it. Unknown names return with no
        /// change.
        /// </summary>
        public void SetTabDataSource(string tabName, object dataSource)
        {
            if (!Enum.TryParse(tabName, out TabProductDetails tab))
                return;
            switch (tab)
            {
                case TabProductDetails.General:
                    _detailGeneral.DataSource = dataSource;
                    break;
                case TabProductDetails.Other:
                    _detailOther.DataSource = dataSource;
                    break;
                case TabProductDetails.Discounts:
                    _listViewDiscounts.DataSource = dataSource;
                    break;
            }
        }

        public void SetItemVisible(string tabName, string dataMember, bool visible)
        {
            // Looks the item up by its data member; nothing changes when the tab or the item is
            // missing.
            var detailItem = GetTabDetail(tabName)?.Items[dataMember];
            if (detailItem != null)
                detailItem.Visible = visible;
        }

        public void OpenProductLink(string url)
        {
            // Hands the URL to whatever app handles ACTION_VIEW for it, such as a browser for an
            // http link.
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }
        #endregion

        #region Privates

        /// <summary>
        /// Maps a tab name to its form. Discounts falls to default and returns null because its
        /// view is a DataListView, not a DetailView.
        /// </summary>
        private DetailView GetTabDetail(string tabName)
        {
            if (!Enum.TryParse(tabName, out TabProductDetails tab))
                return null;
            switch (tab)
            {
                case TabProductDetails.General:
                    return _detailGeneral;
                case TabProductDetails.Other:
                    return _detailOther;
                default:
                    return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the product, the optional customer and the discount flag to ProductDetailsActivity,
    /// whose CreateFragmentArguments copies them into the Bundle. Its view methods do nothing, and
    /// GetItemProperties returns null.
    /// </summary>
    [Serializable]
    public class ProductDetailsViewProxy : TabViewProxy, IProductDetailsView
    {
        #region Properties

        public int ProductID { get; set; }

        public int? CustomerID { get; set; }

        public bool ShouldDisplayDiscounts { get; set; }


        #endregion

        #region IProductGeneralView members

        public void AddLabelItem(string tabName, DetailItemDescriptor itemDescriptor)
        {
        }

        public void AddLinkItem(string tabName, DetailLinkItemDescriptor itemDescriptor)
        {
        }

        public void AddSeparatorItem(string tabName, DetailSeparatorItemDescriptor itemDescriptor)
        {
        }

        public void BeginUpdateLayout(string tabName, bool clearItems)
        {
        }

        public void EndUpdateLayout(string tabName)
        {
        }

        public T GetItemProperties<T>(string tabGeneralName, string dataMember) where T : DetailItemDescriptor
        {
            return default(T);
        }

        public void SetItemVisible(string tabName, string dataMember, bool visible)
        {
        }

        public void SetTabDataSource(string tabName, object dataSource)
        {
        }

        public void UpdateItemProperties(string tabName, DetailItemDescriptor itemDescriptor)
        {
        }

        public void OpenProductLink(string url)
        {
        }
        #endregion

        #region Contructors

        public ProductDetailsViewProxy()
            : base(typeof(ProductDetailsActivity))
        {
        }

        #endregion
    }
}
