/*
 * Runs the sale operation screen on phones and larger devices. It reads header id, operation code,
 * allowed types and restrictions from the fragment arguments, shows global discounts in the header
 * list and products in the details list, and keeps a totals footer. Toolbar toggle buttons switch
 * product filters and barcode mode; each handler forwards the change to the presenter.
 * RefreshToolbar pushes stored state back onto the buttons under the _isToolbarRefreshing guard,
 * so those handlers ignore its changes. Footer preferences come from LocalSettings when the
 * details widgets are built and are written back in OnUnloadData only if they changed.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Text;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Prices;
using Fenrovo.Taltedex.Properties;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;

#endregion

namespace Fenrovo.Taltedex.Operations
{
    /// <summary>
    /// Base sale operation fragment for android phone and device
    /// </summary>
    public abstract class OperationFragment<P> : BaseOperationFragment<P>, IOperationView
        where P : class, IOperationPresenter
    {
        #region Construction

        protected OperationFragment()
        {
            // Header/detail auto-sizing is turned on only when the app is not running on a phone.
            var runningOnPhone = IsRunningOnPhone;
            ShouldAutoSizeHeaderDetailView = !runningOnPhone;
        }

        #endregion

        #region BaseOperationFragment members

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            // GetInt returns 0 for a missing key, so 0 leaves HeaderID null; a header whose id
            // really is 0 cannot be told apart from no header.
            int headerId = args.GetInt("HeaderID");
            if (headerId != 0)
            {
                HeaderID = headerId;
            }
            OperationCode = args.GetString("OperationCode");
            // Reverses the int conversion done by OperationActivity. Restrictions is read with a
            // null default for when the activity left the key out.
            AllowedOperationTypes = (OperationTypes)args.GetInt("AllowedOperationTypes");
            Restrictions = JsonHelper.DeserializeObject<OperationValidationResult>(args.GetString("Restrictions", null));
        }

        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);
            var operationView = viewProxy as IOperationView;
            if (operationView != null)
            {
                // Copied onto the proxy after the base update, and only when the proxy implements
                // IOperationView.
                operationView.AllowedOperationTypes = AllowedOperationTypes;
            }
        }

        protected override void OnConfigureView()
        {
            base.OnConfigureView();
            // The header list shows global discounts read-only, with no selection mode and no
            // selection on row click.
            HeaderListView.SetTitle(Properties.Resources.OperationView_GlobalDiscounts);
            HeaderListView.SelectionMode = SelectionMode.None;
            HeaderListView.AllowRowClickSelection = false;
        }

        public override void OnDestroyView()
        {
            // Each handler is detached before its button is disposed and the field nulled, so no
            // later event calls back into this view. The null checks make a repeated call, or a
            // view whose details widgets were never built, do nothing.
            if (_btnUsed != null)
            {
                _btnUsed.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _btnUsed);
            }

            if (_btnRecommended != null)
            {
                _btnRecommended.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _btnRecommended);
            }

            if (_btnFocus != null)
            {
                _btnFocus.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _btnFocus);
            }

            if (_btnBarcode != null)
            {
                _btnBarcode.CheckedChange -= _btnBarcode_CheckedChange;
                DisposeHelper.DisposeAndNullify(ref _btnBarcode);
            }

            base.OnDestroyView();
        }

        protected override int HeaderLayoutId
        {
            get { return Resource.Layout.TableOperationHeaderDetailView; }
        }

        protected override int DetailsLayoutId
        {
            get { return Resource.Layout.TableOperationDetailsViewEx; }
        }

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            // The presenter chooses between the minimal list style and the card style for
            // products.
            if (Presenter.UseProductsMinimalLayout)
                DetailsListView.ConfigureListStyle();
            else
                DetailsListView.ConfigureCardsStyle();

            _btnUsed = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnUsed);
            // Each filter button's Tag holds its UProductFilters flag as an int.
            // OnFilterButtonCheckedChange turns it back with Convert.ToByte, so flag values must
            // fit in 0–255.
            _btnUsed.Tag = Convert.ToInt32(UProductFilters.Used);
            _btnUsed.CheckedChange += OnFilterButtonCheckedChange;
            _btnRecommended = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnRecommended);
            _btnRecommended.Tag = Convert.ToInt32(UProductFilters.Recommended);
            _btnRecommended.CheckedChange += OnFilterButtonCheckedChange;
            _btnFocus = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnFocus);
            _btnFocus.Tag = Convert.ToInt32(UProductFilters.Focus);
            _btnFocus.CheckedChange += OnFilterButtonCheckedChange;
            _btnBarcode = DetailsLayout.FindViewById<ToggleButton>(Resource.Id.btnBarcode);
            // The barcode button's Tag mirrors _isBarcodeActive, and IsBarcodeModeEnabled reads it
            // back from there.
            _btnBarcode.Tag = _isBarcodeActive;
            _btnBarcode.CheckedChange += _btnBarcode_CheckedChange;
            ((OperationFooter)DetailsListView.Footer).ActiveTotalInfo = LocalSettings.Instance.OperationActiveTotal;
            // The extra total is set only when not on a phone, and an empty stored string becomes
            // null.
            if (!IsRunningOnPhone) {
                ((OperationFooter)DetailsListView.Footer).ActiveTotalExtraInfo = LocalSettings.Instance.OperationActiveTotalExtra == string.Empty
                    ? null
                    : LocalSettings.Instance.OperationActiveTotalExtra;
            }
            // Collapse state comes from settings, but a phone in landscape is forced collapsed.
            // OnUnloadData writes the footer state back, so that forced value is saved unless the
            // user expands the footer.
            bool collapsed = LocalSettings.Instance.OperationTotalsCollapsed;
            if (IsRunningOnPhone && Device.Current.IsInLandscape())
                // On phone, while running in landscare, only small footer layout fits on the screen,
                // so we have to collapse footer by default.
                collapsed = true;
            ((OperationFooter)DetailsListView.Footer).IsCollapsed = collapsed;
        }

        public override void UpdateDetailsFooter(string text)
        {
            ((OperationFooter)DetailsListView.Footer).SetCounterText(text);
        }

        protected override void OnUnloadData()
        {
            // The footer's active total, extra total and collapse state are compared with
            // LocalSettings. SaveJson runs only when at least one differs, and all of this happens
            // before base.OnUnloadData.
            var at = ((OperationFooter)DetailsListView.Footer).ActiveTotalInfo;
            var ate = ((OperationFooter)DetailsListView.Footer).ActiveTotalExtraInfo;
            var tc = ((OperationFooter)DetailsListView.Footer).IsCollapsed;
            var mod = LocalSettings.Instance.OperationActiveTotal != at || LocalSettings.Instance.OperationActiveTotalExtra != ate || LocalSettings.Instance.OperationTotalsCollapsed != tc;
            if (mod) {
                LocalSettings.Instance.OperationActiveTotal = at;
                LocalSettings.Instance.OperationActiveTotalExtra = ate;
                LocalSettings.Instance.OperationTotalsCollapsed = tc;
                LocalSettings.SaveJson();
            }
            base.OnUnloadData();
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            return new ProductsListConfigurator(this, KeyboardHandler);
        }

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            return new DiscountsListConfigurator(Presenter, true);
        }

        protected override void OnHeaderFloatingButtonClick()
        {
            ToggleHeaderListViewExpandedState();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Only barcode mode goes into the bundle; the product filters are not saved here.
            outState.PutBoolean("_isBarcodeActive", _isBarcodeActive);
            Log.Info("OperationFragment::OnSaveInstanceState outState=" + (outState?.ToString() ?? "null"));
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
            // A missing key yields false, so barcode mode then starts off.
            _isBarcodeActive = savedInstanceState.GetBoolean("_isBarcodeActive", false);
        }

        #endregion

        #region BaseOperationFragment members

        private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Set while RefreshToolbar changes Checked from code, so those changes are not taken
            // as user taps.
            if (_isToolbarRefreshing)
                return;
            // When busy or when the lock cannot be taken, the buttons are reset from
            // _productFilters, which still holds the old value, undoing the tap.
            if (IsBusy || !this.AquireLock(true)) {
                RefreshToolbar(refreshFilters: true, refreshBarcode: false);
                return;
            }
            try {
                if (sender is ToggleButton) {
                    var btn = (ToggleButton) sender;
                    var flag = (UProductFilters) Convert.ToByte(btn.Tag);
                    // Example: with Used set, checking Focus gives Used|Focus; unchecking Used
                    // then leaves Focus alone.
                    if (btn.Checked)
                        _productFilters |= flag;
                    else
                        _productFilters &= ~flag;
                    // The wait lets the toggle animation play, and EndEditing closes any open edit
                    // before the presenter handles the changed flag.
                    await UIHelper.AnimationDuration();
                    DetailsListView.EndEditing();
                    await Presenter.HandleProductsFilterChangedAsync(flag);
                    RefreshFilterAction();
                }
            }
            finally {
                // In finally, so the lock is freed even when the presenter call throws.
                this.ReleaseLock();
            }
        }

        private async void _btnBarcode_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_isToolbarRefreshing)
                return;
            // No lock is taken here. While busy, the button is set back to _isBarcodeActive,
            // undoing the tap.
            if (IsBusy) {
                RefreshToolbar(refreshFilters: false, refreshBarcode: true);
                return;
            }
            // The stored state is flipped rather than read from the button. Tag is updated before
            // the presenter call, so IsBarcodeModeEnabled already reports the new mode while
            // HandleBarcodeScanningAsync runs.
            _isBarcodeActive = !_isBarcodeActive;
            _btnBarcode.Tag = _isBarcodeActive;
            await UIHelper.AnimationDuration();
            await Presenter.HandleBarcodeScanningAsync();
        }

        private void RefreshToolbar(bool refreshFilters, bool refreshBarcode)
        {
            try {
                // Setting Checked raises CheckedChange. This flag makes both handlers return
                // early, and finally clears it even if a setter throws.
                _isToolbarRefreshing = true;
                if (refreshFilters) {
                    _btnUsed.Checked = _productFilters.HasFlag(UProductFilters.Used);
                    _btnRecommended.Checked = _productFilters.HasFlag(UProductFilters.Recommended);
                    _btnFocus.Checked = _productFilters.HasFlag(UProductFilters.Focus);
                }
                if (refreshBarcode) {
                    _btnBarcode.Checked = _isBarcodeActive;
                }
            }
            finally {
                _isToolbarRefreshing = false;
            }
        }

        #endregion

        #region Implementation

        public int? HeaderID { get; set; }
        public string OperationCode { get; set; }
        public OperationTypes AllowedOperationTypes { get; set; }
        public OperationValidationResult Restrictions { get; set; }

        #endregion


        #region IOperationView view members

        public void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isRecommendedFilterReadonly, bool useProductsBarcodes)
        {
            // Buttons for filters missing from availableFilters are hidden. Recommended can stay
            // visible but disabled when read-only.
            _btnUsed.SetVisible((availableFilters & UProductFilters.Used) != 0);
            _btnRecommended.SetVisible((availableFilters & UProductFilters.Recommended) != 0);
            _btnRecommended.Enabled = !isRecommendedFilterReadonly;
            _btnFocus.SetVisible((availableFilters & UProductFilters.Focus) != 0);
            ProductFilters = productFilters;
            _btnBarcode.SetVisible(useProductsBarcodes);
        }

        public UProductFilters ProductFilters
        {
            get { return _productFilters; }
            set
            {
                // Equal values cause no refresh. Because RefreshToolbar suppresses the handlers,
                // setting this property never calls the presenter.
                if (_productFilters != value)
                {
                    _productFilters = value;
                    RefreshToolbar(refreshFilters: true, refreshBarcode: false);
                }
            }
        }

        public bool IsBarcodeModeEnabled
        {
            get { return Convert.ToBoolean(_btnBarcode.Tag); }
        }

        public void SetGlobalDiscounts(IBindingListView dataSource)
        {
            SetHeaderListDataBinding(dataSource);
            // The presenter must also implement IDiscountsHolder or this cast throws. The floating
            // button and the header list are shown only when discounts apply.
            bool shouldApplyDiscounts = ((IDiscountsHolder)Presenter).ShouldApplyDiscounts;
            HeaderFloatingButton.SetVisible(shouldApplyDiscounts);
            SetHeaderListViewVisible(shouldApplyDiscounts);
        }

        public void UpdateTotals(OperationTotals totals)
        {
            var detailsFooter = (OperationFooter)DetailsListView.Footer;
            // On phones the footer layout follows the totals: OperationTypes.All uses the
            // condensed layout and any other value the full one. newLayoutId stays 0 when the
            // current layout already matches, so nothing is re-inflated.
            if (IsRunningOnPhone) {
                int newLayoutId = 0;
                if (totals.OperationTypes == OperationTypes.All) {
                    if (!detailsFooter.IsCondensed)
                        newLayoutId = Resource.Layout.ControlOperationFooter_Condensed;
                }
                else {
                    if (detailsFooter.IsCondensed)
                        newLayoutId = Resource.Layout.ControlOperationFooter;
                }
                if (newLayoutId > 0) {
                    // Inflating replaces the footer object, so counter text, active total and
                    // collapse state are carried from the old footer to the new one. The extra
                    // total is not carried over.
                    var counterText = detailsFooter.CounterText;
                    var activeTotalInfo = detailsFooter.ActiveTotalInfo;
                    var isCollapsed=detailsFooter.IsCollapsed;
                    DetailsListView.SetFooterLayoutId(newLayoutId, inflate: true);
                    detailsFooter = (OperationFooter)DetailsListView.Footer;
                    detailsFooter.SetCounterText(counterText);
                    detailsFooter.ActiveTotalInfo = activeTotalInfo;
                    detailsFooter.IsCollapsed = isCollapsed;
                }
            }
            // Totals go to whichever footer is current, re-inflated or not.
            detailsFooter.SetTotals(totals);
        }

        #endregion

        #region Internal data

        /// <summary>
        /// Bitmask of active product filters; RefreshToolbar sets the buttons from it.
        /// </summary>
        private UProductFilters _productFilters;

        #endregion

        #region UI members

        ToggleButton _btnUsed, _btnRecommended, _btnFocus;
        ToggleButton _btnBarcode;
        bool _isBarcodeActive;
        /// <summary>
        /// True only inside RefreshToolbar; the checked-change handlers return early while it is
        /// set.
        /// </summary>
        bool _isToolbarRefreshing;

        #endregion
    }
}
