/*
 * Builds and binds one list row for an order proposal line. InitializeViews reads the presenter's
 * display flags and the proposal type to decide how many numeric editors to create, lays them out
 * differently on phone and tablet, tags each one with a QuantityEditorType value and subscribes to
 * its ValueChanged. OnUpdate then fills the texts, the depot stock info and the editor values from
 * the bound item, finding editors by tag rather than by position. Edits flow back through
 * OnNumberEditorValueChanged into the bound item's Quantity, RetailQuantity or CustomerStock.
 * _editorsCount links InitializeViews and Dispose, so Dispose unsubscribes the same editors that
 * InitializeViews subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Orders;

namespace Fenrovo.Taltedex.Orders
{
    class OrderProposalRowItemHolder : CustomizableRowItemViewHolder<OrderProposalRowItem, OrderProposalsPresenter>
    {
        /// <summary>
        /// Values start at 1 and are stored as boxed ints in each editor's Tag. The lookups and the
        /// change handler both convert through this enum, and the handler converts the tag through
        /// a byte, so the values must stay within 0 to 255.
        /// </summary>
        enum QuantityEditorType : int
        {
            Main = 1,
            Retail = 2,
            Stock = 3
        }

        /// <summary>
        /// Number of editors created by InitializeViews: 1 or 2 for product counter proposals, 0 to
        /// 3 otherwise. Dispose loops over the same count to unsubscribe.
        /// </summary>
        private int _editorsCount;
        /// <summary>
        /// Set by the view-based constructor and read only in InitializeViews, where it chooses
        /// between counter editors and quantity editors.
        /// </summary>
        private OrderProposalType _orderProposalType;

        /// <summary>
        /// Runtime-recreation constructor. On this path _orderProposalType keeps the enum's default
        /// value.
        /// </summary>
        public OrderProposalRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public OrderProposalRowItemHolder(View itemView, OrderProposalType orderProposalType, OrderProposalsPresenter presenter)
            : base(itemView, presenter)
        {
            _orderProposalType = orderProposalType;
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(true, true);
            Info2Widget.SetVisible(false, true);
            Info3Widget.SetVisible(false, true);

            IconWidget.SetImageResource(Resource.Drawable.Product);
            SetCheckBoxVisible(Presenter.IsEditableCurrentProposalType);

            ButtonMoreWidget.SetVisible(false, true);
            ButtonOptionsWidget.SetVisible(false, true);

            _editorsCount = 0;

            // Counter proposals get one previous-counter editor, for main quantities if shown and
            // otherwise for retail, plus one current-counter editor in every case. Example: main
            // and retail both shown gives 2 editors, and neither shown gives 1.
            if (_orderProposalType == OrderProposalType.ProductCounter)
            {
                if (Presenter.ShouldDisplayMainQuantities) _editorsCount++;
                else if (Presenter.ShouldDisplayRetailQuantities) _editorsCount++;

                _editorsCount++;
            }
            else
            {
                // Other proposal types get one editor per displayed column. Example: main and
                // customer stock shown, retail hidden, gives 2 editors.
                if (Presenter.ShouldDisplayMainQuantities) _editorsCount++;
                if (Presenter.ShouldDisplayRetailQuantities) _editorsCount++;
                if (Presenter.ShouldDisplayCustomerStock) _editorsCount++;
            }

            // The panel must exist before the layout, subscription and tagging steps below,
            // because they all read EditorsPanel.
            CreateEditorsPanel(_editorsCount, _editorsCount);
            EditorsPanel.SetEditorsInfoVisible(false);

            // On phones only a single-editor row is reshaped. WeightSum 2, with the info and
            // editors panels each at width 0 and weight 1, splits the row evenly. Rows with more
            // editors keep the default layout.
            if (IsRenderedOnPhone)
            {
                if (_editorsCount == 1)
                {
                    Info1Widget.SetHorizontalAlignment(Fenrovo.CompactFramework.Presentation.HorizontalAlignment.Left);

                    AlignEditorsPanelToLeftOfInfoPanel();
                    ContainerPanel.WeightSum = 2;
                    var infoPanelLayoutParams = (LinearLayout.LayoutParams)InfoPanel.LayoutParameters;
                    infoPanelLayoutParams.Width = 0;
                    infoPanelLayoutParams.Weight = 1;

                    var editorsPanelDefaultLayoutParams = (LinearLayout.LayoutParams)EditorsPanel.LayoutParameters;
                    editorsPanelDefaultLayoutParams.Width = 0;
                    editorsPanelDefaultLayoutParams.Weight = 1;
                }
            }
            else
            {
                Info1Widget.SetHorizontalAlignment(Fenrovo.CompactFramework.Presentation.HorizontalAlignment.Left);

                AlignEditorsPanelToLeftOfInfoPanel();
                MoveInfoPanelToRightOfTextPanel();

                // On tablets the weight sum is at least 3. Traced: 1 editor gives sum 3 and
                // editors weight 3; 2 editors give sum 3 and weight 2; 3 editors give sum 3 and
                // weight 3. The right margin is set for every count except 2.
                if (_editorsCount > 0)
                {
                    ContainerPanel.WeightSum = Math.Max(_editorsCount, 3);
                    if (_editorsCount != 2) EditorsPanel.EditorRightMargin = Fenrovo.CompactFramework.UI.UIHelper.ListRowMargin;

                    var editorsPanelDefaultLayoutParams = (LinearLayout.LayoutParams)EditorsPanel.LayoutParameters;
                    editorsPanelDefaultLayoutParams.Width = 0;
                    editorsPanelDefaultLayoutParams.Weight = _editorsCount == 2 ? 2 : 3;
                }
            }

            // Each created editor is limited to 0 through int.MaxValue and reports edits to
            // OnNumberEditorValueChanged. Dispose removes this handler again.
            for (int i = 0; i < _editorsCount; i++)
            {
                var editor = EditorsPanel.GetEditor(i);
                editor.SetKeyboardHandler(KeyboardHandler);
                editor.SetRange(0, int.MaxValue);
                editor.ValueChanged += OnNumberEditorValueChanged;
            }

            // Tags are assigned in the same index order used when counting the editors, so each
            // index matches the type its count stood for.
            if (_orderProposalType == OrderProposalType.ProductCounter)
            {
                int editorIndex = 0;
                if (Presenter.ShouldDisplayMainQuantities)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Main);
                    EditorsPanel.SetEditorCaption(editorIndex, Fenrovo.Taltedex.Properties.Resources.OperationView_PreviousCounter);
                    ++editorIndex;
                }
                else if (Presenter.ShouldDisplayRetailQuantities)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Retail);
                    EditorsPanel.SetEditorCaption(editorIndex, Fenrovo.Taltedex.Properties.Resources.OperationView_PreviousCounter);
                    ++editorIndex;
                }

                // Inside this branch the second condition always holds. The last editor is
                // therefore always tagged Stock, and its edits go to CustomerStock, matching the
                // unconditional increment for counter proposals.
                if (Presenter.ShouldDisplayCustomerStock || _orderProposalType == OrderProposalType.ProductCounter)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Stock);
                    EditorsPanel.SetEditorCaption(editorIndex, Fenrovo.Taltedex.Properties.Resources.OperationView_CurrentCounter);
                    ++editorIndex;
                }
            }
            else
            {
                int editorIndex = 0;
                if (Presenter.ShouldDisplayMainQuantities)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Main);
                    // The caption names the main quantity only when a retail editor sits beside
                    // it. On its own it gets the plain quantity caption, and the retail caption
                    // below follows the same rule.
                    EditorsPanel.SetEditorCaption(editorIndex, Presenter.ShouldDisplayRetailQuantities ? Fenrovo.Taltedex.Properties.Resources.OperationView_MainQuantity : Fenrovo.Taltedex.Properties.Resources.OperationView_Quantity);
                    ++editorIndex;
                }
                if (Presenter.ShouldDisplayRetailQuantities)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Retail);
                    EditorsPanel.SetEditorCaption(editorIndex, Presenter.ShouldDisplayMainQuantities ? Fenrovo.Taltedex.Properties.Resources.OperationView_RetailQuantity : Fenrovo.Taltedex.Properties.Resources.OperationView_Quantity);
                    ++editorIndex;
                }
                if (Presenter.ShouldDisplayCustomerStock)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Stock);
                    EditorsPanel.SetEditorCaption(editorIndex, Fenrovo.Taltedex.Properties.Resources.OperationView_CustomerStock);
                    ++editorIndex;
                }
            }

            // No properties panel is shown, which is why ProvideDisplayProperties returns null.
            SetPropertiesPanelVisible(false);
        }

        /// <summary>
        /// Unsubscribes the handler from the first _editorsCount editors, the same ones
        /// InitializeViews subscribed, before the base disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int i = 0; i < _editorsCount; i++)
                {
                    EditorsPanel.GetEditor(i).ValueChanged -= OnNumberEditorValueChanged;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Main is refreshed before retail, and each call does nothing when no editor has that tag.
        /// The stock editor is enabled only while the presenter reports the current proposal type
        /// as editable. Its decimal places and format follow the item's measure unit.
        /// </summary>
        protected override void OnUpdate(OrderProposalRowItem item, bool isExpanded, string highlightedText)
        {
            UpdateSelection(item);

            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Code), true);
            if (!string.IsNullOrEmpty(item.Code)) Text2Widget.SetText(UIHelper.BuildLabelText(Fenrovo.Taltedex.Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText), true);

            // The depot stock text uses the warning colour when the item reports no depot stock.
            SetInfo(Info1Widget, Fenrovo.Taltedex.Properties.Resources.OperationView_DepotStock, item.FormattedDepotStock, item.HasDepotStock ? UIHelper.SecondaryColor : UIHelper.WarningColor);

            UpdateQuantityEditor(item, false);
            UpdateQuantityEditor(item, true);

            var customerStockEditor = GetEditor(QuantityEditorType.Stock);
            if (null != customerStockEditor)
            {
                customerStockEditor.Enabled = Presenter.IsEditableCurrentProposalType;
                customerStockEditor.SetValue(item.CustomerStock, true);
                customerStockEditor.DecimalPlaces = item.MeasureUnit.Precision;
                customerStockEditor.DisplayFormat = Utilities.GetQuantityStringFormat(item.MeasureUnit);
            }
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            return null;
        }

        protected override (string, string, Color) GetDisplayPropertyInfo(OrderProposalRowItem item, string dataMember)
        {
            return (null, null, UIHelper.TextColor);
        }

        /// <summary>
        /// Finds an editor by the int tag set in InitializeViews. The conversion makes the lookup
        /// key match the boxed int stored in Tag.
        /// </summary>
        private NumberEditText GetEditor(QuantityEditorType editorType)
        {
            return EditorsPanel.GetEditorByTag<int>(Convert.ToInt32(editorType));
        }

        private TextView GetEditorInfo(QuantityEditorType editorType)
        {
            return EditorsPanel.GetEditorInfoByTag<int>(Convert.ToInt32(editorType));
        }

        /// <summary>
        /// Shows RetailQuantity or Quantity, enables the editor only if the presenter allows
        /// editing that quantity for this item, and switches to the disabled text colour otherwise.
        /// </summary>
        private void UpdateQuantityEditor(OrderProposalRowItem orderProposalItem, bool isRetail)
        {
            var editor = GetEditor(isRetail ? QuantityEditorType.Retail : QuantityEditorType.Main);
            if (null != editor)
            {
                bool enabled = Presenter.CanEditQuantity(orderProposalItem, isRetail);

                editor.SetValue(isRetail ? orderProposalItem.RetailQuantity : orderProposalItem.Quantity, true);
                editor.Enabled = enabled;
                editor.SetTextColor(enabled ? UIHelper.TextColor : UIHelper.TextColorDisabled);
                editor.DecimalPlaces = orderProposalItem.MeasureUnit.Precision;
                editor.DisplayFormat = Utilities.GetQuantityStringFormat(orderProposalItem.MeasureUnit);
            }
        }

        /// <summary>
        /// Turns the boxed int tag back into a QuantityEditorType through a byte conversion, then
        /// writes to the bound item. A cleared main or retail editor stores 0, while a cleared
        /// stock editor stores null in CustomerStock.
        /// </summary>
        private void OnNumberEditorValueChanged(object sender, EventArgs e)
        {
            var editor = sender as NumberEditText;
            if (null != editor?.Tag)
            {
                var quantityEditorType = (QuantityEditorType)Convert.ToByte(editor.Tag);

                // The edit is dropped if the bound item is not an OrderProposalRowItem.
                var orderProposalRow = BindedItem as OrderProposalRowItem;
                if (null != orderProposalRow)
                {
                    switch (quantityEditorType)
                    {
                        case QuantityEditorType.Main:
                            decimal quantity = editor.Value.GetValueOrDefault(0);
                            orderProposalRow.Quantity = quantity;
                            break;

                        case QuantityEditorType.Retail:
                            decimal retailQuantity = editor.Value.GetValueOrDefault(0);
                            orderProposalRow.RetailQuantity = retailQuantity;
                            break;

                        case QuantityEditorType.Stock:
                            orderProposalRow.CustomerStock = editor.Value;
                            break;
                    }
                }
            }
        }
    }
}
