/*
 * Renders a fridge row in the asset survey list. The card shows the fridge type, serial number,
 * status, warehouse, inventory number and installation date, plus a properties panel filled from
 * ProvideDisplayProperties and GetDisplayPropertyInfo. InitializeViews sets up the widgets and
 * creates the panel. OnUpdate refreshes the widgets for each bound item and refreshes the panel
 * last. The more button passes the item to the presenter's OnEditSurveyDetailAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.AssetManagement
{
    internal class SurveyDetailFridgeInfoRowItemHolder : CustomizableRowItemViewHolder<FridgeInfoRowItem, MakeNewAssetSurveyPresenter>
    {
        #region Constructors

        /// <summary>
        /// Constructor the Xamarin.Android runtime uses when it wraps an existing Java object.
        /// </summary>
        public SurveyDetailFridgeInfoRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SurveyDetailFridgeInfoRowItemHolder(View itemView, MakeNewAssetSurveyPresenter presenter) : base(itemView, presenter)
        {
            // Property texts are separated by a line break on phones and by a space elsewhere.
            PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " "; ;
        }

        #endregion
        #region Methods

        public override void InitializeViews()
        {
            base.InitializeViews();
            ButtonMoreWidget.SetVisible(true, true);
            Info1Widget.SetVisible(true, false);
            Info2Widget.SetVisible(true, false);
            Info3Widget.SetVisible(true, false);
            SpaceRightWidget.SetVisible(true, true);
            ButtonOptionsWidget.SetVisible(false, true);
            // The panel is created here with a second argument of 2 on phones and 3 elsewhere.
            CreatePropertiesPanel(0, IsRenderedOnPhone ? 2 : 3, -1);
        }

        protected override IList<String> ProvideDisplayProperties()
        {
            // Each name returned here needs a matching case in GetDisplayPropertyInfo, or it
            // yields a null caption and value. Using nameof keeps these strings in step with the
            // property names of FridgeInfoRowItem.
            return new[] {
                nameof(FridgeInfoRowItem.Category),
                nameof(FridgeInfoRowItem.Subcategory),
                nameof(FridgeInfoRowItem.Manufacturer),
                nameof(FridgeInfoRowItem.ProductionCountry),
                nameof(FridgeInfoRowItem.FormattedPurchaseDate),
                nameof(FridgeInfoRowItem.FormattedLastInventoryDate),
                nameof(FridgeInfoRowItem.HierarchyItem)
            };
        }

        protected override (String, String, Color) GetDisplayPropertyInfo(FridgeInfoRowItem item, String dataMember)
        {

            String caption = null;
            String value = null;
            Color valueColor = UIHelper.TextColor;
            // Maps a data member name to its resource caption and the item's value. For example,
            // "Category" gives (Resources.Assets_Category, item.Category, UIHelper.TextColor). An
            // unmatched name falls through with a null caption and value, and the color is
            // TextColor in every case.
            switch (dataMember)
            {
                case nameof(FridgeInfoRowItem.Category):
                    caption = Resources.Assets_Category;
                    value = item.Category;
                    break;
                case nameof(FridgeInfoRowItem.Subcategory):
                    caption = Resources.Assets_Subcategory;
                    value = item.Subcategory;
                    break;
                case nameof(FridgeInfoRowItem.Manufacturer):
                    caption = Resources.Assets_Manufacturer;
                    value = item.Manufacturer;
                    break;
                case nameof(FridgeInfoRowItem.ProductionCountry):
                    caption = Resources.Assets_ProductionCountry;
                    value = item.ProductionCountry;
                    break;
                case nameof(FridgeInfoRowItem.FormattedCapacity):
                    caption = Resources.Assets_Capacity;
                    value = item.FormattedCapacity;
                    break;
                case nameof(FridgeInfoRowItem.RefrigerantType):
                    caption = Resources.Assets_RefrigerantType;
                    value = item.RefrigerantType;
                    break;
                case nameof(FridgeInfoRowItem.FormattedEnergyConsumption):
                    caption = Resources.Assets_EnergyConsumption;
                    value = item.FormattedEnergyConsumption;
                    break;
                case nameof(FridgeInfoRowItem.FormattedPurchaseDate):
                    caption = Resources.Assets_PurchaseDate;
                    value = item.FormattedPurchaseDate;
                    break;
                case nameof(FridgeInfoRowItem.FormattedMonthlyTarget):
                    caption = Resources.Assets_MonthlyTarget;
                    value = item.FormattedMonthlyTarget;
                    break;
                case nameof(FridgeInfoRowItem.FormattedLastInventoryDate):
                    caption = Resources.Assets_LastInventoryDate;
                    value = item.FormattedLastInventoryDate;
                    break;
                case nameof(FridgeInfoRowItem.HierarchyItem):
                    caption = Resources.Assets_Brand;
                    value = item.HierarchyItem;
                    break;
            }

            return (caption, value, valueColor);
        }

        protected override async Task OnShowMoreInfoAsync(FridgeInfoRowItem item)
        {
            // Editing the survey detail is left to the presenter, and this task completes when the
            // presenter's call completes.
            await Presenter.OnEditSurveyDetailAsync(item);
        }

        protected override void OnUpdate(FridgeInfoRowItem item, Boolean isExpanded, String highlightedText)
        {
            IconWidget.SetVisible(true, true);
            SetIcon("Fridge", 1, false);
            Text1Widget.SetHighlightedText(item.Type, highlightedText);
            // A selected row shows the type in the primary color; other rows use the normal text
            // color.
            Text1Widget.SetTextColor(item.Selected ? UIHelper.PrimaryColor : UIHelper.TextColor);
            // Produces text in the form "<Series caption>: <serial>", with any search match
            // highlighted.
            Text2Widget.SetHighlightedText($"{Resources.CommonTexts_Series}: {item.SerialNo}", highlightedText);
            // The small status icon shows only while the fridge is under processing; the status
            // text beside it is set either way.
            IconSmallWidget.SetVisible(item.IsUnderProcessing, true);
            IconSmallWidget.SetImageResource(Resource.Drawable.ControlStatusPreparing);
            InfoSmallWidget.SetText(item.Status, false);
            SetInfo(Info1Widget, Resources.Assets_Warehouse, item.Warehouse, UIHelper.PrimaryColor);
            SetInfo(Info2Widget, Resources.Assets_InventoryNo, item.InventoryNo, UIHelper.PrimaryColor);
            SetInfo(Info3Widget, Resources.Assets_InstallationDate, item.FormattedInstallationDate, UIHelper.PrimaryColor);
            ButtonMoreWidget.SetVisible(true, true);
            // The edit icon is applied only when the presenter's view allows editing.
            if (Presenter.View.AllowEdit) ButtonMoreWidget.SetIcon(Resource.Drawable.ButtonEdit, 1, false);
            // Refreshed last, after the card widgets, from this item's property values.
            UpdatePropertiesPanel(item);
        }

        #endregion
    }
}
