/*
 * Binds one product row of an operation list and turns edits in its quantity editors into
 * presenter saves. The constructor fixes the layout from the presenter's minimal-layout flag.
 * InitializeViews then builds either a single-editor minimal layout or a card layout with one
 * editor per shown quantity. Each editor is tagged with its QuantityEditorType, so later code
 * finds editors by tag rather than by position. OnUpdate refreshes text, colours, editors,
 * discounts and options from the bound item whenever the row is bound. Value changes are saved one
 * at a time under a one-slot semaphore, which OnShowMoreInfoAsync also waits on before moving to
 * the product details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Android.Views;

using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Operations
{
    partial class UProductRowItemHolder : CustomizableRowItemViewHolder<UProductRowItem, IOperationPresenter>
    {
        /// <summary>
        /// The numeric values are stored as editor tags and looked up with GetEditor and
        /// GetEditorInfo; OnNumberEditorValueChanged converts a tag back to decide which quantity
        /// to save.
        /// </summary>
        private enum QuantityEditorType
        {
            Main = 1,
            Retail = 2,
            Stock = 3,
            Damaged = 4
        }

        /// <summary>
        /// Fixed at construction from the presenter; the JNI constructor leaves it false.
        /// </summary>
        private readonly bool _useMinimalLayout;

        private NavigationGroup _productOptions;
        /// <summary>
        /// Filled by ProvideDisplayProperties; it maps each data member to its label and is read by
        /// GetDisplayPropertyInfo.
        /// </summary>
        private IDictionary<string, string> _displayProperties;
        private LayerDrawable _focusCardDrawable, _recommendedCardDrawable;
        /// <summary>
        /// Number of editors created by the chosen layout; Dispose walks exactly this many to
        /// unhook their events.
        /// </summary>
        private int _editorsCount;

        /// <summary>
        /// One-slot gate that is held while a value change is being saved, so saves for this row
        /// run one after another.
        /// </summary>
        private SemaphoreSlim _semaphoreChange;

        #region Constructors

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java object; no presenter is passed
        /// here, so the layout flag keeps its default.
        /// </summary>
        public UProductRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public UProductRowItemHolder(View itemView, IOperationPresenter presenter)
            : base(itemView, presenter)
        {
            _useMinimalLayout = presenter.UseProductsMinimalLayout;
        }

        public override void InitializeViews()
        {
            // The semaphore is created before the layout builds the editors and hooks
            // OnNumberEditorValueChanged to them.
            _semaphoreChange = new SemaphoreSlim(1, 1);
            base.InitializeViews();

            if (_useMinimalLayout)
                InitializeMinimalLayoutViews();
            else
                InitializeCardViews();

            IconWidget.Click += OnIconWidgetClick;
        }

        /// <summary>
        /// Unhooks the editor and icon handlers registered in InitializeViews, then disposes the
        /// semaphore and sets it to null, which is why the value-change handler releases it through
        /// a null check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int i = 0; i < _editorsCount; i++)
                {
                    NumberEditText editor = EditorsPanel.GetEditor(i);
                    editor.Click -= OnNumberEditorClick;
                    editor.ValueChanged -= OnNumberEditorValueChanged;
                }

                if (IconWidget != null)
                {
                    IconWidget.Click -= OnIconWidgetClick;
                }

                DisposeHelper.DisposeAndNullify(ref _semaphoreChange);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region CustomizableRowItemHolder Overrides

        protected override (string, string, Color) GetDisplayPropertyInfo(UProductRowItem item, string dataMember)
        {
            string labelText = null, dataText = null;
            // Only data members present in the dictionary get a label; for any other member both
            // texts stay null. A known member whose value is empty shows EmptyTextPlaceholder
            // instead.
            if ((_displayProperties != null) && _displayProperties.ContainsKey(dataMember))
            {
                labelText = _displayProperties[dataMember];
                dataText = item.GetDisplayValue(dataMember);
                if (string.IsNullOrEmpty(dataText)) dataText = EmptyTextPlaceholder;
            }

            return (labelText, dataText, UIHelper.TextColor);
        }

        protected override NavigationGroup GetMenuActions() { return _productOptions; }

        protected override async Task OnPerformMenuActionAsync(NavigationAction action, UProductRowItem item)
        {
            await Presenter.NavigateToProductOptionAsync(item, action);
        }

        protected override async Task OnShowMoreInfoAsync(UProductRowItem item)
        {
            // After calling EndEditing(), wait a while
            // so the edit control has enough time for the value changed event
            // (OnNumberEditorValueChanged) to be completed
            EndEditing();
            await Task.Delay(100);
            // Taking the gate and releasing it at once waits for any save that is still running,
            // so the details screen opens only after the new quantity is stored.
            await _semaphoreChange.WaitAsync();
            _semaphoreChange.Release();
            await Presenter.NavigateToProductDetailsAsync(item, false);
        }

        protected override void OnUpdate(UProductRowItem item, bool isExpanded, string highlightedText)
        {
            // Focus wins over recommended: an item that is both gets the primary colour for its
            // name, matching the card background UpdateBackground picks.
            Color textColor = UIHelper.TextColor;

            // Description settings
            if (item.IsFocus)
                textColor = UIHelper.PrimaryColor;
            else if (item.IsRecommended)
                textColor = UIHelper.SecondaryColor;

            // Update common properties
            SetIcon(item.ImagePath);
            Text1Widget.SetTextColor(textColor);
            Text1Widget.SetHighlightedText(item.Name, highlightedText);

            UpdateProductDescription(item, highlightedText);
            // Both calls run in every layout; each does nothing when no editor carries that tag,
            // for example the retail editor when retail quantities are hidden.
            UpdateQuantityEditor(item, false);
            UpdateQuantityEditor(item, true);

            if (!_useMinimalLayout)
            {
                UpdateBackground(item);
                UpdateDiscount(item, false);
                UpdateDiscount(item, true);

                // Price
                SetInfo(Info1Widget, Properties.Resources.CommonTexts_Price, item.GetFormattedDisplayPrice(Presenter.ShouldDisplayMainQuantities),
                    Presenter.HasValidPrice(item) ? (item.HasPriceOffer ? UIHelper.PrimaryColor : UIHelper.TextColor) : UIHelper.WarningColor);

                // Editor with damaged quantity
                UpdateDamagedEditor(item);

                // Editor with customer stock
                UpdateCustomerStockEditor(item);

                // Called after the discount, damaged and stock updates, so it runs on the info
                // rows as those updates left them.
                EditorsPanel.UpdateEditorsInfoVisibility();

                // Update optional properties, if selected
                UpdatePropertiesPanel(item);

                // Options
                _productOptions = Presenter?.GetProductNavigationOptions(item);
                // The options button is shown only when the presenter returns a group with at
                // least one item; the same group is what GetMenuActions hands out.
                UpdateOptionsVisibility((_productOptions != null) && (_productOptions.Items.Count > 0));
            }
        }

        /// <summary>
        /// The minimal layout shows no properties. Otherwise the presenter's dictionary is cached
        /// for GetDisplayPropertyInfo and its keys become the data members to display; a null
        /// dictionary means none.
        /// </summary>
        protected override IList<string> ProvideDisplayProperties()
        {
            if (_useMinimalLayout) return null;

            // Get properties from parent, if needed
            _displayProperties = Presenter?.GetProductDisplayProperties();

            IDictionary<string, string> displayProperties = _displayProperties;
            if (displayProperties == null) return null;

            return displayProperties.Keys.ToArray();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Minimal layout: one editor without caption, whose info row holds the product's tag
        /// icons, and an icon hidden on phones. The editor is tagged Main when main quantities are
        /// shown, else Retail; with neither flag it has no tag, and the click and value handlers
        /// ignore it.
        /// </summary>
        private void InitializeMinimalLayoutViews()
        {
            IconWidget.SetVisible(!IsRenderedOnPhone);

            // Editors count
            _editorsCount = 1;

            CreateEditorsPanel(_editorsCount, _editorsCount);

            EditorsPanel.SetEditorsCaptionVisible(false);
            EditorsPanel.SetEditorsInfoVisible(false);

            // for the quantity editor
            EditorsPanel.GetEditorInfo(0).SetPadding(0, UIHelper.PaddingDefault, 0, 0);
            NumberEditText editor;

            // for the quantity editor
            editor = EditorsPanel.GetEditor(0);
            editor.SetKeyboardHandler(KeyboardHandler);
            editor.SetRange(0, int.MaxValue);

            editor.Click += OnNumberEditorClick;
            editor.ValueChanged += OnNumberEditorValueChanged;

            if (Presenter.ShouldDisplayMainQuantities)
                editor.Tag = Convert.ToInt32(QuantityEditorType.Main);
            else if (Presenter.ShouldDisplayRetailQuantities)
                editor.Tag = Convert.ToInt32(QuantityEditorType.Retail);
        }

        /// <summary>
        /// The card layout: focus and recommended card backgrounds, one editor per quantity the
        /// presenter shows (main, retail, damaged, customer stock, in that order, each tagged with
        /// its QuantityEditorType), the price in Info1 and the properties panel.
        /// </summary>
        private void InitializeCardViews()
        {
            // Focus and recommended rows get a white card outlined in the primary or secondary
            // colour; plain rows just get a white background in UpdateBackground.
            _focusCardDrawable = ImageHelper.CreateCardBackground(Android.App.Application.Context, Color.White, UIHelper.PrimaryColor, 4, 0);
            _recommendedCardDrawable = ImageHelper.CreateCardBackground(Android.App.Application.Context, Color.White, UIHelper.SecondaryColor, 4, 0);

            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);

            // Example: with main and damaged shown but not retail or stock, two editors are made,
            // tagged 1 (Main) at position 0 and 4 (Damaged) at position 1.
            var editorTypes = new List<QuantityEditorType>();
            if (Presenter.ShouldDisplayMainQuantities)
                editorTypes.Add(QuantityEditorType.Main);
            if (Presenter.ShouldDisplayRetailQuantities)
                editorTypes.Add(QuantityEditorType.Retail);
            if (Presenter.ShouldDisplayDamagedQuantities)
                editorTypes.Add(QuantityEditorType.Damaged);
            if (Presenter.ShouldDisplayCustomerStock)
                editorTypes.Add(QuantityEditorType.Stock);

            _editorsCount = editorTypes.Count;
            CreateEditorsPanel(_editorsCount, _editorsCount);

            for (int i = 0; i < _editorsCount; i++)
            {
                NumberEditText editor = EditorsPanel.GetEditor(i);
                editor.Tag = Convert.ToInt32(editorTypes[i]);
                editor.SetKeyboardHandler(KeyboardHandler);
                editor.SetRange(0, int.MaxValue);
                // An empty customer stock is saved as no value, so that editor may stay empty.
                editor.AllowEmptyValue = editorTypes[i] == QuantityEditorType.Stock;
                editor.Click += OnNumberEditorClick;
                editor.ValueChanged += OnNumberEditorValueChanged;

                switch (editorTypes[i])
                {
                    case QuantityEditorType.Main:
                        // The main editor is captioned as the main quantity only when a retail
                        // editor sits beside it; on its own it is simply the quantity. The retail
                        // caption follows the same rule.
                        EditorsPanel.SetEditorCaption(i, Presenter.ShouldDisplayRetailQuantities ? Properties.Resources.OperationView_MainQuantity : Properties.Resources.OperationView_Quantity);
                        break;
                    case QuantityEditorType.Retail:
                        EditorsPanel.SetEditorCaption(i, Presenter.ShouldDisplayMainQuantities ? Properties.Resources.OperationView_RetailQuantity : Properties.Resources.OperationView_Quantity);
                        break;
                    case QuantityEditorType.Damaged:
                        EditorsPanel.SetEditorCaption(i, Properties.Resources.CommonTexts_Damaged);
                        break;
                    case QuantityEditorType.Stock:
                        EditorsPanel.SetEditorCaption(i, Properties.Resources.OperationView_CustomerStock);
                        break;
                }
            }

            CreatePropertiesPanel(0, 0);
        }

        private void UpdateBackground(UProductRowItem item)
        {
            // The divider is indented by 4 under the outlined cards and not at all on plain white
            // rows.
            int dividerLeftMargin = 4;
            if (item.IsFocus)
                ItemView.Background = _focusCardDrawable;
            else if (item.IsRecommended)
                ItemView.Background = _recommendedCardDrawable;
            else
            {
                ItemView.SetBackgroundColor(Color.White);
                dividerLeftMargin = 0;
            }

            SetDivider1LeftMargin(dividerLeftMargin);
        }

        /// <summary>
        /// Builds the code label and the tag icons for used, focus, recommended, out-of-stock and
        /// promoted products. The minimal layout has no info widgets, so price and stock go into
        /// the second text line and the icons into the editor's info row, shown only when at least
        /// one tag applies. The card layout puts the code and icons in the second line.
        /// </summary>
        private void UpdateProductDescription(UProductRowItem item, string highlightedText)
        {
            SpannableString codeText = !string.IsNullOrEmpty(item.Code)
                ? UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Code, item.Code, " ", highlightedText)
                : null;

            List<string> extraTags = new List<string>();
            if (item.IsUsed)
                extraTags.Add("ProductInfoUsed");
            if (item.IsFocus)
                extraTags.Add("ProductInfoFocus");
            if (item.IsRecommended)
                extraTags.Add("ProductInfoRecommended");
            if (!item.HasStock)
                extraTags.Add("ProductInfoNoStock");
            if (item.HasPromotion)
                extraTags.Add("ProductInfoPromotion");

            if (_useMinimalLayout)
            {
                SpannableString priceText = UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Price,
                    UIHelper.TextColorDisabled, item.GetFormattedDisplayPrice(Presenter.ShouldDisplayMainQuantities),
                    Presenter.HasValidPrice(item) ? (item.HasPriceOffer ? UIHelper.PrimaryColor : UIHelper.TextColor) : UIHelper.WarningColor, " ");

                SpannableString stockText = UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Stock, UIHelper.TextColorDisabled, item.FormattedStock,
                    item.HasStock ? UIHelper.SecondaryColor : UIHelper.WarningColor, " ");

                using (SpannableStringBuilder sb = new SpannableStringBuilder())
                {
                    // On phones the minimal line shows only price and stock, without the code.
                    if ((codeText != null) && (!IsRenderedOnPhone))
                    {
                        sb.Append(codeText);
                        sb.Append("    ");
                    }

                    sb.Append(priceText);
                    if (stockText != null)
                    {
                        sb.Append("    ");
                        sb.Append(stockText);
                    }

                    Text2Widget.SetText(sb, TextView.BufferType.Spannable);
                }

                EditorsPanel.SetEditorsInfoVisible(extraTags.Count > 0);
                EditorsPanel.GetEditorInfo(0).SetText(TextHelper.BuildIconsText(extraTags.ToArray(), SpanAlign.Bottom, UIHelper.PaddingDefault), true);
            }
            else
            {
                Text2Widget.SetText(codeText ?? new SpannableString(""), TextHelper.BuildIconsText(extraTags.ToArray(), SpanAlign.Baseline, UIHelper.PaddingDefault), true);
            }
        }

        private NumberEditText GetEditor(QuantityEditorType editorType)
        {
            return EditorsPanel.GetEditorByTag(Convert.ToInt32(editorType));
        }

        private TextView GetEditorInfo(QuantityEditorType editorType)
        {
            return EditorsPanel.GetEditorInfoByTag(Convert.ToInt32(editorType));
        }

        /// <summary>
        /// A product with batches or series is not typed into: the editor gets an edit icon, cannot
        /// take focus and becomes clickable, so a tap reaches OnNumberEditorClick, which opens the
        /// batch or series editing instead.
        /// </summary>
        private void UpdateQuantityEditor(UProductRowItem productItem, bool isRetail)
        {
            var editor = GetEditor(isRetail ? QuantityEditorType.Retail : QuantityEditorType.Main);
            if (editor != null)
            {
                bool hideBatchControlInList = Presenter.HasBatches(productItem) || Presenter.HasSeries(productItem);
                bool canEdit = Presenter.CanEditProductQuantity(productItem, isRetail);

                editor.SetValue(isRetail ? productItem.RetailQuantity : productItem.Quantity);
                editor.Enabled = canEdit;

                editor.DecimalPlaces = (int)productItem.BusinessObject.MeasureUnit.Precision;
                editor.DisplayFormat = Utilities.GetQuantityStringFormat(productItem.BusinessObject.MeasureUnit);

                editor.SetCompoundDrawablesWithIntrinsicBounds(hideBatchControlInList ? Resource.Drawable.baseline_edit_gray_48 : 0, 0, 0, 0);
                // Disabled grey when the quantity cannot be edited, secondary when it is edited
                // through batches or series, and the normal text colour otherwise.
                editor.SetTextColor(canEdit ? (hideBatchControlInList ? UIHelper.SecondaryColor : UIHelper.TextColor) : UIHelper.TextColorDisabled);

                editor.Focusable = editor.FocusableInTouchMode = !hideBatchControlInList;
                editor.Clickable = hideBatchControlInList;
            }
        }

        /// <summary>
        /// Same scheme as UpdateQuantityEditor, but only batches redirect the damaged editor;
        /// series do not, matching OnNumberEditorClick, which skips series editing for this editor.
        /// </summary>
        private void UpdateDamagedEditor(UProductRowItem productItem)
        {
            var editor = GetEditor(QuantityEditorType.Damaged);
            if (editor != null)
            {
                bool hideBatchControlInList = Presenter.HasBatches(productItem);
                bool canEdit = Presenter.CanEditProductDamaged(productItem);

                editor.SetValue(productItem.Damaged);
                editor.Enabled = canEdit;

                editor.DecimalPlaces = (int)productItem.BusinessObject.MeasureUnit.Precision;
                editor.DisplayFormat = Utilities.GetQuantityStringFormat(productItem.BusinessObject.MeasureUnit);

                editor.SetCompoundDrawablesWithIntrinsicBounds(hideBatchControlInList ? Resource.Drawable.baseline_edit_gray_48 : 0, 0, 0, 0);
                editor.SetTextColor(canEdit ? UIHelper.TextColor : UIHelper.TextColorDisabled);
                editor.Focusable = editor.FocusableInTouchMode = !hideBatchControlInList;
                editor.Clickable = hideBatchControlInList;
            }
        }

        /// <summary>
        /// Fills the info row under the main or retail editor with the presenter's discount text
        /// and hides the row when there is no discount.
        /// </summary>
        private void UpdateDiscount(UProductRowItem productItem, bool isRetail)
        {
            var editorInfo = GetEditorInfo(isRetail ? QuantityEditorType.Retail : QuantityEditorType.Main);
            if (editorInfo != null)
            {
                string discount = Presenter.GetFormattedProductDiscount(productItem, isRetail);
                if (string.IsNullOrEmpty(discount))
                {
                    editorInfo.Text = string.Empty;
                    editorInfo.SetVisible(false);
                }
                else
                {
                    editorInfo.SetText(UIHelper.BuildLabelText(Properties.Resources.CommonTexts_Discount,
                       UIHelper.TextColorDisabled, discount, UIHelper.SecondaryColor, " "),
                        true);

                    editorInfo.SetVisible(true);
                }
            }
        }

        /// <summary>
        /// Uses the precision and format of the base measure unit, unlike the other editors, which
        /// use the product's measure unit.
        /// </summary>
        private void UpdateCustomerStockEditor(UProductRowItem productItem)
        {
            var editor = GetEditor(QuantityEditorType.Stock);
            if (editor != null)
            {
                editor.SetValue(productItem.CustomerStock);
                editor.DecimalPlaces = (int)productItem.BusinessObject.BaseMeasureUnit.Precision;
                editor.DisplayFormat = Utilities.GetQuantityStringFormat(productItem.BusinessObject.BaseMeasureUnit);
            }
        }

        private void UpdateOptionsVisibility(bool visible)
        {
            if (!IsRenderedOnPhone)
            {
                // This reads as (currently visible) != visible, so on tablets the width and
                // visibility change only when the state flips; for example, a visible button with
                // visible true is left alone. A hidden button keeps ListRowMargin as its width.
                if (ButtonOptionsWidget.Visibility == ViewStates.Visible != visible)
                {
                    ButtonOptionsWidget.LayoutParameters.Width = visible ? UIHelper.ListRowIconSize : UIHelper.ListRowMargin;
                    ButtonOptionsWidget.SetVisible(visible, false);
                }
            }
            else
            {
                ButtonOptionsWidget.SetVisible(visible, true);
            }
        }

        #endregion

        #region On event

        /// <summary>
        /// Handles taps on editors made clickable by the batch or series rule. Batches are edited
        /// first, then series for any editor except the damaged one, so a product with both may
        /// open both editings in turn.
        /// </summary>
        private async void OnNumberEditorClick(object sender, EventArgs e)
        {
            NumberEditText editor = sender as NumberEditText;
            if (editor?.Tag != null)
            {
                UProductRowItem productItem = BindedItem as UProductRowItem;
                if ((productItem != null) && (Presenter.HasBatches(productItem)))
                {
                    await Presenter.EditBatchesAsync(productItem);
                }

                if ((productItem != null) && (Presenter.HasSeries(productItem)) && (Convert.ToInt32(editor.Tag) != ((int)QuantityEditorType.Damaged)))
                {
                    await Presenter.EditSeriesAsync(productItem);

                }
            }
        }

        private async void OnNumberEditorValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Waiting here makes each save finish before the next one for this row starts, and
                // lets OnShowMoreInfoAsync wait for it.
                await _semaphoreChange.WaitAsync();
                NumberEditText editor = sender as NumberEditText;
                if (editor?.Tag != null)
                {
                    QuantityEditorType type = (QuantityEditorType)Convert.ToByte(editor.Tag);
                    UProductRowItem productItem = BindedItem as UProductRowItem;
                    if (productItem != null)
                    {
                        switch (type)
                        {
                            case QuantityEditorType.Main:
                            {
                                // An empty editor is saved as 0. If the presenter stores a
                                // different amount, the editor shows the stored one: proposing 5
                                // when 4 is saved puts 4 back in the editor. The EditorsPanel
                                // check skips this step when the panel is null.
                                decimal proposedMainQuantity = editor.Value.GetValueOrDefault();
                                var savedMainQuantity = await Presenter.SaveProductQuantityAsync(productItem, proposedMainQuantity, false);
                                if ((EditorsPanel != null) && (Convert.ToDecimal(savedMainQuantity.Value) != proposedMainQuantity))
                                {
                                    editor.SetValue(Convert.ToDecimal(savedMainQuantity.Value));
                                }
                                break;
                            }

                            case QuantityEditorType.Retail:
                            {
                                decimal proposedRetailQuantity = editor.Value.GetValueOrDefault();
                                var savedRetailQuantity = await Presenter.SaveProductQuantityAsync(productItem, proposedRetailQuantity, true);
                                if ((EditorsPanel != null) && (Convert.ToDecimal(savedRetailQuantity.Value) != proposedRetailQuantity))
                                {
                                    editor.SetValue(Convert.ToDecimal(savedRetailQuantity.Value));
                                }
                                break;
                            }
                            
                            case QuantityEditorType.Damaged:
                            {
                                decimal damaged = editor.Value.GetValueOrDefault();
                                await Presenter.SaveProductDamagedAsync(productItem, damaged);
                                break;
                            }

                            case QuantityEditorType.Stock:
                            {
                                // The nullable value is passed as it is, so an empty stock editor
                                // reaches the presenter as null rather than 0.
                                Presenter.SaveCustomerStock(productItem, editor.Value);
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                _semaphoreChange?.Release();
            }
        }

        private async void OnIconWidgetClick(object sender, EventArgs e)
        {
            // If the presenter's view lock cannot be taken, the tap is ignored. Otherwise any
            // failure goes to the view's exception handler, and the finally block releases the
            // lock in every case.
            if (!Presenter.AquireViewLock(true)) return;

            try
            {
                await Presenter.NavigateToProductImageAsync(BindedItem as UProductRowItem);
            }
            catch (Exception ex)
            {
                await ((IPresentationView)Presenter.View).HandleExceptionAsync(ex);
            }
            finally
            {
                Presenter.ReleaseViewLock();
            }
        }

        #endregion
    }
}
