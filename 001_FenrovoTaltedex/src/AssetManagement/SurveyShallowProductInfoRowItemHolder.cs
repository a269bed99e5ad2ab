/*
 * Renders one product row in the asset survey detail list as a card with an image, a name and a
 * code. A checkbox appears only when the presenter's view allows editing. The code matches
 * ShallowProductInfoRowItemHolder line for line but works with a
 * MakeNewAssetSurveyDetailPresenter. InitializeViews hides the unused parts of the card, and
 * OnUpdate fills in the rest for each item.
 */
using Android.Graphics;
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.AssetManagement
{
    internal class SurveyShallowProductInfoRowItemHolder : CustomizableRowItemViewHolder<ShallowProductInfoRowItem, MakeNewAssetSurveyDetailPresenter>
    {
        #region Constructors

        /// <summary>
        /// Constructor the Xamarin.Android runtime uses when it wraps an existing Java object.
        /// </summary>
        public SurveyShallowProductInfoRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public SurveyShallowProductInfoRowItemHolder(View itemView, MakeNewAssetSurveyDetailPresenter presenter) : base(itemView, presenter)
        {
            // Property texts are separated by a line break on phones and by a space elsewhere.
            PropertySeparator = IsRenderedOnPhone ? Environment.NewLine : " "; ;
        }

        #endregion
        #region Methods

        public override void InitializeViews()
        {
            base.InitializeViews();
            Info1Widget.SetVisible(false, true);
            Info2Widget.SetVisible(false, true);
            Info3Widget.SetVisible(false, true);
            SpaceRightWidget.SetVisible(false, true);
            IconSmallWidget.SetVisible(false, true);
            IconWidget.SetVisible(true, true);
            ButtonOptionsWidget.SetVisible(false, true);
            ButtonMoreWidget.SetVisible(false, true);
            // With the properties panel hidden and no display properties provided, the row shows
            // only the icon, checkbox and two text lines.
            SetPropertiesPanelVisible(false);
        }

        protected override (String, String, Color) GetDisplayPropertyInfo(ShallowProductInfoRowItem item, String dataMember)
        {
            // This row shows no property values, so every data member maps to a null caption and
            // value.
            return (null, null, UIHelper.TextColor);
        }

        protected override void OnUpdate(ShallowProductInfoRowItem item, Boolean isExpanded, String highlightedText)
        {
            SetIcon(item.ImagePath, Resource.Drawable.ProductPlaceholder, 1, true);
            UpdateSelection(item, item.Selected);
            // Read on every update, so the checkbox follows the current edit permission of the
            // presenter's view.
            CheckBoxWidget.SetVisible(Presenter.View.AllowEdit, true);
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            // The search text is passed to the code label as well as the name, so a match in
            // either is highlighted.
            Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Code, item.Code, " ", highlightedText), true);
        }

        protected override IList<String> ProvideDisplayProperties()
        {
            return null;
        }

        #endregion
    }
}
