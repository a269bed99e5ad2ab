/*
 * Shows one product within an operation, with a header detail view and a list of the product's
 * line discounts. The fragment arguments supply the product ID, the operation and a discounts-only
 * flag. OnConfigureView uses that flag together with the presenter's ShouldApplyDiscounts to
 * decide which parts are visible. Header field edits are checked by the presenter before they are
 * accepted, and discount percentages are edited through a reused dialog whose result comes back as
 * a task.
 */
using Android.OS;
using Android.Views;
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Prices;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Operations
{
    public abstract class OperationProductFragment<P> : BaseOperationFragment<P>,
        IOperationProductView where P : class, IOperationProductPresenter
    {
        #region Private fields

        private EditDiscountPercentWithPriceDialog _editDiscountPercentDialog;

        #endregion
        #region Protected & overriden methods

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);
            // Bundle.GetInt and GetBoolean give 0 and false when a key is missing; the keys match
            // the constants in OperationProductViewProxy.
            ProductID = args.GetInt("ProductID");
            Operation = (Operation)args.GetInt("Operation");
            ShowOnlyDiscounts = args.GetBoolean("ShowOnlyDiscounts");
        }

        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();
            HeaderDetailView.SetPagesHolder(TabLayout);
            // Removed again in OnDestroyView.
            HeaderDetailView.ItemValidating += OnHeaderDetailViewItemValidating;

            HeaderListView.SetTitle(Properties.Resources.OperationView_LineDiscounts);
            HeaderListView.SelectionMode = CompactFramework.Presentation.SelectionMode.Multiple;
            HeaderListView.AllowRowClickSelection = false;
            HeaderListView.SetBackgroundColor(Android.Graphics.Color.White);
            HeaderListView.EmptyText = Properties.Resources.OperationView_LineDiscountsNotAvailable;
        }

        protected override void OnConfigureView()
        {
            // The header tab is added before the base configuration runs, and the tab count
            // checked below includes it. The tab strip therefore appears only when there is more
            // than this one tab and the full view is shown.
            AddTabView(new TabInfo(TabHeader, TabHeader), false);
            base.OnConfigureView();
            TabLayout.Visibility = ShowOnlyDiscounts == false && TabLayout.TabCount > 1
                ? ViewStates.Visible
                : ViewStates.Gone;

            var shouldApplyDiscount = Presenter.ShouldApplyDiscounts;
            HeaderFloatingButton.SetVisible(shouldApplyDiscount && ShowOnlyDiscounts == false);
            SetHeaderListViewVisible(shouldApplyDiscount);

            // In discounts-only mode the detail view is hidden, and the discount list's bottom
            // sheet is expanded and locked in that state.
            if (ShowOnlyDiscounts)
            {
                HeaderDetailView.SetVisible(false);
                if (HeaderListView.LayoutParameters is Android.Support.Design.Widget.CoordinatorLayout.LayoutParams lp)
                {
                    ((LockableBottomSheetBehavior)lp.Behavior).State = Android.Support.Design.Widget.BottomSheetBehavior.StateExpanded;
                    ((LockableBottomSheetBehavior)lp.Behavior).Locked = true;

                }
            }
            
        }

        public override void OnDestroyView()
        {
            HeaderDetailView.ItemValidating -= OnHeaderDetailViewItemValidating;
            base.OnDestroyView();
        }
        #endregion

        #region Event handlers    
        private async void OnHeaderDetailViewItemValidating(object sender, DetailItemValidatingEventArgs e)
        {
            // Holding the deferral across the await lets the presenter's check finish before the
            // event is treated as done; disposing it at the end of the block releases it.
            using (e.GetDeferral())
            {
                var validatedValue = await Presenter.ValidateProposedValue(
                e.Item.DataMember, e.NewValue);

                // The presenter's value replaces the proposed one, and an invalid result cancels
                // the edit.
                e.NewValue = validatedValue.Value;
                e.Cancel = validatedValue.IsValid == false;
            }
        }
        #endregion
        #region Protected properties
        protected override int HeaderLayoutId => Resource.Layout.OrderHeaderView;
        protected override int DetailsLayoutId => 0;
        #endregion
        #region IOperationProductView implementation

        public int ProductID { get; set; }
        public Operation Operation { get; set; }
        public bool ShowOnlyDiscounts { get; set; }
        public void UpdateProductInfo(string name, string code, string imagePath)
        {
        }
        #endregion
        #region Overrides

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            return new DiscountsListConfigurator(Presenter, true);
        }

        protected override void OnHeaderFloatingButtonClick()
        {
            ToggleHeaderListViewExpandedState();
        }

        public void OpenProductLink(string url)
        {
            // Opens the link with whichever app handles viewing that URI.
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        #endregion


        public Task<InputDialogResult> EditDiscountPercentWithPrice(EditDiscountPriceConfig config)
        {
            // One dialog instance is kept and reused. Each call gives it fresh Arguments, whose
            // JSON is what OnCreateDialog reads, and also assigns the same config directly.
            if(_editDiscountPercentDialog == null)
            {
                _editDiscountPercentDialog = new EditDiscountPercentWithPriceDialog();
            }

            var args = new Bundle();
            args.PutString("Arguments", Newtonsoft.Json.JsonConvert.SerializeObject(config));

            _editDiscountPercentDialog.Config = config;

            _editDiscountPercentDialog.Arguments = args;
            // The returned task completes when OK or Cancel is pressed in the dialog.
            return _editDiscountPercentDialog.ShowAsync(Activity.SupportFragmentManager);
        }
    }
}
