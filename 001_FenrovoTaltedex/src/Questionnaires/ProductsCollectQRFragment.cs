/*
 * A list screen for collecting product QR data for a selected customer. Its header holds four
 * filter toggles and a barcode toggle. Arguments supply the title, customer, result IDs and the
 * read-only and history flags, and ConfigureFiltersToolbar later shows the available buttons and
 * sets the current filters. User taps edit the _productFilters bit set and ask the presenter to
 * reapply filters. Programmatic changes raise _isToolbarRefreshing so the CheckedChange handlers
 * ignore them. Filter bits, barcode mode and button states survive through the instance-state
 * bundle.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Questionnaires;
using static Fenrovo.Taltedex.Presenters.Questionnaires.QuestionnairesPresenter;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ProductsCollectQRFragment : ListFragment<ProductsCollectQRPresenter>, IProductsCollectQRView
    {
        #region Fields

        private ToggleButton _btnUsed;
        private ToggleButton _btnRecommended;
        private ToggleButton _btnFocus;
        private ToggleButton _btnMandatory;
        private ToggleButton _btnBarcode;
        /// <summary>
        /// Barcode mode flag, mirrored into _btnBarcode.Tag, which IsBarcodeModeEnabled reads.
        /// </summary>
        private bool _isBarcodeActive = false;
        /// <summary>
        /// Set while code changes Checked states, so the CheckedChange handlers return at once
        /// instead of treating the change as a user tap.
        /// </summary>
        private bool _isToolbarRefreshing = false;
        /// <summary>
        /// Bit set of active filters; each filter button adds its own bit with | and clears it with
        /// &amp; ~.
        /// </summary>
        private UProductFilters _productFilters;

        #endregion

        #region Methods
        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            ListView.ConfigureListStyle();

            ListView.HeaderVisible = true;
            ListView.SetHeaderLayoutId(Resource.Layout.view_tabular_products_collect_qr_header, inflate: true);
            ListView.RowClick += OnListView_RowClick;
            _btnUsed = ListView.Header.FindViewById<ToggleButton>(Resource.Id.used_btn);
            // Each filter button's Tag holds its flag as an int, which OnBtnFiltersCheckedChange
            // converts back with Convert.ToByte, so the flag values must fit in a byte.
            _btnUsed.Tag = Convert.ToInt32(UProductFilters.Used);
            _btnUsed.CheckedChange += OnBtnFiltersCheckedChange;
            _btnRecommended = ListView.Header.FindViewById<ToggleButton>(Resource.Id.recommended_btn);
            _btnRecommended.Tag = Convert.ToInt32(UProductFilters.Recommended);
            _btnRecommended.CheckedChange += OnBtnFiltersCheckedChange;
            _btnFocus = ListView.Header.FindViewById<ToggleButton>(Resource.Id.focus_btn);
            _btnFocus.Tag = Convert.ToInt32(UProductFilters.Focus);
            _btnFocus.CheckedChange += OnBtnFiltersCheckedChange;
            _btnMandatory = ListView.Header.FindViewById<ToggleButton>(Resource.Id.mandatory_btn);
            _btnMandatory.Tag = Convert.ToInt32(UProductFilters.Mandatory);
            _btnMandatory.CheckedChange += OnBtnFiltersCheckedChange;
            _btnBarcode = ListView.Header.FindViewById<ToggleButton>(Resource.Id.barcode_btn);
            // The barcode button's Tag holds a bool instead of a flag, which IsBarcodeModeEnabled
            // reads back with Convert.ToBoolean.
            _btnBarcode.Tag = _isBarcodeActive;
            _btnBarcode.CheckedChange += _btnBarcode_CheckedChange;
            // Aggiorno il titolo della toolbar
            Activity.Title = base.Title;
        }

        public override void OnDestroyView()
        {
            if (_btnBarcode != null)
            {
                // Removes the handler before the button is disposed, so it no longer fires into
                // this fragment.
                _btnBarcode.CheckedChange -= _btnBarcode_CheckedChange;
                DisposeHelper.DisposeAndNullify(ref _btnBarcode);
            }

            base.OnDestroyView();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutBoolean(nameof(_isBarcodeActive), _isBarcodeActive);
            // The filter bits are stored as an int and read back with a default of 0 in
            // OnRestoreInstanceState.
            outState.PutInt(nameof(ProductFilters), (int)_productFilters);
            // The list and its header buttons are released with the view; a fragment saved after
            // OnDestroyView keeps only the fields.
            if (ListView == null)
                return;
            outState.PutBoolean("ListViewHeaderVisible", ListView.HeaderVisible);
            SaveToggleButtonState(_btnUsed, outState);
            SaveToggleButtonState(_btnRecommended, outState);
            SaveToggleButtonState(_btnFocus, outState);
            SaveToggleButtonState(_btnMandatory, outState);
            SaveToggleButtonState(_btnBarcode, outState);
        }

        /// <summary>
        /// Keys are built from the view Id; an Id of 42 gives 42_Enable, 42_Visibility and
        /// 42_Checked, so each button needs a distinct Id.
        /// </summary>
        private void SaveToggleButtonState(ToggleButton toggleButton, Bundle outState)
        {
            outState.PutBoolean(string.Format("{0}_Enable", toggleButton.Id), toggleButton.Enabled);
            outState.PutInt(string.Format("{0}_Visibility", toggleButton.Id), (int)toggleButton.Visibility);
            outState.PutBoolean(string.Format("{0}_Checked", toggleButton.Id), toggleButton.Checked);
        }

        /// <summary>
        /// Missing keys fall back to enabled, visible and unchecked.
        /// </summary>
        private void RestoreToggleButtonState(ToggleButton toggleButton, Bundle savedState)
        {
            toggleButton.Enabled = savedState.GetBoolean(string.Format("{0}_Enable", toggleButton.Id), true);
            toggleButton.Visibility = (ViewStates)savedState.GetInt(string.Format("{0}_Visibility", toggleButton.Id), (int)ViewStates.Visible);
            toggleButton.Checked = savedState.GetBoolean(string.Format("{0}_Checked", toggleButton.Id), false);
        }

        /// <summary>
        /// Uses _btnBarcode, ListView and the filter buttons directly, so the widgets must already
        /// exist when this runs.
        /// </summary>
        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);

            // The flag and the Tag are restored together so IsBarcodeModeEnabled matches the
            // field.
            _isBarcodeActive = savedInstanceState.GetBoolean(nameof(_isBarcodeActive), false);
            _btnBarcode.Tag = _isBarcodeActive;
            ListView.HeaderVisible = savedInstanceState.GetBoolean("ListViewHeaderVisible", true);
            // The raw field is set directly, bypassing the ProductFilters setter so no toolbar
            // refresh runs; the buttons get their Checked state from the restore calls below,
            // which the CheckedChange handlers ignore.
            _productFilters = (UProductFilters)savedInstanceState.GetInt(nameof(ProductFilters), 0);
            _isToolbarRefreshing = true;
            RestoreToggleButtonState(_btnUsed, savedInstanceState);
            RestoreToggleButtonState(_btnRecommended, savedInstanceState);
            RestoreToggleButtonState(_btnFocus, savedInstanceState);
            RestoreToggleButtonState(_btnMandatory, savedInstanceState);
            RestoreToggleButtonState(_btnBarcode, savedInstanceState);
            _isToolbarRefreshing = false;
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // Mirrors ProductsCollectQRActivity.CreateFragmentArguments key by key.
            base.Title = args.GetString(nameof(ProductsCollectQRViewProxy.Title));
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(nameof(ProductsCollectQRViewProxy.SelectedCustomer)));
            if (args.ContainsKey(nameof(ProductsCollectQRViewProxy.ProductInfoResultIDs)))
            {
                this.ProductInfoResultIDs = args.GetIntArray(nameof(ProductsCollectQRViewProxy.ProductInfoResultIDs));
            }
            else
            {
                // Sets null explicitly rather than keeping any earlier array.
                this.ProductInfoResultIDs = null;
            }
            // When the keys are absent, the screen defaults to read-only and not history.
            this.IsReadOnly = args.GetBoolean(nameof(ProductsCollectQRViewProxy.IsReadOnly), true);
            this.IsHistory = args.GetBoolean(nameof(ProductsCollectQRViewProxy.IsHistory), false);
        }

        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // One row layout whose holders are built with this fragment's presenter.
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.MasterListViewRowNameDescription, typeof(ProductCollectQRRowItemHolder), itemView => new ProductCollectQRRowItemHolder(itemView, Presenter))
            };
        }

        #endregion

        #region Convenience properties

        public CustomerRowItem SelectedCustomer { get; set; }
        public int[] ProductInfoResultIDs { get; set; }
        public void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isRecommendedFilterReadonly, bool useProductsBarcodes)
        {
            _btnUsed.SetVisible(availableFilters.HasFlag(UProductFilters.Used), true);
            _btnFocus.SetVisible(availableFilters.HasFlag(UProductFilters.Focus), true);
            _btnMandatory.SetVisible(availableFilters.HasFlag(UProductFilters.Mandatory), true);
            _btnRecommended.SetVisible(availableFilters.HasFlag(UProductFilters.Recommended), true);
            // The recommended button can stay visible while disabled when
            // isRecommendedFilterReadonly is true.
            _btnRecommended.Enabled = !isRecommendedFilterReadonly;
            _btnBarcode.SetVisible(useProductsBarcodes, true);

            // Assigning through the property refreshes the filter buttons only when the set
            // actually changes.
            this.ProductFilters = productFilters;
            // Hides the whole header only when no filter is available and barcodes are off, for
            // example None with useProductsBarcodes false.
            ListView.HeaderVisible = availableFilters != UProductFilters.None || useProductsBarcodes;
        }

        public UProductFilters ProductFilters
        {
            get
            {
                return _productFilters;
            }
            set
            {
                // Equal values skip the refresh, so setting the same filters leaves the button
                // states untouched.
                if(_productFilters != value)
                {
                    _productFilters = value;
                    RefreshToolbar(refreshFilters: true, refreshBarcode: false);
                }
            }
        }

        public bool IsBarcodeModeEnabled
        {
            get
            {
                // Reads the Tag rather than _isBarcodeActive; the barcode handler and the restore
                // code update both together.
                return Convert.ToBoolean(_btnBarcode.Tag);
            }
        }

        /// <summary>
        /// The new modifier hides a base IsReadOnly member, so code holding the base type sees the
        /// base value, not this property.
        /// </summary>
        public new bool IsReadOnly { get; set; }
        public bool IsHistory { get; set; }
        #endregion
        #region Convenience methods

        /// <summary>
        /// Copies field state into the buttons' Checked values; the flag is cleared in finally, so
        /// the handlers resume even if a setter throws.
        /// </summary>
        private void RefreshToolbar(bool refreshFilters, bool refreshBarcode)
        {
            try
            {
                _isToolbarRefreshing = true;

                if (refreshFilters)
                {
                    _btnUsed.Checked = _productFilters.HasFlag(UProductFilters.Used);
                    _btnRecommended.Checked = _productFilters.HasFlag(UProductFilters.Recommended);
                    _btnFocus.Checked = _productFilters.HasFlag(UProductFilters.Focus);
                    _btnMandatory.Checked = _productFilters.HasFlag(UProductFilters.Mandatory);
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

        #endregion
        #region Event Handlers

        /// <summary>
        /// Gestisce la scelta dei filtri nella toolbar.
        /// </summary>
        private async void OnBtnFiltersCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_isToolbarRefreshing)
            {
                return;
            }
            // When the screen is busy or the lock can't be taken, the tap is undone by resetting
            // the buttons from the unchanged _productFilters.
            if (IsBusy || !AquireLock(setBusy: true))
            {
                RefreshToolbar(refreshFilters: true, refreshBarcode: false);
                return;
            }
            try
            {
                if (sender is ToggleButton btn)
                {
                    // For example, a button tagged with Focus adds Focus to the set when checked
                    // and removes only that bit when unchecked, leaving the other filters as they
                    // are.
                    UProductFilters f = (UProductFilters)Convert.ToByte(btn.Tag);
                    if (btn.Checked)
                    {
                        _productFilters |= f;
                    }
                    else
                    {
                        _productFilters &= ~f;
                    }
                    // Waits for the toggle animation before the presenter applies the new filter
                    // set; the lock stays held until both finish.
                    await UIHelper.AnimationDuration();
                    await Presenter.ApplyFilterAsync();
                }
            }
            finally
            {
                // Released in finally so a failing filter call does not leave the screen locked.
                ReleaseLock();
            }
        }

        private async void OnListView_RowClick(object sender, RowClickEventArgs e)
        {
            // Rows of any other item type are ignored.
            if (ListView.GetItem(e.RowIndex) is ProductCollectQRInfoRowItem row)
            {
                await Presenter.NavigateToProductCollectQRDetailsAsync(row);
            }
        }

        private async void _btnBarcode_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_isToolbarRefreshing)
            {
                return;
            }
            // When busy, the button is reset from the unchanged _isBarcodeActive.
            if (IsBusy)
            {
                RefreshToolbar(false, true);
                return;
            }

            // Flips the mode rather than copying the button's Checked value, and keeps the Tag in
            // step for IsBarcodeModeEnabled.
            _isBarcodeActive = !_isBarcodeActive;
            _btnBarcode.Tag = _isBarcodeActive;
            await UIHelper.AnimationDuration();
            await Presenter.HandleBarcodeScanningAsync();
        }

        #endregion
    }
}
