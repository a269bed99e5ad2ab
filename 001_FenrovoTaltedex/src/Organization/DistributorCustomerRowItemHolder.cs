/*
 * Renders one distributor-customer row in a list driven by DistributorCustomersPresenter.
 * InitializeViews fixes the row's layout, hiding the buttons and info fields the row does not use.
 * OnUpdate then fills the remaining widgets from each row item. The display-property hooks return
 * empty results, matching the properties panel that stays hidden.
 */
using System;

using Android.App;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Organization;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Organization
{
    class DistributorCustomerRowItemHolder : CustomizableRowItemViewHolder<DistributorCustomerRowItem, DistributorCustomersPresenter>
    {
        public DistributorCustomerRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DistributorCustomerRowItemHolder(Android.Views.View itemView, DistributorCustomersPresenter presenter)
            : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            // The base call comes first so the widgets exist before their visibility is changed.
            base.InitializeViews();

            ButtonMoreWidget.SetVisible(visible: false, changeLayout: true);
            ButtonOptionsWidget.SetVisible(visible: false, changeLayout: true);
            Info2Widget.SetVisible(visible: false, changeLayout: true);
            Info3Widget.SetVisible(visible: false, changeLayout: true);
            Text2Widget.SetVisible(visible: true, changeLayout: true);
            CheckBoxWidget.SetVisible(visible: true, changeLayout: true);
            Info1Widget.SetVisible(visible: true, changeLayout: true);

            // With this panel hidden, the display-property overrides below have nothing to show.
            SetPropertiesPanelVisible(false);
            AlignInfoPanelToLeftOfTextPanel();
        }

        protected override void OnUpdate(DistributorCustomerRowItem item, bool isExpanded, string highlightedText)
        {
            // Selection state is drawn from the business object's IsActive flag, not from a field
            // of the row item.
            UpdateSelection(item, item.BusinessObject.IsActive);
            
            IconSmallWidget.SetImageResource(Resource.Drawable.LocationToSmallEnabled);
            // The icon image is set on every update but is shown only for synced items.
            IconSmallWidget.SetVisible(item.IsSynced);
            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            Text2Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Address, item.FullAddress), true);
            Info1Widget.SetText(UIHelper.BuildLabelText(Resources.CommonTexts_Owner, item.OwnerName), true);
            // The linked-customer line is visible only for mapped items, though its text is set in
            // either case.
            InfoSmallWidget.SetVisible(item.IsMapped);
            InfoSmallWidget.SetText(UIHelper.BuildIconizedText(Application.Context, "InfoLinked", item.CustomerName, false), Android.Widget.TextView.BufferType.Spannable);
            InfoSmallWidget.SetTextColors(UIHelper.HintColor, UIHelper.WindowBackground, 15.0f);
        }

        protected override System.Collections.Generic.IList<string> ProvideDisplayProperties()
        {
            // Null here goes with the hidden properties panel: no display properties are listed
            // for this row.
            return null;
        }

        protected override (string, string, Android.Graphics.Color) GetDisplayPropertyInfo(DistributorCustomerRowItem item, string dataMember)
        {
            // For any data member this gives no label and no value, only the regular text color.
            return (null, null, UIHelper.TextColor);
        }
    }
}
