/*
 * Renders one product in the mark-out discounts product list, with its name and a VAT line.
 * Toggling the row's checkbox asks the presenter to update the product's discount grouping and
 * then redraws the selection. The presenter is held through a weak reference and read through
 * Presenter.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.UI;
    using Fenrovo.CompactFramework.UI.Controls;
    using Fenrovo.Taltedex.Business.Common;
    using Fenrovo.Taltedex.Presenters.Prices;
    using Android.Views;
    using Android.Widget;
    using System.Threading.Tasks;

    internal class DiscountProductRowItemHolder :
        DataListRowItemViewHolder<DiscountProductRowItem>
    {
        private readonly System.WeakReference<MarkOutDiscountsPresenter> _presenterRef;

        public DiscountProductRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DiscountProductRowItemHolder(
            View itemView, MarkOutDiscountsPresenter presenter) : 
            base(itemView)
        {
            _presenterRef = new System.WeakReference<MarkOutDiscountsPresenter>(presenter);
        }

        protected MarkOutDiscountsPresenter Presenter =>
            (_presenterRef.TryGetTarget(out MarkOutDiscountsPresenter presenter)) ? presenter : null;

        public override void InitializeViews()
        {
            base.InitializeViews();

            // Read once when the views are set up, so a later change to CanGroupDiscounts does not
            // re-enable or disable rows that are already bound.
            CheckBoxWidget.Enabled = Presenter.CanGroupDiscounts;
        }

        protected override void OnUpdate(
            DiscountProductRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.Text = item.Name;

            string displayedVAT = item.DisplayVAT;
            // An empty VAT value leaves the second line blank instead of showing the VAT label
            // with nothing after it.
            Text2Widget.Text = string.IsNullOrEmpty(displayedVAT) ? 
                string.Empty : Utilities.FormatLabelText(Properties.Resources.CommonTexts_VAT) + displayedVAT;

            // Passes true as the second argument, unlike the discount rows, which pass the
            // business object's IsActive flag.
            UpdateSelection(item, true);
        }

        protected override async Task HandleSelectionChangedAsync()
        {
            if (BindedItem is DiscountProductRowItem item)
            {
                // Awaited before UpdateSelection, so the checkbox reflects the grouping state
                // after the presenter has handled it.
                await Presenter.UpdateDiscountProductGroupingAsync(item);
                UpdateSelection(item, true);
            }
        }
    }
}
