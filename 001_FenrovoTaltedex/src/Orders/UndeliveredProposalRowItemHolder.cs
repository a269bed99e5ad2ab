/*
 * Builds and binds one list row for an undelivered proposal line, using tagged numeric editors
 * plus a properties panel of order dates and delivered amounts. InitializeViews counts the editors
 * and property columns from the presenter's flags, lays out, subscribes and tags the editors, then
 * creates the panel. OnUpdate fills the texts and editor values and refreshes the properties panel
 * last. ProvideDisplayProperties and GetDisplayPropertyInfo both read _propertiesColumns, so they
 * rely on InitializeViews having set it. Dispose unsubscribes the same _editorsCount editors that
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
    /// <summary>
    /// Row holder for one undelivered proposal line. Editors show the undelivered main and retail
    /// amounts and the customer stock, and edits are written back to the item.
    /// </summary>
    class UndeliveredProposalRowItemHolder : CustomizableRowItemViewHolder<UndeliveredProposalRowItem, UndeliveredProposalsPresenter>
    {
        /// <summary>
        /// Stored as boxed ints in editor tags and converted back through a byte in the change
        /// handler, so values must stay within 0 to 255.
        /// </summary>
        enum QuantityEditorType : int
        {
            Main = 1,
            Retail = 2,
            Stock = 3
        }

        /// <summary>
        /// One editor per displayed column, 0 to 3. Dispose uses it to unsubscribe the same
        /// editors.
        /// </summary>
        private int _editorsCount;
        /// <summary>
        /// Counts the displayed main and retail columns, excluding customer stock, so it ranges
        /// from 0 to 2. It sizes the property list and chooses between specific and generic labels.
        /// </summary>
        private int _propertiesColumns;

        public UndeliveredProposalRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public UndeliveredProposalRowItemHolder(View itemView, UndeliveredProposalsPresenter presenter)
            : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(true, true);
            Info2Widget.SetVisible(false, true);
            Info3Widget.SetVisible(false, true);

            IconWidget.SetImageResource(Resource.Drawable.Product);
            // The check box is shown on every row, whatever the presenter state.
            SetCheckBoxVisible(true);

            ButtonMoreWidget.SetVisible(false, true);
            ButtonOptionsWidget.SetVisible(false, true);

            _editorsCount = 0;
            _propertiesColumns = 0;
            // Example: main, retail and stock all shown gives 3 editors and 2 property columns.
            // Only retail shown gives 1 editor and 1 column.
            if (Presenter.ShouldDisplayMainQuantities)
            {
                _editorsCount++;
                _propertiesColumns++;
            }
            if (Presenter.ShouldDisplayRetailQuantities)
            {
                _editorsCount++;
                _propertiesColumns++;
            }
            if (Presenter.ShouldDisplayCustomerStock) _editorsCount++;

            // The panel must exist before the layout, subscription and tagging steps below.
            CreateEditorsPanel(_editorsCount, _editorsCount);
            EditorsPanel.SetEditorsInfoVisible(false);
            EditorsPanel.LastEditorHasRightMargin = false;

            // On phones only a single-editor row is reshaped into two equal halves: WeightSum 2,
            // with the info and editors panels each at weight 1 and width 0.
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

                // On tablets the weight sum is at least 3, and the editors take weight 2 when
                // there are two of them and weight 3 otherwise. The right margin is skipped only
                // for two editors.
                if (_editorsCount > 0)
                {
                    ContainerPanel.WeightSum = Math.Max(_editorsCount, 3);
                    if (_editorsCount != 2) EditorsPanel.EditorRightMargin = Fenrovo.CompactFramework.UI.UIHelper.ListRowMargin;

                    var editorsPanelDefaultLayoutParams = (LinearLayout.LayoutParams)EditorsPanel.LayoutParameters;
                    editorsPanelDefaultLayoutParams.Width = 0;
                    editorsPanelDefaultLayoutParams.Weight = _editorsCount == 2 ? 2 : 3;
                }
            }

            // Each editor is limited to 0 through int.MaxValue and reports changes to
            // OnNumberEditorValueChanged.
            for (int i = 0; i < _editorsCount; i++)
            {
                var editor = EditorsPanel.GetEditor(i);
                editor.SetKeyboardHandler(KeyboardHandler);
                editor.SetRange(0, int.MaxValue);
                editor.ValueChanged += OnNumberEditorValueChanged;
            }

            {
                // Tags follow the same order in which the editors were counted. The stock editor,
                // when present, is the last one, so no index increment follows it.
                int editorIndex = 0;
                if (Presenter.ShouldDisplayMainQuantities)
                {
                    EditorsPanel.GetEditor(editorIndex).Tag = Convert.ToInt32(QuantityEditorType.Main);
                    // The main caption is specific only when a retail editor is also shown, and
                    // the retail caption follows the same rule.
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
                }
            }

            // ProvideDisplayProperties returns _propertiesColumns × 2 names: the order dates
            // first, then the delivered values.
            CreatePropertiesPanel(2, _propertiesColumns, -1);
            // With main and retail columns side by side on a phone the separator is a line break;
            // in every other case it is a space.
            PropertySeparator = (2 == _propertiesColumns && IsRenderedOnPhone) ? Environment.NewLine : " ";
        }

        /// <summary>
        /// Removes the handler from exactly the editors InitializeViews subscribed, before the base
        /// disposes.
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
        /// Texts and editors are refreshed first and the properties panel last. The stock editor's
        /// value and format follow the item, but its Enabled state is not changed here.
        /// </summary>
        protected override void OnUpdate(UndeliveredProposalRowItem item, bool isExpanded, string highlightedText)
        {
            UpdateSelection(item);

            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            Text2Widget.SetVisible(!string.IsNullOrEmpty(item.Code), true);
            if (!string.IsNullOrEmpty(item.Code)) Text2Widget.SetText(UIHelper.BuildLabelText(Fenrovo.Taltedex.Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText), true);

            SetInfo(Info1Widget, Fenrovo.Taltedex.Properties.Resources.OperationView_DepotStock, item.FormattedDepotStock, item.HasDepotStock ? UIHelper.SecondaryColor : UIHelper.WarningColor);

            UpdateQuantityEditor(item, false);
            UpdateQuantityEditor(item, true);

            var customerStockEditor = GetEditor(QuantityEditorType.Stock);
            if (null != customerStockEditor)
            {
                customerStockEditor.SetValue(item.CustomerStock, true);
                customerStockEditor.DecimalPlaces = item.MeasureUnit.Precision;
                customerStockEditor.DisplayFormat = Utilities.GetQuantityStringFormat(item.MeasureUnit);
            }

            UpdatePropertiesPanel(item);
        }

        /// <summary>
        /// With one column exactly one of main or retail is shown, so the main flag picks between
        /// main and retail names. Example: only retail shown yields FormattedROrderDate then
        /// FormattedRDelivered. With zero columns the array is empty and no case matches.
        /// </summary>
        protected override IList<string> ProvideDisplayProperties()
        {
            var properties = new string[_propertiesColumns * 2];

            switch (_propertiesColumns)
            {
                case 1:
                    bool isMain = Presenter.ShouldDisplayMainQuantities;
                    properties[0] = isMain ? "FormattedOrderDate" : "FormattedROrderDate";
                    properties[1] = isMain ? "FormattedDelivered" : "FormattedRDelivered";
                    break;

                case 2:
                    properties[0] = "FormattedOrderDate";
                    properties[1] = "FormattedROrderDate";
                    properties[2] = "FormattedDelivered";
                    properties[3] = "FormattedRDelivered";
                    break;
            }

            return properties;
        }

        /// <summary>
        /// Returns a null name and text when the needed order date is empty. The delivered entries
        /// depend on the matching order date, not on the delivered value, so a line with no main
        /// order date shows neither the main date nor the main delivered entry.
        /// </summary>
        protected override (string, string, Color) GetDisplayPropertyInfo(UndeliveredProposalRowItem item, string dataMember)
        {
            string name = null;
            string text = null;
            var color = UIHelper.TextColor;

            switch (dataMember)
            {
                case "FormattedOrderDate":
                    if (!string.IsNullOrEmpty(item.FormattedOrderDate))
                    {
                        // With both columns the label names main or retail; with one column the
                        // generic order date label is used.
                        name = _propertiesColumns == 2 ? Fenrovo.Taltedex.Properties.Resources.OperationsView_MainOrderDate : Fenrovo.Taltedex.Properties.Resources.OperationsView_OrderDate;
                        text = item.FormattedOrderDate;
                    }
                    break;

                case "FormattedROrderDate":
                    if (!string.IsNullOrEmpty(item.FormattedROrderDate))
                    {
                        name = _propertiesColumns == 2 ? Fenrovo.Taltedex.Properties.Resources.OperationsView_RetailOrderDate : Fenrovo.Taltedex.Properties.Resources.OperationsView_OrderDate;
                        text = item.FormattedROrderDate;
                    }
                    break;

                case "FormattedDelivered":
                    if (!string.IsNullOrEmpty(item.FormattedOrderDate))
                    {
                        name = Fenrovo.Taltedex.Properties.Resources.CommonTexts_Delivered;
                        // Example: FormattedDelivered "3" and FormattedQuantity "10" give "3 /
                        // 10".
                        text = item.FormattedDelivered + " / " + item.FormattedQuantity;
                    }
                    break;

                case "FormattedRDelivered":
                    if (!string.IsNullOrEmpty(item.FormattedROrderDate))
                    {
                        name = Fenrovo.Taltedex.Properties.Resources.CommonTexts_Delivered;
                        text = item.FormattedRDelivered + " / " + item.FormattedRQuantity;
                    }
                    break;
            }

            return (name, text, color);
        }

        private NumberEditText GetEditor(QuantityEditorType editorType)
        {
            return EditorsPanel.GetEditorByTag<int>(Convert.ToInt32(editorType));
        }

        private TextView GetEditorInfo(QuantityEditorType editorType)
        {
            return EditorsPanel.GetEditorInfoByTag<int>(Convert.ToInt32(editorType));
        }

        /// <summary>
        /// Shows RUndelivered or Undelivered, enables the editor only if the presenter allows
        /// editing that amount for this item, and switches to the disabled text colour otherwise.
        /// </summary>
        private void UpdateQuantityEditor(UndeliveredProposalRowItem undeliveredProposalItem, bool isRetail)
        {
            var editor = GetEditor(isRetail ? QuantityEditorType.Retail : QuantityEditorType.Main);
            if (null != editor)
            {
                bool enabled = Presenter.CanEditUndelivered(undeliveredProposalItem, isRetail);

                editor.SetValue(isRetail ? undeliveredProposalItem.RUndelivered : undeliveredProposalItem.Undelivered, true);
                editor.Enabled = enabled;
                editor.SetTextColor(enabled ? UIHelper.TextColor : UIHelper.TextColorDisabled);
                editor.DecimalPlaces = undeliveredProposalItem.MeasureUnit.Precision;
                editor.DisplayFormat = Utilities.GetQuantityStringFormat(undeliveredProposalItem.MeasureUnit);
            }
        }

        /// <summary>
        /// Copies the edited main, retail or stock value back to the item.
        /// </summary>
        private void OnNumberEditorValueChanged(object sender, EventArgs e)
        {
            var editor = sender as NumberEditText;
            if (null != editor?.Tag)
            {
                // A cleared main or retail editor stores 0, while a cleared stock editor stores
                // null in CustomerStock.
                var quantityEditorType = (QuantityEditorType)Convert.ToByte(editor.Tag);

                // The edit is dropped if the bound item is not an UndeliveredProposalRowItem.
                var undeliveredProposalItem = BindedItem as UndeliveredProposalRowItem;
                if (null != undeliveredProposalItem)
                {
                    switch (quantityEditorType)
                    {
                        case QuantityEditorType.Main:
                            undeliveredProposalItem.Undelivered = editor.Value ?? 0;
                            break;

                        case QuantityEditorType.Retail:
                            undeliveredProposalItem.RUndelivered = editor.Value ?? 0;
                            break;

                        case QuantityEditorType.Stock:
                            undeliveredProposalItem.CustomerStock = editor.Value;
                            break;
                    }
                }
            }
        }
    }
}
