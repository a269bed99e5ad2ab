/*
 * Binds one promotion row in an expandable list: name, code, today's total and a stock panel with
 * stock, granted, pending and available amounts. InitializeViews looks up the stock labels and the
 * More button and wires its click. OnUpdate then fills those views for each bound item.
 * HandleSelectionChangedAsync reports checkbox changes to the presenter. On a phone the total
 * moves into the second text line; on a tablet it goes to the Info2 widget.
 */
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.CompactFramework.Utils;
using GridLayout = Android.Support.V7.Widget.GridLayout;

namespace Fenrovo.Taltedex.Prices
{
    internal class PromotionInfoRowItemHolder : DataListRowItemViewHolder<PromotionInfoRowItem>
    {
        /// <summary>
        /// Held weakly so this row does not keep the presenter alive; Presenter yields null once
        /// the presenter has been collected.
        /// </summary>
        private readonly WeakReference<IPromotionsHolder> _promotionsHolderRef;
        /// <summary>
        /// When true, OnUpdate hides the granted and pending labels, leaving stock and available.
        /// </summary>
        private readonly bool _isOperationContext;

        private GridLayout _pnlStocks;
        private TextView _lblStock;
        private TextView _lblGranted;
        private TextView _lblPending;
        private TextView _lblAvailable;
        private ImageButton _btnMore;

        #region Construction

        /// <summary>
        /// Constructor used by the Xamarin.Android runtime to wrap an existing Java object; it
        /// leaves the presenter reference and the context flag unset.
        /// </summary>
        public PromotionInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public PromotionInfoRowItemHolder(View itemView, IPromotionsHolder promotionsHolder, bool isOperationContext) : base(itemView)
        {
            _isOperationContext = isOperationContext;
            _promotionsHolderRef = new WeakReference<IPromotionsHolder>(promotionsHolder);
        }

        #endregion
        #region Protected properties

        protected IPromotionsHolder Presenter => _promotionsHolderRef.TryGetTarget(out var presenter) ? presenter : null;

        #endregion
        #region Overriden methods

        /// <summary>
        /// Must run before OnUpdate, because OnUpdate writes to the stock labels and More button
        /// found here; the checkbox is shown only when the presenter allows editing.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            // render widgets per phone:
            Info1Widget.SetVisible(!IsRenderedOnPhone);  // show only for tablet
            Info2Widget.SetVisible(!IsRenderedOnPhone);  // show only for tablet

            // render more info labels:
            Info1Widget.Text = Utilities.FormatLabelText(Taltedex.Properties.Resources.CommonTexts_Today);

            // render operation usage feature (if any)
            CheckBoxWidget.SetVisible(Presenter.AllowEdit);

            // initialize views:
            _pnlStocks = ItemView.FindViewById<GridLayout>(Resource.Id.pnlStocks);
            _lblStock = ItemView.FindViewById<TextView>(Resource.Id.lblStock);
            _lblGranted = ItemView.FindViewById<TextView>(Resource.Id.lblGranted);
            _lblPending = ItemView.FindViewById<TextView>(Resource.Id.lblPending);
            _lblAvailable = ItemView.FindViewById<TextView>(Resource.Id.lblAvailable);
            _btnMore = ItemView.FindViewById<ImageButton>(Resource.Id.btnMore);
            // The handler is removed again in Dispose before the button itself is released.
            _btnMore.Click += _btnMore_Click;
        }

