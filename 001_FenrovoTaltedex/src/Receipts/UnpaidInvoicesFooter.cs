/*
 * A collapsible footer shows totals for unpaid invoices: a counter plus label-value lines for
 * produce, packaging, cash, unconfirmed and overall totals. The constructor inflates the layout
 * into the view and looks up every widget. It wires both the toggle button and the general panel
 * to show or hide the totals grid, then sets the chevron. IsCollapsed is not stored but read from
 * whether the totals grid is Gone, and each change to it goes through UpdateToggleButton so the
 * icon follows. SetTotals fills the texts from an UnpaidInvoicesTotals, and Dispose detaches the
 * click handlers and releases the widgets.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Receipts;
using GridLayout = Android.Support.V7.Widget.GridLayout;

namespace Fenrovo.Taltedex.Receipts
{
    public class UnpaidInvoicesFooter : LinearLayout
    {
        private TextView _textCounter;
        private TextView _textProdUnpaid;
        private TextView _textPackUnpaid;
        private TextView _textUnconfirmed;
        private TextView _textProd;
        private TextView _textPack;
        private TextView _textCash;
        private TextView _textTotal;
        private TextView _textTotalUnpaid;
        private LinearLayout _pnlGeneral;
        private GridLayout _pnlTotals;
        private ImageButton _btnToggle;

        /// <summary>
        /// Used by the Android runtime when it needs a managed wrapper for an existing Java object;
        /// no widgets are looked up on this path.
        /// </summary>
        protected UnpaidInvoicesFooter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        /// <summary>
        /// The shorter constructors chain down to the four-argument one, filling the missing
        /// arguments with null or 0.
        /// </summary>
        public UnpaidInvoicesFooter(Context context) : this(context, null) { }
        public UnpaidInvoicesFooter(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }
        public UnpaidInvoicesFooter(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0) { }
        /// <summary>
        /// This constructor does all the setup: it inflates the layout with attachToRoot true so
        /// the layout's views become children of this footer, and the FindViewById calls below rely
        /// on that.
        /// </summary>
        public UnpaidInvoicesFooter(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            ((LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.UnpaidInvoicesFooter, this, true);

            // Children are stacked vertically.
            this.Orientation = Android.Widget.Orientation.Vertical;

            _textCounter = FindViewById<TextView>(Resource.Id.text_counter);
            _textProdUnpaid = FindViewById<TextView>(Resource.Id.text_prod_unpaid);
            _textPackUnpaid = FindViewById<TextView>(Resource.Id.text_pack_unpaid);
            _textUnconfirmed = FindViewById<TextView>(Resource.Id.text_unconfirmed);
            _textProd = FindViewById<TextView>(Resource.Id.text_prod);
            _textPack = FindViewById<TextView>(Resource.Id.text_pack);
            _textCash = FindViewById<TextView>(Resource.Id.text_cash);
            _textTotal = FindViewById<TextView>(Resource.Id.text_total);
            _textTotalUnpaid = FindViewById<TextView>(Resource.Id.text_total_unpaid);
            _pnlTotals = this.FindViewById<GridLayout>(Resource.Id.pnlTotals);

            _btnToggle = this.FindViewById<ImageButton>(Resource.Id.btnToggle);
            _btnToggle.Click += _btnToggle_Click;

            _pnlGeneral = this.FindViewById<LinearLayout>(Resource.Id.pnlGeneral);
            _pnlGeneral.Click += _pnlGeneral_Click;

            // Must run after _pnlTotals and _btnToggle are assigned, because it reads IsCollapsed
            // from the grid and sets the button image.
            this.UpdateToggleButton();
        }

        

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _textCounter);
                DisposeHelper.DisposeAndNullify(ref _textProdUnpaid);
                DisposeHelper.DisposeAndNullify(ref _textPackUnpaid);
                DisposeHelper.DisposeAndNullify(ref _textUnconfirmed);
                DisposeHelper.DisposeAndNullify(ref _textProd);
                DisposeHelper.DisposeAndNullify(ref _textPack);
                DisposeHelper.DisposeAndNullify(ref _textCash);
                DisposeHelper.DisposeAndNullify(ref _textTotal);
                DisposeHelper.DisposeAndNullify(ref _textTotalUnpaid);
                DisposeHelper.DisposeAndNullify(ref _pnlTotals);

                if (_btnToggle != null) {
                    // Handlers are detached before the views are released so those views no longer
                    // reference this footer; the null checks skip this step when the field is
                    // already null.
                    _btnToggle.Click -= _btnToggle_Click;
                    DisposeHelper.DisposeAndNullify(ref _btnToggle);
                }

                if (_pnlGeneral != null) {
                    _pnlGeneral.Click -= _pnlGeneral_Click;
                    DisposeHelper.DisposeAndNullify(ref _pnlGeneral);
                }
            }

            base.Dispose(disposing);
        }

        

        public string ActiveTotalInfo { get; set; }
        public bool IsCollapsed
        {
            // Collapsed means the totals grid is Gone; an Invisible grid counts as expanded.
            get { return this._pnlTotals.Visibility == ViewStates.Gone; }
            set
            {
                // Passing !value hides the grid when collapsing, and UpdateToggleButton then swaps
                // the chevron.
                this._pnlTotals.SetVisible(!value);
                this.UpdateToggleButton();
            }
        }

        public void SetTotals(UnpaidInvoicesTotals invoicesTotals)
        {
            _textCounter.SetText(invoicesTotals.FormattedCounter);
            _textProdUnpaid.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_ProduceUnpaidValue, invoicesTotals.FormattedProduceUnpaidValue));
            _textProd.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_ProduceValue, invoicesTotals.FormattedProduceValue));
            _textPackUnpaid.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_PackagingsUnpaidValue, invoicesTotals.FormattedPackagingUnpaidValue));
            _textPack.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_PackagingValue, invoicesTotals.FormattedPackagingValue));
            _textTotalUnpaid.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_TotalUnpaidValue, invoicesTotals.FormattedTotalUnpaidValue));
            _textTotal.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_TotalValue, invoicesTotals.FormattedTotalValue));
            _textUnconfirmed.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_TotalUnconfirmedValue, invoicesTotals.FormattedUnconfirmedValue));
            // Only the unconfirmed line is hidden when its value is null or empty; every other
            // line is always shown, even when its value is empty.
            _textUnconfirmed.Visibility = string.IsNullOrEmpty(invoicesTotals.FormattedUnconfirmedValue) ? ViewStates.Gone : ViewStates.Visible;
            _textCash.SetText(UIHelper.BuildLabelText(Properties.Resources.UnpaidInvoices_TotalCashValue, invoicesTotals.FormattedCashValue));
        }

        private void UpdateToggleButton()
        {
            // A collapsed footer shows ChevronDown and an expanded one ChevronUp; the drawable is
            // looked up by name at runtime.
            this._btnToggle.SetImageResource(Fenrovo.CompactFramework.Localization.ResourceHelper.GetDrawableID(this.IsCollapsed ? "ChevronDown" : "ChevronUp", this.Context));
        }

        /// <summary>
        /// Tapping the general panel has the same effect as the toggle button.
        /// </summary>
        private void _pnlGeneral_Click(object sender, EventArgs e)
        {
            this._pnlTotals.ToggleVisibility();
            this.UpdateToggleButton();
        }

        private void _btnToggle_Click(object sender, EventArgs e)
        {
            this._pnlTotals.ToggleVisibility();
            this.UpdateToggleButton();
        }
    }
}
