/*
 * Shows one editable stock batch row where the user enters a quantity and, optionally, a damaged
 * quantity. InitializeViews builds a panel of number editors and tags each one it uses with a
 * QuantityEditorType value, so OnUpdate and the change handler can find it again. It also wires
 * ValueChanged. OnUpdate loads the bound item's values into those editors. Each edit is saved
 * through ProductBatchesPresenter, and the saved value is written back when it differs. The row's
 * more button acts as delete, and Dispose unhooks the editor handlers.
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Stocks;

using static Android.Resource.Animation;
using UIResources = Fenrovo.CompactFramework.Localization.ResourceHelper;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Stocks
{
    internal class EditableBatchRowItemHolder : CustomizableRowItemViewHolder<StockBatchInfoRowItem, ProductBatchesPresenter>
    {
        /// <summary>
        /// Stored as int in each editor's Tag and cast back in the change handler, which acts only
        /// on these two values.
        /// </summary>
        private enum QuantityEditorType { Quantity = 1, Damaged = 2 }

        /// <summary>
        /// Two editors on phones and three elsewhere, where the third stays hidden; Dispose walks
        /// the same count.
        /// </summary>
        private int _editorsCount;

        public EditableBatchRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public EditableBatchRowItemHolder(View itemView, ProductBatchesPresenter presenter)
            : base(itemView, presenter)
        {
            // Phones put display properties on separate lines; wider screens join them with a
            // space.
            PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " ";
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            Info1Widget.SetVisible(false, true);
            Info2Widget.SetVisible(false, true);
            Info3Widget.SetVisible(false, true);
            SpaceRightWidget.SetVisible(false, true);
            IconSmallWidget.SetVisible(false, true);
            ButtonOptionsWidget.SetVisible(false, true);

            // The more button carries a delete icon because OnShowMoreInfoAsync deletes the batch
            // rather than showing details.
            ButtonMoreWidget.SetImageResource(Resource.Drawable.ActionDelete);

            _editorsCount = IsRenderedOnPhone ? 2 : 3;
            CreateEditorsPanel(_editorsCount, _editorsCount);

            string displayFormat;
            byte decimalPlaces;
            // One measure-unit format and decimal count are shared by both quantity editors so
            // they display values alike.
            Presenter.GetMeasureUnitInfo(true, out displayFormat, out decimalPlaces);

            NumberEditText numberEdit = EditorsPanel.GetEditor(0);
            numberEdit.SetKeyboardHandler(KeyboardHandler);
            numberEdit.Tag = Convert.ToInt32(QuantityEditorType.Quantity);
            EditorsPanel.SetEditorCaption(0, PresentationResources.CommonTexts_Quantity);
            // Both editors get the range zero to Int32.MaxValue and are focusable but not
            // clickable.
            numberEdit.SetRange(0M, Int32.MaxValue);
            numberEdit.DecimalPlaces = decimalPlaces;
            numberEdit.DisplayFormat = displayFormat;
            numberEdit.Focusable = numberEdit.FocusableInTouchMode = true;
            numberEdit.Clickable = false;
            numberEdit.ValueChanged += OnNumberEditorValueChanged;

            numberEdit = EditorsPanel.GetEditor(1);

            // The damaged editor gets a tag, caption and handler only when the view shows damaged
            // quantities; otherwise it is hidden without them.
            if (Presenter.View.ShowDamagedQuantity)
            {
                numberEdit.SetVisible(true, true);
                numberEdit.SetKeyboardHandler(KeyboardHandler);
                numberEdit.Tag = Convert.ToInt32(QuantityEditorType.Damaged);
                EditorsPanel.SetEditorCaption(1, PresentationResources.CommonTexts_Damaged);
                numberEdit.Enabled = true;
                numberEdit.SetRange(0M, Int32.MaxValue);
                numberEdit.DecimalPlaces = decimalPlaces;
                numberEdit.DisplayFormat = displayFormat;
                numberEdit.Focusable = numberEdit.FocusableInTouchMode = true;
                numberEdit.Clickable = false;
                numberEdit.ValueChanged += OnNumberEditorValueChanged;
            }
            else
                numberEdit.SetVisible(false, false);

            if (_editorsCount > 2)
            {
                numberEdit = EditorsPanel.GetEditor(2);
                numberEdit.SetVisible(false, false);
            }

            // Editor info lines carry the stock and damaged figures set in OnUpdate. The
            // properties panel is hidden since ProvideDisplayProperties supplies no names.
            EditorsPanel.SetEditorsInfoVisible(true);
            EditorsPanel.LastEditorHasRightMargin = true;
            SetPropertiesPanelVisible(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the handler from every created editor before the base releases the
                // views.
                for (int i = 0; i < _editorsCount; i++)
                {
                    EditorsPanel.GetEditor(i).ValueChanged -= OnNumberEditorValueChanged;
                }
            }

            base.Dispose(disposing);
        }

        protected override (string, string, Color) GetDisplayPropertyInfo(StockBatchInfoRowItem item, string dataMember)
        {
            return (groupCaption: null, PropertyValue: null, textColor: UIHelper.TextColor);
        }

        /// <summary>
        /// Reached through the more button, which shows the delete icon; the presenter performs the
        /// deletion.
        /// </summary>
        protected override async Task OnShowMoreInfoAsync(StockBatchInfoRowItem item)
        {
            await Presenter.DeleteBatchItemAsync(item);
        }

        protected override void OnUpdate(StockBatchInfoRowItem item, bool isExpanded, string highlightedText)
        {
            IconWidget.SetImageResource(UIResources.GetDrawableID("ProductPlaceholder", Android.App.Application.Context));
            Text1Widget.Text = item.Batch;

            if (item.ExpirationDate.HasValue)
                Text2Widget.SetText(UIHelper.BuildLabelText(PresentationResources.StocksView_ExpirationDate, item.FormattedExpirationDate), true);
            else
                Text2Widget.SetVisible(false, true);

            // The delete button appears only for batches the presenter allows to be deleted.
            ButtonMoreWidget.SetVisible(Presenter.CanDeleteBatchItem(item), true);

            NumberEditText editor = GetEditor(QuantityEditorType.Quantity);

            if (editor != null)
            {
                // The editor holds RQuantity, while its info line shows stock as the available or
                // plain quantity, per the view flag. That value is in the secondary color above
                // zero, so Available 4 is secondary and 0 is normal text color.
                editor.SetValue(item.RQuantity, true);
                TextView editorInfo = GetEditorInfo(QuantityEditorType.Quantity);

                if (editorInfo != null)
                {
                    editorInfo.SetText(UIHelper.BuildLabelText(
                        PresentationResources.CommonTexts_Stock,
                        UIHelper.TextColorDisabled,
                        Presenter.View.ShowAvailableQuantity ? item.FormattedAvailable : item.FormattedQuantity,
                        (Presenter.View.ShowAvailableQuantity ? item.Available : item.Quantity) > 0M ? UIHelper.SecondaryColor : UIHelper.TextColor,
                        " ", null),
                        true);
                }
            }

            // Null when no editor carries the Damaged tag, in which case the block is skipped.
            editor = GetEditor(QuantityEditorType.Damaged);

            if (editor != null)
            {
                editor.SetValue(item.RDamaged, true);
                TextView editorInfo = GetEditorInfo(QuantityEditorType.Damaged);

                editorInfo?.SetText(UIHelper.BuildLabelText(
                    PresentationResources.CommonTexts_Damaged,
                    UIHelper.TextColorDisabled,
                    item.FormattedDamaged,
                    item.Damaged > 0M ? UIHelper.WarningColor : UIHelper.TextColor,
                    " ", null),
                    true);
            }
        }

        protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
        {
            return null;
        }

        /// <summary>
        /// Looks an editor up by the int form of the enum, matching the Tag set in InitializeViews.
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
        /// On each change an empty value counts as 0, and the tag decides whether it is saved as
        /// quantity or damaged. If the presenter's result differs from the proposal it is written
        /// back; entering 5 when the presenter returns 3 leaves 3 in the editor.
        /// </summary>
        private async void OnNumberEditorValueChanged(object sender, EventArgs e)
        {
            NumberEditText editor = sender as NumberEditText;

            if (editor?.Tag != null)
            {
                QuantityEditorType valueType = (QuantityEditorType)Convert.ToInt32(editor.Tag);
                StockBatchInfoRowItem item = this.BindedItem as StockBatchInfoRowItem;

                if (item != null && (valueType == QuantityEditorType.Quantity || valueType == QuantityEditorType.Damaged))
                {
                    decimal proposedQuantity = editor.Value.GetValueOrDefault(0M);
                    var value = await Presenter.SaveBatchQuantityAsync(item, proposedQuantity, valueType == QuantityEditorType.Damaged);

                    if (Convert.ToDecimal(value.Value) != proposedQuantity)
                        editor.SetValue(Convert.ToDecimal(value.Value), true);
                }
            }
        }
    }
}
