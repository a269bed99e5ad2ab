/*
 * Shows stock-document details as a card list whose header holds two filter checkboxes. Each
 * checkbox stores its filter flag in its Tag. Toggling a checkbox updates one combined flag set
 * and, after the animation delay, hands that set to the presenter. The presenter drives the
 * checkboxes through ConfigureFiltersToolbar, which sets their visibility and checked state. A
 * refresh guard stops those programmatic changes from echoing back to the presenter. Saving goes
 * to the presenter's confirmation only after the base confirmation answers Yes.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Stocks;

namespace Fenrovo.Taltedex.Stocks
{
    public class MakeStockDocumentFragment : BaseOperationFragment<MakeStockDocumentPresenter>, 
        IMakeStockDocumentView
    {
        private StockProductFilters _productFilters;

        private bool _isToolbarRefreshing;

        private CheckBox _onlyVAN;
        private CheckBox _onlyDocument;

        protected override int HeaderLayoutId => Resource.Layout.MakeStockDocumentHeader;

        protected override int DetailsLayoutId => Resource.Layout.MakeStockDocumentDetails;

        protected override void InitializeDetailsLayoutWidgets()
        {
            base.InitializeDetailsLayoutWidgets();
            CloseButtonDefaultViewResult = ViewResult.OkCancel;
            DetailsListView.SelectionMode = SelectionMode.None;
            DetailsListView.ConfigureCardsStyle();
            DetailsListView.SetHeaderLayoutId(Resource.Layout.StoresHeaderItem, true);

            _onlyVAN = DetailsLayout.FindViewById<CheckBox>(Resource.Id.buttonOnlyVAN);
            // The flag is stored as an int, but the handler reads it back with Convert.ToByte, so
            // each flag value must fit in 0–255 or that conversion throws OverflowException.
            _onlyVAN.Tag = Convert.ToInt32(StockProductFilters.Van);
            _onlyVAN.CheckedChange += OnFilterButtonCheckedChange;

            _onlyDocument = DetailsLayout.FindViewById<CheckBox>(Resource.Id.buttonOnlyDocument);
            _onlyDocument.Tag = Convert.ToInt32(StockProductFilters.OnDocument);
            _onlyDocument.CheckedChange += OnFilterButtonCheckedChange;
        }

        public override void OnDestroyView()
        {
            // The null checks cover a view destroyed before the widgets were found. Unsubscribing
            // before disposal keeps the handler from firing on a disposed checkbox.
            if (_onlyVAN != null)
            {
                _onlyVAN.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _onlyVAN);
            }

            if (_onlyDocument != null)
            {
                _onlyDocument.CheckedChange -= OnFilterButtonCheckedChange;
                DisposeHelper.DisposeAndNullify(ref _onlyDocument);
            }

            base.OnDestroyView();
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            // Bundle.GetInt returns 0 for a missing key, so an absent entry yields the enum value
            // 0.
            DocumentType = (StockDocumentTypes)args.GetInt(DocumentTypeKey);
        }

        protected override async Task<ViewResult> OnConfirmSaving()
        {
            var closeResult = await base.OnConfirmSaving();
            // Any other base result, such as Cancel, is returned unchanged without asking the
            // presenter.
            if (closeResult == ViewResult.Yes)
            {
                return await Presenter.DemandConfirmationAsync();
            }

            return closeResult;
        }

        protected override ITabularDataControlConfigurator ProvideDetailsListConfigurator()
        {
            // The fragment passes itself as the view, so the configurator can read the search text
            // and the presenter through it.
            return new ProductStockConfigurator(this, KeyboardHandler);
        }

        public const string DocumentTypeKey = "DocumentType";

        private StockProductFilters ProductFilters
        {
            get
            {
                return _productFilters;
            }

            set
            {
                // The checkboxes are refreshed only on a real change; assigning the current flags
                // does nothing.
                if (_productFilters != value)
                {
                    _productFilters = value;
                    RefreshToolbar();
                }
            }
        }

        private void RefreshToolbar()
        {
            try
            {
                // Setting Checked raises CheckedChange synchronously. With this flag set, the
                // handler returns at once and the presenter is not re-notified. The finally block
                // clears the flag even if an assignment throws.
                _isToolbarRefreshing = true;
                _onlyVAN.Checked = _productFilters.HasFlag(StockProductFilters.Van);
                _onlyDocument.Checked = _productFilters.HasFlag(StockProductFilters.OnDocument);
            }
            finally
            {
                _isToolbarRefreshing = false;
            }
        }

        public StockDocumentTypes DocumentType { get; set; }

        public void ConfigureFiltersToolbar(StockProductFilters availableFilters, StockProductFilters productFilters)
        {
            // The whole header is hidden when no filter is available, and each checkbox shows only
            // if its flag is available. For example, availableFilters = Van shows only the Van
            // checkbox.
            DetailsListView.HeaderVisible = availableFilters != StockProductFilters.None;
            _onlyVAN.SetVisible(availableFilters.HasFlag(StockProductFilters.Van));
            _onlyDocument.SetVisible(availableFilters.HasFlag(StockProductFilters.OnDocument));

            // Goes through the property, so the checkboxes are updated under the refresh guard.
            ProductFilters = productFilters;
        }

        private async void OnFilterButtonCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_isToolbarRefreshing)
            {
                return;
            }

            if (sender is CheckBox cb)
            {
                // The boxed int from the Tag is narrowed to a byte and then cast back to the flag
                // enum.
                var buttonFlag = (StockProductFilters)Convert.ToByte(cb.Tag);

                if (cb.Checked)
                {
                    // For example, from None, checking Van gives Van, then checking OnDocument
                    // gives Van|OnDocument, and unchecking Van leaves OnDocument. The field is
                    // written directly so the toolbar is not refreshed again.
                    _productFilters |= buttonFlag;
                }
                else
                {
                    _productFilters &= ~buttonFlag;
                }

                // The presenter receives the new flags only after the UI animation duration has
                // passed.
                await UIHelper.AnimationDuration();
                await Presenter.HandleProductsFilterChanged(_productFilters);
            }
        }
    }
}
