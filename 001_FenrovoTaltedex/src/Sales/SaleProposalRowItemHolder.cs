/*
 * Binds one sale proposal line to a list row with up to three number editors for main quantity,
 * retail quantity and customer stock, and writes edits straight back to the bound item.
 * InitializeViews counts the editors the presenter asks for, creates them and lays the panel out
 * for phone or larger screens. It also tags each editor with its QuantityEditorType. OnUpdate and
 * the ValueChanged handler later find editors by those tags, so an editor type the presenter
 * turned off yields null and is skipped. Dispose detaches the handler from the same number of
 * editors that were set up.
 */
using System;

using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Sales;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Sales
{
    #region Classes

    class SaleProposalRowItemHolder : CustomizableRowItemViewHolder<SaleProposalRowItem, SaleProposalsPresenter>
    {
        #region Fields

        /// <summary>
        /// Number of editors created, 0 to 3, taken from presenter flags in InitializeViews;
        /// Dispose uses it to unsubscribe exactly the editors that were subscribed.
        /// </summary>
        private int _editorsCount;

        #endregion

        #region Constructors

        public SaleProposalRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public SaleProposalRowItemHolder(View itemView, SaleProposalsPresenter presenter) : base(itemView, presenter) { }

        #endregion

        #region Event Handlers - Me

        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(true, changeLayout: true);
            Info2Widget.SetVisible(false, changeLayout: true);
            Info3Widget.SetVisible(false, changeLayout: true);

            IconWidget.SetImageResource(Resource.Drawable.ApplicationIcon_UserProduct);

            // Row selection is offered only when the current proposal type is editable.
            SetCheckBoxVisible(Presenter.IsEditableCurrentProposalType);

            ButtonMoreWidget.SetVisible(false, changeLayout: true);
            ButtonOptionsWidget.SetVisible(false, changeLayout: true);

            _editorsCount = 0;
            if (Presenter.ShouldDisplayMainQuantities) _editorsCount++;
            if (Presenter.ShouldDisplayRetailQuantities) _editorsCount++;
            if (Presenter.ShouldDisplayCustomerStock) _editorsCount++;

            CreateEditorsPanel(_editorsCount, _editorsCount);
            EditorsPanel.SetEditorsInfoVisible(false);

            // On phones the layout changes only when there is a single editor. Info and editors
            // then share the row evenly, each with weight 1 out of a weight sum of 2, and width 0
            // so the weights alone size them.
            if (IsRenderedOnPhone)
            {
                if (_editorsCount == 1)
                {
                    Info1Widget.SetHorizontalAlignment(HorizontalAlignment.Left);
                    AlignEditorsPanelToLeftOfInfoPanel();

                    ContainerPanel.WeightSum = 2;

                    var infoLayoutParams = (LinearLayout.LayoutParams)InfoPanel.LayoutParameters;
                    infoLayoutParams.Width = 0;
                    infoLayoutParams.Weight = 1;

                    var editorsLayoutParams = (LinearLayout.LayoutParams)EditorsPanel.LayoutParameters;
                    editorsLayoutParams.Width = 0;
                    editorsLayoutParams.Weight = 1;

                }
            }
            else
            {
                Info1Widget.SetHorizontalAlignment(HorizontalAlignment.Left);
                AlignEditorsPanelToLeftOfInfoPanel();

                MoveInfoPanelToRightOfTextPanel();

                // On larger screens the weight sum is at least 3. Traced values: one editor gives
                // sum 3 with editors weight 3; two give sum 3 with weight 2 and no extra right
                // margin; three give sum 3 with weight 3.
                if (_editorsCount > 0)
                {
                    ContainerPanel.WeightSum = Math.Max(_editorsCount, 3);
                    if (_editorsCount != 2)
                        EditorsPanel.EditorRightMargin = UIHelper.ListRowMargin;

                    var editorsLayoutParams = (LinearLayout.LayoutParams)EditorsPanel.LayoutParameters;
                    editorsLayoutParams.Width = 0;
                    editorsLayoutParams.Weight = _editorsCount == 2 ? 2 : 3;
                }
            }

            // Every editor accepts 0 up to Int32.MaxValue and reports changes to the same handler,
            // which tells them apart by Tag.
            for (var i = 0; i < _editorsCount; i++)
            {
                var editor = EditorsPanel.GetEditor(i);

                editor.SetKeyboardHandler(KeyboardHandler);
                editor.SetRange(0, Int32.MaxValue);
                editor.ValueChanged += OnNumberEditorValueChanged;
            }

            // Tags are assigned in the same fixed order used for counting (main, retail, stock),
            // so index j walks the created editors without gaps. Example: with main off and retail
            // and stock on, editor 0 is retail, captioned as plain quantity, and editor 1 is
            // stock.
            var j = 0;
            if (Presenter.ShouldDisplayMainQuantities)
            {
                EditorsPanel.GetEditor(j).Tag = Convert.ToInt32(QuantityEditorType.Main);
                EditorsPanel.SetEditorCaption(j, Resources.OperationView_Quantity);
                j++;
            }

            if (Presenter.ShouldDisplayRetailQuantities)
            {
                EditorsPanel.GetEditor(j).Tag = Convert.ToInt32(QuantityEditorType.Retail);

                EditorsPanel.SetEditorCaption(j, Presenter.ShouldDisplayMainQuantities ? Resources.OperationView_RetailQuantity : Resources.OperationView_Quantity);
                j++;
            }

            if (Presenter.ShouldDisplayCustomerStock)
            {
                EditorsPanel.GetEditor(j).Tag = Convert.ToInt32(QuantityEditorType.Stock);
                EditorsPanel.SetEditorCaption(j, Resources.OperationView_CustomerStock);
                j++;
            }

            SetPropertiesPanelVisible(false);
        }

        /// <summary>
        /// Unsubscribes the handler from the editors before the base class disposes the row.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (var i = 0; i < _editorsCount; i++)
                {
                    var editor = EditorsPanel.GetEditor(i);
                    editor.ValueChanged -= OnNumberEditorValueChanged;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Refreshes a recycled row for a new item. Editor values are loaded with suppressEvents:
        /// true, which keeps loading separate from user edits handled by
        /// OnNumberEditorValueChanged.
        /// </summary>
        protected override void OnUpdate(SaleProposalRowItem item, bool isExpanded, string highlightedText)
        {
            UpdateSelection(item);

            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            Text2Widget.SetVisible(!String.IsNullOrEmpty(item.Code), true);
            if (!String.IsNullOrEmpty(item.Code))
                Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.Code, " ", highlightedText));

            // Van stock is shown in the warning colour when the item has none.
            SetInfo(Info1Widget, Resources.OperationView_VanStock, 
                item.FormattedVanStock, item.HasVanStock ? UIHelper.SecondaryColor : UIHelper.WarningColor);

            UpdateQuantityEditor(item, false);
            UpdateQuantityEditor(item, true);

            // When no editor carries the stock tag, the lookup is null and this block is skipped.
            var customerStockEditor = GetEditor(QuantityEditorType.Stock);
            if (customerStockEditor != null)
            {
                customerStockEditor.Enabled = Presenter.IsEditableCurrentProposalType;
                customerStockEditor.SetValue(item.CustomerStock, suppressEvents: true);
                customerStockEditor.DecimalPlaces = (Int32)item.MeasureUnit.Precision;
                customerStockEditor.DisplayFormat = Utilities.GetQuantityStringFormat(item.MeasureUnit);
            }
        }

        /// <summary>
        /// This row uses no properties panel; it is hidden in InitializeViews, so these two
        /// overrides return empty values.
        /// </summary>
        protected override System.Collections.Generic.IList<String> ProvideDisplayProperties() => null;

        protected override (String, String, Color) GetDisplayPropertyInfo(SaleProposalRowItem item, String dataMember) => default;

        #endregion

        #region Methods

        /// <summary>
        /// Looks an editor up by the Int32 form of its QuantityEditorType, matching how
        /// InitializeViews stored the tag.
        /// </summary>
        private NumberEditText GetEditor(QuantityEditorType editorType) => EditorsPanel.GetEditorByTag<Int32>(Convert.ToInt32(editorType));

        private TextView GetEditorInfo(QuantityEditorType editorType) => EditorsPanel.GetEditorInfoByTag<Int32>(Convert.ToInt32(editorType));

        /// <summary>
        /// Enablement comes from the presenter for each item and each main or retail kind, and a
        /// disabled editor also gets the disabled text colour. Decimal places and display format
        /// follow the precision of the item's measure unit.
        /// </summary>
        private void UpdateQuantityEditor(SaleProposalRowItem saleProposalItem, Boolean isRetail)
        {
            var quantityEditor = GetEditor(isRetail ? QuantityEditorType.Retail : QuantityEditorType.Main);
            if (quantityEditor != null)
            {
                var enabled = Presenter.CanEditQuantity(saleProposalItem, isRetail);
                
                quantityEditor.SetValue(isRetail ? saleProposalItem.Quantity : saleProposalItem.Quantity, suppressEvents: true);
                quantityEditor.Enabled = enabled;
                quantityEditor.SetTextColor(enabled ? UIHelper.TextColor : UIHelper.TextColorDisabled);
                quantityEditor.DecimalPlaces = (Int32)saleProposalItem.MeasureUnit.Precision;
                quantityEditor.DisplayFormat = Utilities.GetQuantityStringFormat(saleProposalItem.MeasureUnit);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Writes a user edit back to the row's bound item. The tag stored as Int32 is converted
        /// through Byte to QuantityEditorType. An emptied editor sets the quantity to 0, while
        /// customer stock keeps the null. Editors without a tag, or a row with no
        /// SaleProposalRowItem bound, are ignored.
        /// </summary>
        private void OnNumberEditorValueChanged(Object sender, EventArgs e)
        {
            var numberEditor = sender as NumberEditText;
            if (numberEditor?.Tag != null)
            {
                var editorType = (QuantityEditorType)Convert.ToByte(numberEditor.Tag);

                if (!(BindedItem is SaleProposalRowItem saleProposalItem)) return;

                switch (editorType)
                {
                    case QuantityEditorType.Main:
                        saleProposalItem.Quantity = numberEditor.Value ?? 0;
                        break;
                    case QuantityEditorType.Retail:
                        saleProposalItem.Quantity = numberEditor.Value ?? 0;
                        break;
                    case QuantityEditorType.Stock:
                        saleProposalItem.CustomerStock = numberEditor.Value;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Values start at 1 and are stored in editor tags as Int32.
        /// </summary>
        private enum QuantityEditorType
        {
            Main = 1,
            Retail = 2,
            Stock = 3
        }

        #endregion
    }

    #endregion
}
