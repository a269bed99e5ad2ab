/*
 * Binds one SyraRix product result row: product image, name, match code, affected questionnaires,
 * and SKU and facing counts. It holds the summary results presenter only weakly. On each update it
 * takes the match code label from that presenter and, while the item still needs preparing,
 * schedules the presenter's asynchronous preparation of it. The views are looked up in
 * InitializeViews, which must run before OnUpdate writes to them.
 */
using System;
using Android.Runtime;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZXing.Mobile;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR.SyraRix;

namespace Fenrovo.Taltedex.Questionnaires.IR.SyraRix
{
    public class IRProductResultRowItemHolder : RowItemViewHolder<IRProductResultRowItem>
	{
	    protected ImageView _imageView;
		protected TextView _productView;
		protected TextView _matchCodeView;
	    protected TextView _affectedQuestionnairesView;
	    protected TextView _skuCountView;
	    protected TextView _facingCountView;

	    /// <summary>
	    /// Weak, so a row holder never keeps the presenter alive; each use checks TryGetTarget
	    /// first.
	    /// </summary>
	    private readonly WeakReference<IRSummaryResultsPresenter> _presenterRef;

	    /// <summary>
	    /// Used by the Android runtime to wrap an existing Java object; IRSummaryResultsFragment
	    /// creates holders with the constructor below.
	    /// </summary>
	    public IRProductResultRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
		{ }
        
        public IRProductResultRowItemHolder(View itemView, IRSummaryResultsPresenter presenter)
            : base(itemView)
        {
            this._presenterRef = new WeakReference<IRSummaryResultsPresenter>(presenter);
        }

	    public override void InitializeViews()
		{
		    _imageView = this.ItemView.FindViewById<ImageView>(Resource.Id.imageView);

			_productView = this.ItemView.FindViewById<TextView>(Resource.Id.textView1);
			_matchCodeView = this.ItemView.FindViewById<TextView>(Resource.Id.textView2);
		    _affectedQuestionnairesView = this.ItemView.FindViewById<TextView>(Resource.Id.textView5);
		    _skuCountView = this.ItemView.FindViewById<TextView>(Resource.Id.textView3);
		    _facingCountView = this.ItemView.FindViewById<TextView>(Resource.Id.textViewFacingCount);
        }

        /// <summary>
        /// View wrappers are released and nulled only when disposing is true; a finalizer call just
        /// reaches the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeHelper.DisposeAndNullify(ref _imageView);

                DisposeHelper.DisposeAndNullify(ref _productView);
                DisposeHelper.DisposeAndNullify(ref _matchCodeView);
                DisposeHelper.DisposeAndNullify(ref _affectedQuestionnairesView);
                DisposeHelper.DisposeAndNullify(ref _skuCountView);
                DisposeHelper.DisposeAndNullify(ref _facingCountView);
            }

            base.Dispose(disposing);
        }
        
        protected override void OnUpdate(IRProductResultRowItem item, bool isExpanded, string highlightedText)
        {
            // Without a live presenter the label stays the common code text and no preparation is
            // scheduled.
            IRSummaryResultsPresenter presenter = null;
		    string labelMatchCode = Properties.Resources.CommonTexts_Code;

            if (this._presenterRef.TryGetTarget(out presenter))
            {
		        labelMatchCode= presenter.GetLabelMatchCode();
            }

		    // Runs 50 ms later from the row's view and is not awaited here, so this update draws
		    // the item in its current state.
		    if (item.NeedPrepare && presenter != null)
		    {
		        this.ItemView
		            .PostDelayed(async () =>
		                {
		                    await presenter.PrepareRowItem(item);
		                }, 50);
		    }
            
		    _imageView.SetIcon(item.ImagePath, Resource.Drawable.product_default_icon);

		    // Warning color when the product has no Taltedex id or no questionnaires.
		    if (item.BusinessObject.TaltedexProductID.HasValue && !string.IsNullOrEmpty(item.AffectedQuestionnaires))
		        _productView.SetTextColor(UIHelper.TextColor);
		    else
                _productView.SetTextColor(UIHelper.WarningColor);

            _productView.Text = item.ProductName;

		    // Normal color needs both a map count of exactly 1 and a trained product. A count of 0
		    // or 2, or an untrained product, gives the warning color.
		    var matchCodeColor = (item.BusinessObject.CountMapProducts == 1 && item.BusinessObject.Trained)
                            ? UIHelper.TextColor
                            : UIHelper.WarningColor;

		    _matchCodeView.SetText(
		            UIHelper.BuildLabelText(
		                labelMatchCode,
		                UIHelper.TextColorDisabled,
		                item.FormattedMatchCode,
		                matchCodeColor,
		                highlightedText: highlightedText),
		            true);

            // Shown only when the item lists questionnaires; the check that follows builds the
            // text only in that case.
            _affectedQuestionnairesView.SetVisible(!string.IsNullOrEmpty(item.AffectedQuestionnaires), true);
		    if (_affectedQuestionnairesView.Visibility == ViewStates.Visible)
		    {
                // Unlike the match code, this color follows the trained flag alone.
                var color = (item.BusinessObject.Trained)
                            ? UIHelper.TextColor
                            : UIHelper.WarningColor;
		        _affectedQuestionnairesView.SetText(
		            UIHelper.BuildLabelText(Properties.Resources.Questionnaires_Questionnaire, UIHelper.TextColorDisabled, item.AffectedQuestionnaires, color), true);
            }

            // Both counts are rewritten on every update, so a reused holder does not keep the
            // previous item's numbers.
            this._skuCountView.SetText(
                    UIHelper.BuildLabelText("Sku Count", item.BusinessObject.SkuCount.ToString()),
                    true);


		    this._facingCountView.SetText(
		            UIHelper.BuildLabelText("Facing Count", item.BusinessObject.FacingCount.ToString()),
		            true);
        }

    }
}
