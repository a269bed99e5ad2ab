/*
 * Row holders for the products of a promotion, in two flavours: condition products and bonus
 * products. The generic base fills name, code, price, a quantity editor and a three-slot
 * properties panel. It branches on whether the presenter lists condition rows, which is decided
 * once in the constructor. Quantity edits and checkbox changes go to the presenter, whose
 * validated quantity can overwrite what the user typed. The two small subclasses only close the
 * generic type so the configurator can create them.
 */
using Android.App;
using Android.Widget;
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Localization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Prices
{
    internal class UPromotionProductRowItemHolder<R, T> : CustomizableRowItemViewHolder<R, IPromotionProductsHolder> where R : UPromotionProductRowItem<R, T> where T : UPromotionProduct<T>
    {
        /// <summary>
        /// Fixed at construction from the presenter's RowItemType; a presenter listing bonus rows
        /// makes this false.
        /// </summary>
        private readonly bool _isConditionProduct;
        private bool _isQuantityVisible;
        private NumberEditText _txtEditor;

        #region Construction

        public UPromotionProductRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UPromotionProductRowItemHolder(Android.Views.View itemView, IPromotionProductsHolder presenter) : base(itemView, presenter)
        {
            _isConditionProduct = presenter.RowItemType == typeof(UPromotionConditionProductRowItem);
            _isQuantityVisible = true;
        }

        #endregion
        #region Overriden methods

        /// <summary>
        /// Detaches the quantity handler before base disposal so the editor no longer calls into
        /// this holder.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // release managed resources (if any to release)
            if (disposing && _txtEditor != null)
            {
                _txtEditor.ValueChanged -= _txtEditor_ValueChanged;
            }
            // base implementation:
            base.Dispose(disposing);
        }

        /// <summary>
        /// UpdateSelection gets true here, where the promotion row passes its IsActive flag.
        /// Condition rows also fill editor info slot 0 with the extra condition, or clear and hide
        /// it when there is none, then let the panel recompute info visibility.
        /// </summary>
        protected override void OnUpdate(R item, bool isExpanded, string highlightedText)
        {
            // set selection status:
            UpdateSelection(item, true);

            // configure item image:
            SetIcon(item.ImagePath, Resource.Drawable.ic_no_preview_128, showInContainer: false);

            // configure item label
            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            // configure item text:
            Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Code));
            if (!string.IsNullOrEmpty(item.Code)) Text2Widget.SetText(UIHelper.BuildLabelText(Taltedex.Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText));

            SetInfo(Info1Widget, Taltedex.Properties.Resources.CommonTexts_Price, item.FormattedPrice, UIHelper.TextColor);

            // configure editor value:
            _txtEditor.SetValue(item.Quantity);

            // determine edit precision 
            _txtEditor.DecimalPlaces = (int)item.BusinessObject.MeasureUnit.Precision;
            // Precision and display format both come from the product's own measure unit, so each
            // row's editor follows its unit.
            _txtEditor.DisplayFormat = item.BusinessObject.MeasureUnit.GetQuantityStringFormat();

            if (_isConditionProduct)
            {
                var infoTextView = EditorsPanel.GetEditorInfo(0);
                if (infoTextView != null)
                {
                    // configure editor info:
                    var extraCondition = (item as UPromotionConditionProductRowItem)?.ExtraCondition;
                    if (!string.IsNullOrEmpty(extraCondition))
                    {
                        infoTextView.SetText(UIHelper.BuildLabelText(Taltedex.Properties.Resources.PromotionsView_ExtraCondition, extraCondition, " "));
                        infoTextView.SetVisible(true);
                    }
                    else
                    {
                        // The text is cleared as well as hidden so a previous item's condition
                        // does not linger.
                        infoTextView.Text = string.Empty;
                        infoTextView.SetVisible(false);
                    }
                }
                EditorsPanel.UpdateEditorsInfoVisibility();
            }

            // update properties panel dynamically:
            UpdatePropertiesPanel(item);
        }

        /// <summary>
        /// Fills the three panel slots directly. Slot 0 holds the target measure unit. Slot 1 holds
        /// the ordered quantity for condition rows, in primary color when the original quantity is
        /// above zero, or the available quantity for bonus rows. Slot 2 holds stock, in secondary
        /// color, or in warning color when there is none.
        /// </summary>
        protected override void UpdatePropertiesPanel(R item)
        {
            var textView = GetPropertiesPanelTextView(0);

            // target measure
            SetProperty(textView, null, item.TargetMeasureUnit, UIHelper.TextColorDisabled);

            // available quantity (for bonus) or ordered quantity (for condition)
            if (_isConditionProduct)
                SetInfo(GetPropertiesPanelTextView(1), Taltedex.Properties.Resources.PromotionsView_Ordered, item.FormattedOriginalQuantity, item.BusinessObject.OriginalQuantity > 0 ? UIHelper.PrimaryColor : UIHelper.TextColor);
            else
                SetInfo(GetPropertiesPanelTextView(1), Taltedex.Properties.Resources.CommonTexts_Available, (item as UPromotionBonusProductRowItem)?.FormattedAvailableQuantity, UIHelper.TextColor);

            // stock
            SetInfo(GetPropertiesPanelTextView(2), Taltedex.Properties.Resources.CommonTexts_Stock, item.FormattedStock, item.HasStock ? UIHelper.SecondaryColor : UIHelper.WarningColor);
        }

        /// <summary>
        /// Three names, one per panel slot, in the same order UpdatePropertiesPanel writes them.
        /// </summary>
        protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
        {
            return new[] { "TargetMeasureUnit", "FormattedOriginalQuantity", "FormattedStock" };
        }

        /// <summary>
        /// Returns an empty label and neutral color for every member, since UpdatePropertiesPanel
        /// writes the slots itself.
        /// </summary>
        protected override (string, string, Android.Graphics.Color) GetDisplayPropertyInfo(R item, string dataMember)
        {
            return (null, null, UIHelper.TextColor);
        }

        /// <summary>
        /// Only a bound item implementing ISelectableObject is reported; the presenter update is
        /// awaited before the row's selection state is refreshed.
        /// </summary>
        protected async override Task HandleSelectionChangedAsync()
        {
            ISelectableObject item = BindedItem as ISelectableObject;

            if (item != null)
            {
                await Presenter.UpdatePromotionProductUsageAsync(item);
                UpdateSelection(item, true);
            }
        }

        #endregion
        #region Event handlers

        /// <summary>
        /// An empty editor counts as 0. The presenter returns the quantity it accepts, and when
        /// that differs the editor is set to it; for example, typing 12 when the presenter returns
        /// 10 puts 10 back in the editor.
        /// </summary>
        private async void _txtEditor_ValueChanged(object sender, EventArgs e)
        {
            ISelectableObject item = BindedItem as ISelectableObject;

            var proposedQuantity = _txtEditor.Value ?? 0;

            var validatedValue = await Presenter.UpdatePromotionProductQuantityAsync(item, proposedQuantity);
            if (Convert.ToDecimal(validatedValue.Value) != proposedQuantity)
            {
                _txtEditor.SetValue(Convert.ToDecimal(validatedValue.Value));
            }
            return;
        }

        #endregion
    }

    /// <summary>
    /// Closes the generic holder for condition products; both constructors only forward to the
    /// base.
    /// </summary>
    internal class UPromotionConditionProductRowItemHolder : UPromotionProductRowItemHolder<UPromotionConditionProductRowItem, UPromotionConditionProduct>
    {
        #region Construction

        public UPromotionConditionProductRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UPromotionConditionProductRowItemHolder(Android.Views.View itemView, IPromotionProductsHolder presenter) : base(itemView, presenter)
        {
        }

        #endregion
    }

    /// <summary>
    /// Closes the generic holder for bonus products in the same way.
    /// </summary>
    internal class UPromotionBonusProductRowItemHolder : UPromotionProductRowItemHolder<UPromotionBonusProductRowItem, UPromotionBonusProduct>
    {
        #region Construction

        public UPromotionBonusProductRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public UPromotionBonusProductRowItemHolder(Android.Views.View itemView, IPromotionProductsHolder presenter) : base(itemView, presenter)
        {
        }

        #endregion
    }
}
