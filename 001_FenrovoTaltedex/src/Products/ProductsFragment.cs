/*
 * Shows the product list under a header toolbar with three toggle buttons: the recommended filter,
 * the focus filter and a barcode mode switch. The filter buttons keep their flag in Tag, edit the
 * _productFilters bit set and ask the presenter to reapply the filter. The barcode button flips
 * _isBarcodeActive, copies it into its Tag for IsBarcodeModeEnabled, and lets the presenter handle
 * scanning. RefreshToolbar pushes state back into the buttons under _isToolbarRefreshing, so the
 * CheckedChange handlers ignore those changes. Button visibility and both states are kept in the
 * saved instance state.
 */
using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;
using Android.OS;

using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Products
{
    public class ProductsFragment : ListFragment<ProductsPresenter>, IProductsView, ISortingView
    {
        // private members

        private ToggleButton _btnRecommended = null;
        private ToggleButton _btnFocus = null;
        private ToggleButton _btnBarcode = null;

        /// <summary>
        /// Bit set of the active filters; the filter buttons' checked state is refreshed from it.
        /// </summary>
        private UProductFilters _productFilters;
        private bool _isBarcodeActive = false;
        
        /// <summary>
        /// True only while RefreshToolbar sets Checked, so the CheckedChange events raised by those
        /// sets return at once.
        /// </summary>
        private bool _isToolbarRefreshing = false;

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            // toolbar

            ListView.ConfigureCardsStyle();

            ListView.HeaderVisible = true;
            ListView.SetHeaderLayoutId(Resource.Layout.product_filters_toolbar, true);

            _btnRecommended = ListView.Header.FindViewById<ToggleButton>(Resource.Id.product_filter_recommended);
            // Tag holds the filter flag as an int, which OnFilterButtonCheckedChange converts back
            // to a UProductFilters value.
            _btnRecommended.Tag = Convert.ToInt32(UProductFilters.Recommended);
            _btnRecommended.CheckedChange += OnFilterButtonCheckedChange;

            _btnFocus = ListView.Header.FindViewById<ToggleButton>(Resource.Id.product_filter_focus);
            _btnFocus.Tag = Convert.ToInt32(UProductFilters.Focus);
            _btnFocus.CheckedChange += OnFilterButtonCheckedChange;

            _btnBarcode = ListView.Header.FindViewById<ToggleButton>(Resource.Id.product_filter_barcode);
            // The barcode button's Tag holds the current mode as a bool; IsBarcodeModeEnabled
            // reads it back.
            _btnBarcode.Tag = _isBarcodeActive;
            _btnBarcode.CheckedChange += _btnBarcode_CheckedChange;
            
            Activity.Title = Title;
        }

        /// <summary>
        /// Each handler is detached before its button is disposed and nulled, so
        /// OnSaveInstanceState then skips the missing buttons.
        /// </summary>
        public override void OnDestroyView()
        {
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

        public override void OnSaveInstanceState(Bundle outState)
        {
            // don't forget the base class (ListFragment and BaseFragment do have their own - so this all needed for the whole thing to works!!!)            

            base.OnSaveInstanceState(outState);

            // internal state

            if (_btnBarcode != null)
                outState.PutInt(nameof(_btnBarcode) + ".Visibility", (int)_btnBarcode.Visibility);
            if (_btnFocus != null)
                outState.PutInt(nameof(_btnFocus) + ".Visibility", (int)_btnFocus.Visibility);
            if (_btnRecommended != null)
                outState.PutInt(nameof(_btnRecommended) + ".Visibility", (int)_btnRecommended.Visibility);
            outState.PutBoolean(nameof(_isBarcodeActive), _isBarcodeActive);
            outState.PutInt(nameof(_productFilters), (int)_productFilters);
        }
        /// <summary>
        /// Uses the buttons without null checks, so InitializeWidgets must have run first. Missing
        /// keys fall back to Gone, barcode mode off and no filters. The last refresh syncs all
        /// three Checked states while the guard flag keeps the handlers from acting.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            // base (restore header/details state)
            
            base.OnRestoreInstanceState(savedInstanceState);

            // interanal state

            _btnBarcode.Visibility = (ViewStates)savedInstanceState.GetInt(nameof(_btnBarcode) + ".Visibility", (int)ViewStates.Gone);
            _btnFocus.Visibility = (ViewStates)savedInstanceState.GetInt(nameof(_btnFocus) + ".Visibility", (int)ViewStates.Gone);
            _btnRecommended.Visibility = (ViewStates)savedInstanceState.GetInt(nameof(_btnRecommended) + ".Visibility", (int)ViewStates.Gone);

            _isBarcodeActive = savedInstanceState.GetBoolean(nameof(_isBarcodeActive), false);
            _productFilters = (UProductFilters)savedInstanceState.GetInt(nameof(_productFilters), 0);

            _btnBarcode.Tag = _isBarcodeActive;
            RefreshToolbar(true, true);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // The keys match those written by ProductsActivity.CreateFragmentArguments; the
            // customer arrives as JSON.
            Title = args.GetString("Title", null);
            var serializedCustomer = args.GetString("SelectedCustomer", null);
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(serializedCustomer);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // There is a single row type: every product row uses the product_row_item layout,
            // bound to a ProductPriceRowItemHolder that shares this fragment's presenter.
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.product_row_item, typeof(ProductPriceRowItemHolder),
                    itemView => { return new ProductPriceRowItemHolder(itemView, Presenter); })
            };
        }

        // IProductsView

        public CustomerRowItem SelectedCustomer { get; set; }

        /// <summary>
        /// Visibility follows availability, and the readonly flag disables only the recommended
        /// button. The header shows if at least one of the three buttons is available, so barcode
        /// alone still shows it. Assigning ProductFilters updates the buttons without calling the
        /// presenter.
        /// </summary>
        public void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isRecommendedFilterReadonly, bool useProductsBarcodes)
        {
            bool isRecommendedAvailable = availableFilters.HasFlag(UProductFilters.Recommended);
            bool isFocusAvailable = availableFilters.HasFlag(UProductFilters.Focus);

            _btnRecommended.SetVisible(isRecommendedAvailable);
            _btnRecommended.Enabled = !isRecommendedFilterReadonly;

            _btnFocus.SetVisible(isFocusAvailable);
            ProductFilters = productFilters;

            _btnBarcode.SetVisible(useProductsBarcodes);

            ListView.HeaderVisible = isRecommendedAvailable || isFocusAvailable || useProductsBarcodes;
        }

        public UProductFilters ProductFilters
        {
            get
            {
                return _productFilters;
            }
            set
            {
                // Only a real change refreshes the buttons. Because the refresh is guarded,
                // assigning here never triggers ApplyFilterAsync.
                if (_productFilters != value)
                {
                    _productFilters = value;
                    RefreshToolbar(true, false);
                }
            }
        }

        public bool IsBarcodeModeEnabled
        {
            get
            {
                // Reads the Tag rather than _isBarcodeActive; the barcode handler and the restore
                // path keep the two equal.
                return Convert.ToBoolean(_btnBarcode.Tag);
            }
        }
        

        // private members

        private void RefreshToolbar(bool refreshFilters, bool refreshBarcode)
        {
            // The finally clears the flag even if setting Checked throws, so later taps are not
            // ignored.
            try
            {
                _isToolbarRefreshing = true;
                
                if (refreshFilters)
                {
                    _btnRecommended.Checked = (_productFilters.HasFlag(UProductFilters.Recommended));
                    _btnFocus.Checked = (_productFilters.HasFlag(UProductFilters.Focus));
                }

                if (refreshBarcode)
                {
                    _btnBarcode.Checked = _isBarcodeActive;
                }
            }
            finally
            {
                _isToolbarRefreshing = false;
            }
        }

        private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_isToolbarRefreshing)
            {
                return;
            }

            // When busy, or when the lock can't be taken, the buttons are reset from
            // _productFilters, which visibly undoes the user's toggle.
            if (IsBusy || !AquireLock(true))
            {
                RefreshToolbar(true, false);
                return;
            }

            try
            {
                if (sender is ToggleButton btn)
                {
                    // Example: with Recommended and Focus set, unchecking Focus clears that bit
                    // and leaves Recommended; checking Focus again sets it back.
                    UProductFilters flag = (UProductFilters)Convert.ToByte(btn.Tag);
                    if (btn.Checked)
                    {
                        _productFilters |= flag;
                    }
                    else
                    {
                        _productFilters &= ~flag;
                    }

                    await UIHelper.AnimationDuration();
                    await Presenter.ApplyFilterAsync();
                }
            }
            finally
            {
                // Reached only after the lock was taken, because the failing path returned before
                // the try.
                ReleaseLock();
            }

        }

        /// <summary>
        /// Unlike the filter handler, this one checks only IsBusy and takes no lock. When busy, the
        /// button is reset to _isBarcodeActive. Otherwise the mode flips and the Tag is updated
        /// before any await, so IsBarcodeModeEnabled already reports the new mode when the
        /// presenter runs.
        /// </summary>
        private async void _btnBarcode_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // the toolbar's buttons refresh creates a new event's invokation - so need to use this flag to know when we are going to refresh the toolbar
            if (_isToolbarRefreshing)
            {
                // in this case stops here
                return;
            }

            // don't change any internal state if we are busy
            if (IsBusy)
            {
                // goes back to the previous state
                RefreshToolbar(false, true);
                return;
            }

            // finally:

            // state of the button
            _isBarcodeActive = !_isBarcodeActive;
            _btnBarcode.Tag = _isBarcodeActive;
            
            await UIHelper.AnimationDuration();

            // UI handling
            await Presenter.HandleBarcodeScanningAsync();
        }
    }
}