        /// <summary>
        /// Reads IsExpanded before PerformClick because the click toggles expansion, and the
        /// chevron is chosen from the old state: a collapsed row (false) expands and shows
        /// ChevronUp, while an expanded one collapses and shows ChevronDown.
        /// </summary>
        private void _btnMore_Click(object sender, EventArgs e)
        {
            // toggle expansion:
            var isExpanded = IsExpanded;
            ItemView.PerformClick();
            _btnMore.SetImageResource(isExpanded ? Resource.Drawable.ChevronDown : Resource.Drawable.ChevronUp);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // dispose managed context:
                DisposeHelper.DisposeAndNullify(ref _pnlStocks);
                DisposeHelper.DisposeAndNullify(ref _lblStock);
                DisposeHelper.DisposeAndNullify(ref _lblGranted);
                DisposeHelper.DisposeAndNullify(ref _lblPending);
                DisposeHelper.DisposeAndNullify(ref _lblAvailable);
                if (_btnMore != null)
                {
                    // Unsubscribing first drops the button's reference back to this holder before
                    // the button is released.
                    _btnMore.Click -= _btnMore_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnMore);
                }
            }

            // base implementation:
            base.Dispose(disposing);
        }

        /// <summary>
        /// The row background is highlighted when the row is expanded or the promotion is marked
        /// used; granted and pending visibility is set on both branches so nothing from a
        /// previously bound item carries over.
        /// </summary>
        protected override void OnUpdate(PromotionInfoRowItem item, bool isExpanded, string highlightedText)
        {
            // set selection status:
            UpdateSelection(item, item.BusinessObject.IsActive);

            // configure background color:
            UpdateBackground(isExpanded || item.Used);

            // configure item image:
            SetIcon(item.Image, showInContainer: false);

            // configure item More button:
            _btnMore.SetImageResource(ResourceHelper.GetDrawableID(!isExpanded ? "ChevronDown" : "ChevronUp", ItemView.Context));

            // configure item label
            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            // configure item text (label or info contents):

            Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Code) || IsRenderedOnPhone);

            // The code label is built only when the item has a code; on a phone the text becomes
            // code, a line break and today's total, or the total alone when there is no code.
            SpannableString sCode = string.IsNullOrEmpty(item.Code) ? null : UIHelper.BuildLabelText(Taltedex.Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText);
            using (var builder = new SpannableStringBuilder())
            {
                if (sCode != null) builder.Append(sCode);

                // The newline is added only when a code precedes it, so a phone row without a code
                // starts directly with the total.
                if (IsRenderedOnPhone)
                {
                    // re-order:
                    if (builder.Length() > 0) builder.Append(Environment.NewLine);

                    builder.Append(UIHelper.BuildLabelText(Taltedex.Properties.Resources.CommonTexts_Today, item.TotalInfo, " "));
                }

                Text2Widget.SetText(builder, TextView.BufferType.Spannable);
            }

            if (!IsRenderedOnPhone)
            {
                Info2Widget.Text = item.TotalInfo;
            }
            // The panel is hidden for promotions without stock, but its labels are still filled
            // below.
            _pnlStocks.SetVisible(item.BusinessObject.HasStock);
            _lblStock.SetText(UIHelper.BuildLabelText(Taltedex.Properties.Resources.CommonTexts_Stock, UIHelper.TextColorDisabled, $"{item.Stock}", UIHelper.TextColor, Environment.NewLine));
            if (!_isOperationContext)
            {
                // Each count appears only when positive; for example, Granted 0 with Pending 2
                // shows only the pending label.
                _lblGranted.SetVisible(item.Granted > 0);
                _lblGranted.SetText(UIHelper.BuildLabelText(Taltedex.Properties.Resources.PromotionsView_Granted, UIHelper.TextColorDisabled, $"{item.Granted}", UIHelper.PrimaryColor, Environment.NewLine));
                _lblPending.SetVisible(item.Pending > 0);
                _lblPending.SetText(UIHelper.BuildLabelText(Taltedex.Properties.Resources.PromotionsView_Pending, UIHelper.TextColorDisabled, $"{item.Pending}", UIHelper.TextColorDisabled, Environment.NewLine));
            }
            else
            {
                _lblGranted.SetVisible(false);
                _lblPending.SetVisible(false);
            }
            // Available is filled regardless of the operation context.
            _lblAvailable.SetText(UIHelper.BuildLabelText(Taltedex.Properties.Resources.CommonTexts_Available, UIHelper.TextColorDisabled, $"{item.Available}", UIHelper.SecondaryColor, Environment.NewLine));
        }

        /// <summary>
        /// The divider is dropped while the row is expanded, so the expanded content follows
        /// without a line.
        /// </summary>
        public override bool HasDivider => !IsExpanded;

        /// <summary>
        /// Awaits the presenter's usage update before refreshing the checkbox, then expands the row
        /// via PerformClick if the promotion is now used; clearing usage does not collapse the row.
        /// </summary>
        protected override async Task HandleSelectionChangedAsync()
        {
            if (BindedItem is PromotionInfoRowItem promotionItem)
            {
                await Presenter.UpdatePromotionUsageAsync(promotionItem);
                UpdateSelection(promotionItem, promotionItem.BusinessObject.IsActive);

                // auto-expand if selected:
                if (promotionItem.Used)
                {
                    if (!IsExpanded) ItemView.PerformClick();
                }
            }
        }

        #endregion
    }

}
