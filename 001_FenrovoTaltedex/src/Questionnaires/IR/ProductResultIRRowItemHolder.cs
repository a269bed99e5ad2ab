/*
 * Binds one product recognition result row: product image, name, match code, affected
 * questionnaires, and SKU and facing counts. The presenter is held only through a weak reference,
 * so the row does not keep it alive. On each update the row asks the presenter for the match code
 * label and, while the item still needs preparing, schedules the presenter's asynchronous
 * preparation of that item. InitializeViews must run before OnUpdate, because the update writes
 * into the views it looks up.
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
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;
using Fenrovo.Taltedex.Presenters.Questionnaires.IR;

namespace Fenrovo.Taltedex.Questionnaires.IR
{
    public class ProductResultIRRowItemHolder : RowItemViewHolder<ProductResultIRRowItem>
	{
	    protected ImageView _imageView;
		protected TextView _productView;
		protected TextView _matchCodeView;
	    protected TextView _affectedQuestionnairesView;
	    protected TextView _skuCountView;
	    protected TextView _facingCountView;

	    /// <summary>
	    /// Weak, so a row holder never keeps the presenter in memory; every use goes through
	    /// TryGetTarget and copes with it being gone.
	    /// </summary>
	    private readonly WeakReference<ProductResultsIRPresenter> _presenterRef;

	    /// <summary>
	    /// Used by the Android runtime to wrap an existing Java object; the fragment's row factory
	    /// uses the constructor below.
	    /// </summary>
	    public ProductResultIRRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
		{ }
        
        public ProductResultIRRowItemHolder(View itemView, ProductResultsIRPresenter presenter)
            : base(itemView)
        {
            this._presenterRef = new WeakReference<ProductResultsIRPresenter>(presenter);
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
        /// Only an explicit dispose releases the view wrappers and nulls their fields. A finalizer
        /// call with disposing false goes straight to the base.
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
        
        protected override void OnUpdate(ProductResultIRRowItem item, bool isExpanded, string highlightedText)
        {
            // If the presenter has been collected, the label keeps the common code text and no
            // preparation is scheduled.
            ProductResultsIRPresenter presenter = null;
		    string labelMatchCode = Properties.Resources.CommonTexts_Code;

            if (this._presenterRef.TryGetTarget(out presenter))
            {
		        labelMatchCode= presenter.GetLabelMatchCode();
            }

		    // Preparation starts 50 ms later from the row's view, and this method does not wait
		    // for it, so the rest of the update draws the item as it stands now.
		    if (item.NeedPrepare && presenter != null)
		    {
		        this.ItemView
		            .PostDelayed(async () =>
		                {
		                    await presenter.PrepareRowItem(item);
		                }, 50);
		    }
            
		    _imageView.SetIcon(item.ImagePath, Resource.Drawable.product_default_icon);

		    // A product shows in the warning color unless it has a Taltedex product id and belongs
		    // to at least one questionnaire.
		    if (item.BusinessObject.TaltedexProductID.HasValue && !string.IsNullOrEmpty(item.AffectedQuestionnaires))
		        _productView.SetTextColor(UIHelper.TextColor);
		    else
                _productView.SetTextColor(UIHelper.WarningColor);

            _productView.Text = item.ProductName;

		    // The normal color needs exactly one mapped product and a trained flag. A count of 1
		    // with Trained false, or a count of 2 with Trained true, both give the warning color.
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

            // Hidden when the item has no questionnaires; the visibility check below then skips
            // building its text.
            _affectedQuestionnairesView.SetVisible(!string.IsNullOrEmpty(item.AffectedQuestionnaires), true);
		    if (_affectedQuestionnairesView.Visibility == ViewStates.Visible)
		    {
                // Here the color depends only on the trained flag, not on the map count.
                var color = (item.BusinessObject.Trained)
                            ? UIHelper.TextColor
                            : UIHelper.WarningColor;
		        _affectedQuestionnairesView.SetText(
		            UIHelper.BuildLabelText(Properties.Resources.Questionnaires_Questionnaire, UIHelper.TextColorDisabled, item.AffectedQuestionnaires, color), true);
            }

            // Both counts use the overload without label colors and are set on every update, so a
            // reused holder never shows the previous item's numbers.
            this._skuCountView.SetText(
                    UIHelper.BuildLabelText("Sku Count", item.BusinessObject.SkuCount.ToString()),
                    true);


		    this._facingCountView.SetText(
		            UIHelper.BuildLabelText("Facing Count", item.BusinessObject.FacingCount.ToString()),
		            true);
        }

    }
}
