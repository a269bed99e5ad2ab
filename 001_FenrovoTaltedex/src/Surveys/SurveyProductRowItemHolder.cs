/*
 * Binds one product row of a survey form to its views and writes edited values back through
 * FillSurveysPresenter. A constructor flag picks one of two layouts, once, in InitializeViews: a
 * single pack editor beside an info panel, or stock and price editors. OnUpdate restyles the row
 * for each bound item, enables the editors only while the view has no survey visit info, and
 * refreshes the menu actions that GetMenuActions returns. Each editor is tagged with a
 * SurveyEditorType, so one shared ValueChanged handler knows which value to save. Dispose unhooks
 * that handler from every editor.
 */
using Android.Graphics.Drawables;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Surveys;
using Resources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Surveys
{
    internal class SurveyProductRowItemHolder : CustomizableRowItemViewHolder<SurveyProductRowItem, FillSurveysPresenter>
    {
        /// <summary>
        /// Menu actions for the currently bound item. They are replaced on each OnUpdate and
        /// returned by GetMenuActions, and are null when there is no presenter.
        /// </summary>
        private NavigationGroup _productOptions;
        /// <summary>
        /// Caption for each display-property key, loaded in ProvideDisplayProperties and looked up
        /// in GetDisplayPropertyInfo.
        /// </summary>
        private IDictionary<string, string> _displayProperties;
        /// <summary>
        /// Card backgrounds are built once in InitializeViews and reused for every item. The focus
        /// card uses the primary color and the recommended card the secondary color.
        /// </summary>
        private LayerDrawable _focusCardDrawable;
        private LayerDrawable _recommendedCardDrawable;
        /// <summary>
        /// Set only by the view constructor, where it chooses the pack layout over the stock and
        /// price layout.
        /// </summary>
        private bool _isPackageItem;

        /// <summary>
        /// Constructor used when the runtime recreates the wrapper from a Java handle;
        /// _isPackageItem keeps its default of false here.
        /// </summary>
        public SurveyProductRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SurveyProductRowItemHolder(View itemView, FillSurveysPresenter presenter, bool isPackageItem) : base(itemView, presenter)
        {
            _isPackageItem = isPackageItem;
        }

        public override void InitializeViews()
        {
            base.InitializeViews();
            // Both drawables share a white fill and differ only in the accent color.
            _focusCardDrawable = ImageHelper.CreateCardBackground(Android.App.Application.Context, Android.Graphics.Color.White, UIHelper.PrimaryColor, 4, 0);
            _recommendedCardDrawable = ImageHelper.CreateCardBackground(Android.App.Application.Context, Android.Graphics.Color.White, UIHelper.SecondaryColor, 4, 0);
            SpaceRightWidget.SetVisible(false);
            IconSmallWidget.SetVisible(false);
            ButtonMoreWidget.SetVisible(false);
            // The properties panel has to exist before its layout params are cast to
            // RelativeLayout params on the next line.
            CreatePropertiesPanel(0, 0, UIHelper.SpacingDefault);
            (PropertiesPanel.LayoutParameters as RelativeLayout.LayoutParams).RightMargin = UIHelper.ListRowMargin;
            // The layout is chosen once per holder, so a holder built for packs never shows stock
            // or price editors.
            if (_isPackageItem)
                IntializaEditorsForPack();
            else
                IntializaEditorsForVandable();
        }

        private void IntializaEditorsForPack()
        {
            CreateEditorsPanel(1, 1);
            NumberEditText editor = EditorsPanel.GetEditor(0);
            // The tag marks this as the pack editor, so OnNumberEditorValueChanged routes its
            // value to Stock.
            editor.Tag = (int)SurveyEditorType.Pack;
            editor.AllowEmptyValue = true;
            editor.SetKeyboardHandler(KeyboardHandler);
            // Accepts any value from zero up to int.MaxValue; an empty field is also allowed.
            editor.SetRange(0, int.MaxValue);
            editor.ValueChanged += OnNumberEditorValueChanged;
            EditorsPanel.SetEditorCaption(0, Resources.FillSurveysView_Packs);
            InfoPanel.SetVisible(true);
            Info1Widget.SetVisible(true);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);
            EditorsPanel.SetEditorsInfoVisible(false);
            AlignEditorsPanelToLeftOfInfoPanel();
            EditorsPanel.LastEditorHasRightMargin = false;
            // The weights split the row. On a phone, info and editor each take half (1 of 2). On
            // larger screens, info takes two thirds (2 of 3) and the editor one third.
            if (IsRenderedOnPhone)
            {
                ContainerPanel.WeightSum = 2f;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).Width = 0;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).Weight = 1;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).LeftMargin = UIHelper.SpacingDefault;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).RightMargin = 0;
                (EditorsPanel.LayoutParameters as LinearLayout.LayoutParams).Width = 0;
                (EditorsPanel.LayoutParameters as LinearLayout.LayoutParams).Weight = 1;
            }
            else
            {
                ContainerPanel.WeightSum = 3f;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).Width = 0;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).Weight = 2;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).LeftMargin = UIHelper.SpacingDefault;
                (InfoPanel.LayoutParameters as LinearLayout.LayoutParams).RightMargin = 0;
                (EditorsPanel.LayoutParameters as LinearLayout.LayoutParams).Width = 0;
                (EditorsPanel.LayoutParameters as LinearLayout.LayoutParams).Weight = 1;
            }
        }

        private void IntializaEditorsForVandable()
        {
            CreateEditorsPanel(2, IsRenderedOnPhone ? 2 : 3);
            NumberEditText editor1 = EditorsPanel.GetEditor(0);
            editor1.Tag = (int)SurveyEditorType.Stock;
            editor1.AllowEmptyValue = true;
            editor1.SetKeyboardHandler(KeyboardHandler);
            editor1.SetRange(0, int.MaxValue);
            editor1.ValueChanged += OnNumberEditorValueChanged;
            EditorsPanel.SetEditorCaption(0, Resources.CommonTexts_Stock);
            NumberEditText editor2 = EditorsPanel.GetEditor(1);
            editor2.Tag = (int)SurveyEditorType.Price;
            editor2.AllowEmptyValue = true;
            editor2.SetKeyboardHandler(KeyboardHandler);
            editor2.SetRange(0, int.MaxValue);
            editor2.ValueChanged += OnNumberEditorValueChanged;
            // The price editor follows the default currency: its decimals come from the currency's
            // Precision and it gets a currency display format. Both are set once here, whereas the
            // stock format is reset for each item in OnUpdate.
            editor2.DecimalPlaces = (int)ApplicationContext.Current.DefaultCurrency.Precision;
            editor2.DisplayFormat = Utilities.GetCurrencyStringFormat(ApplicationContext.Current.DefaultCurrency);
            EditorsPanel.SetEditorCaption(1, Resources.CommonTexts_Price);
            EditorsPanel.SetEditorsInfoVisible(false);
            EditorsPanel.LastEditorHasRightMargin = true;
            // This layout has no info panel, so all three info widgets stay hidden.
            InfoPanel.SetVisible(false);
            Info1Widget.SetVisible(false);
            Info2Widget.SetVisible(false);
            Info3Widget.SetVisible(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches the shared handler from every editor, so a disposed holder no longer
                // reacts to value changes.
                for (int i = 0; i < EditorsPanel.EditorsCount; i++)
                {
                    EditorsPanel.GetEditor(i).ValueChanged -= OnNumberEditorValueChanged;
                }
            }
            base.Dispose(disposing);
        }

        protected override (string, string, Android.Graphics.Color) GetDisplayPropertyInfo(SurveyProductRowItem item, string dataMember)
        {
            string caption = null;
            string text = null;
            var textColor = UIHelper.TextColor;
            // An unknown data member returns a null caption and null text. A known member with an
            // empty value shows EmptyTextPlaceholder instead.
            if (_displayProperties.ContainsKey(dataMember))
            {
                caption = _displayProperties[dataMember];
                text = item.GetDisplayValue(dataMember);
                if (string.IsNullOrEmpty(text)) text = EmptyTextPlaceholder;
            }
            return (caption, text, textColor);
        }

        protected override NavigationGroup GetMenuActions()
        {
            return _productOptions;
        }

        protected override async Task OnPerformMenuActionAsync(NavigationAction action, SurveyProductRowItem item)
        {
            // The menu action is passed to the presenter together with the bound item.
            await Presenter.PerformActionAsync(action, item);
        }

        protected override void OnUpdate(SurveyProductRowItem item, bool isExpanded, string highlightedText)
        {
            // The name color below mirrors the background, and focus wins over recommended. For
            // example, an item that is both focus and recommended gets the focus card and the
            // primary text color.
            UpdateBackground(item);
            var textColor = UIHelper.TextColor;
            if (item.IsFocus) textColor = UIHelper.PrimaryColor;
            else if (item.IsRecommended) textColor = UIHelper.SecondaryColor;
            Text1Widget.SetTextColor(textColor);
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            UpdateProductDescription(item, highlightedText);
            IconWidget.SetIcon(item.ImagePath, Resource.Drawable.Image_NoImage, 1, true);
            // A non-null SurveyVisitInfo on the presenter's view disables every editor in the row.
            // With no presenter the comparison is false, so the editors stay enabled.
            bool isVisitStarted = Presenter?.View.SurveyVisitInfo != null;
            if (_isPackageItem)
            {
                // The pack editor is shown only when the product has a pack field.
                EditorsPanel.SetEditorVisible(0, item.BusinessObject.HasPackField, true);
                if (item.BusinessObject.HasPackField)
                {
                    // Precision and format come from the item's measure unit and are therefore
                    // reset for each bound item; the pack editor shows the item's Stock.
                    var editor = EditorsPanel.GetEditor(0);
                    editor.Enabled = !isVisitStarted;
                    editor.DecimalPlaces = (int)item.MeasureUnit.Precision;
                    editor.DisplayFormat = Utilities.GetQuantityStringFormat(item.MeasureUnit);
                    editor.Value = item.Stock;
                }
                Info1Widget.SetVisible(item.BusinessObject.HasERPPackField);
                if (item.BusinessObject.HasERPPackField)
                {
                    // When Packagings has no value, the ERP packs info shows the placeholder
                    // rather than a formatted number.
                    SetInfo(Info1Widget, Resources.FillSurveysView_ERPPacks, item.Packagings.HasValue ? item.FormatPackagings : EmptyTextPlaceholder, UIHelper.TextColor);
                }
            }
            else
            {
                // The stock editor is slot 0 and the price editor slot 1, and each is hidden when
                // the product lacks that field.
                EditorsPanel.SetEditorVisible(0, item.BusinessObject.HasStockField, true);
                if (item.BusinessObject.HasStockField)
                {
                    var editor = EditorsPanel.GetEditor(0);
                    editor.Enabled = !isVisitStarted;
                    editor.DecimalPlaces = (int)item.MeasureUnit.Precision;
                    editor.DisplayFormat = Utilities.GetQuantityStringFormat(item.MeasureUnit);
                    editor.Value = item.Stock;
                }
                EditorsPanel.SetEditorVisible(1, item.BusinessObject.HasPriceField, true);
                if (item.BusinessObject.HasPriceField)
                {
                    var editor = EditorsPanel.GetEditor(1);
                    editor.Enabled = !isVisitStarted;
                    editor.Value = item.Price;
                }
            }
            UpdatePropertiesPanel(item);
            // Options are recomputed for each item. The options button shows only when at least
            // one action exists, and a null presenter or null options count as zero.
            _productOptions = Presenter?.GetRowItemNavigationOptions(item);
            UpdateOptionsVisibility((_productOptions?.Items.Count ?? 0) > 0);
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            // Caches the presenter's caption map so GetDisplayPropertyInfo can resolve captions;
            // its keys become the list of properties to show.
            _displayProperties = Presenter?.GetProductDisplayProperties();
            return _displayProperties.Keys.ToArray();
        }

        private void UpdateBackground(SurveyProductRowItem item)
        {
            // Left offset for divider 1: it stays 4 when an accent card background is used and
            // becomes 0 for the plain white background.
            int paddingLeft = 4;

            if (item.IsFocus)
            {
                ItemView.Background = _focusCardDrawable;
            }

            else if (item.IsRecommended)
            {
                ItemView.Background = _recommendedCardDrawable;
            }
            else
            {
                ItemView.SetBackgroundColor(Android.Graphics.Color.White);
                paddingLeft = 0;
            }

            SetDivider1LeftMargin(paddingLeft);
        }

        private void UpdateProductDescription(SurveyProductRowItem item, string highlightedText)
        {
            var builder = new SpannableStringBuilder();
            // The code label is added only when the item has a code, and the search highlight
            // applies to it.
            if (!string.IsNullOrEmpty(item.Code))
            {
                builder.Append(UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.Code, " ", highlightedText));
            }
            // Ten single spaces separate the code from the status icons. They are appended even
            // without a code, so the builder is never empty and Text2 always ends up visible.
            var spaceText = new string(' ', 1);
            for (int i = 0; i < 10; i++)
            {
                builder.Append(spaceText);
            }
            int iconsCount = 0;
            if (item.IsUsed)
            {
                builder.Append(UIHelper.BuildIconizedText(Android.App.Application.Context, "ProductInfoUsed", string.Empty, false));
                iconsCount++;
            }
            // A space goes between icons only after the first one; for example, used plus focus
            // gives icon, space, icon.
            if (item.IsFocus)
            {
                if (iconsCount > 0) builder.Append(spaceText);
                builder.Append(UIHelper.BuildIconizedText(Android.App.Application.Context, "ProductInfoFocus", string.Empty, false));
                iconsCount++;
            }
            if (item.IsRecommended)
            {
                if (iconsCount > 0) builder.Append(spaceText);
                builder.Append(UIHelper.BuildIconizedText(Android.App.Application.Context, "ProductInfoRecommended", string.Empty, false));
                iconsCount++;
            }
            Text2Widget.SetVisible(builder.Length() > 0);
            Text2Widget.SetText(builder, Android.Widget.TextView.BufferType.Spannable);
        }

        private void UpdateOptionsVisibility(bool visible)
        {
            // On larger screens the button width switches between the icon size and the row
            // margin, and this runs only when visibility actually changes. Phones just toggle
            // visibility.
            if (!IsRenderedOnPhone)
            {
                if ((ButtonOptionsWidget.Visibility == ViewStates.Visible) != visible)
                {
                    (ButtonOptionsWidget.LayoutParameters as RelativeLayout.LayoutParams).Width = visible ? UIHelper.ListRowIconSize : UIHelper.ListRowMargin;
                    ButtonOptionsWidget.SetVisible(visible, false);
                }
            }
            else
            {
                ButtonOptionsWidget.SetVisible(visible);
            }
        }

        /// <summary>
        /// These values are stored in editor tags as int and read back through Convert.ToByte, so
        /// they must fit in a byte.
        /// </summary>
        private enum SurveyEditorType
        {
            Stock = 1,
            Price = 2,
            Pack = 3,
        }

        private void OnNumberEditorValueChanged(object sender, EventArgs e)
        {
            var editor = sender as NumberEditText;
            var item = BindedItem as SurveyProductRowItem;
            // Ignores changes from editors without a tag, and changes made when no
            // SurveyProductRowItem is bound.
            if (editor?.Tag != null && item != null)
            {
                SurveyEditorType editorType = (SurveyEditorType)Convert.ToByte(editor.Tag);
                switch (editorType)
                {
                    case SurveyEditorType.Stock:
                        // Saves only when the value differs. So if OnUpdate's write of the item's
                        // own value raises ValueChanged, nothing is saved.
                        if (item.Stock != editor.Value)
                        {
                            item.Stock = editor.Value;
                            Presenter.SaveStock(item);
                        }
                        break;
                    case SurveyEditorType.Price:
                        if (item.Price != editor.Value)
                        {
                            item.Price = editor.Value;
                            Presenter.SavePrice(item);
                        }
                        break;
                    case SurveyEditorType.Pack:
                        // Pack edits write to the same Stock value and use the same save path as
                        // the stock editor.
                        if (item.Stock != editor.Value)
                        {
                            item.Stock = editor.Value;
                            Presenter.SaveStock(item);
                        }
                        break;
                }
            }
        }

    }
}
