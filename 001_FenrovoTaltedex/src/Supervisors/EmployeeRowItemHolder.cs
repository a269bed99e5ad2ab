/*
 * Shows one selectable employee row for ChooseEmployeesPresenter, with a checkbox, last-control
 * date, supervisor and customers. When the selection changes, the holder asks the presenter to
 * accept it. It then either restores the value the presenter returns or refreshes the row's
 * selection display.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Supervisors;

using Java.Lang;
using UIResources = Fenrovo.CompactFramework.Localization.ResourceHelper;
using Color = Android.Graphics.Color;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Supervisors
{
    internal class EmployeeRowItemHolder : CustomizableRowItemViewHolder<EmployeeRowItem, ChooseEmployeesPresenter>
    {
        public EmployeeRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public EmployeeRowItemHolder(View itemView, ChooseEmployeesPresenter presenter)
            : base(itemView, presenter)
        {
        }

        public override void InitializeViews()
        {
            base.InitializeViews();

            ButtonMoreWidget.SetVisible(false, true);
            ButtonOptionsWidget.SetVisible(false, true);
            Info2Widget.SetVisible(false, true);
            Info3Widget.SetVisible(false, true);
            Text2Widget.SetVisible(true, true);
            CheckBoxWidget.SetVisible(true, true);
            Info1Widget.SetVisible(true, true);
            SetPropertiesPanelVisible(false);
            // The checkbox is shown, and the info panel sits to the left of the text panel.
            AlignInfoPanelToLeftOfTextPanel();
        }

        protected override void OnUpdate(EmployeeRowItem item, bool isExpanded, string highlightedText)
        {
            // The selection display follows the item's Active flag, and every employee gets the
            // same icon.
            UpdateSelection(item, item.Active);
            SetIcon("AvailableEmployee");

            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            // Both labels are always built, but the last-control line shows only when LastControl
            // has a value. The supervisor line shows only when a supervisor name is present.
            Text2Widget.SetVisible(item.BusinessObject.LastControl.HasValue, true);
            Text2Widget.SetText(UIHelper.BuildLabelText(PresentationResources.Controls_LastControl, item.FormattedLastControl), true);
            Info1Widget.SetVisible(!string.IsNullOrEmpty(item.FormattedSupervisorName), true);
            Info1Widget.SetText(UIHelper.BuildLabelText(PresentationResources.Controls_Supervisor, item.FormattedSupervisorName), true);
            InfoSmallWidget.SetText(item.FormattedCustomers);
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            return null;
        }

        protected override (string, string, Color) GetDisplayPropertyInfo(EmployeeRowItem item, string dataMember)
        {
            return (groupCaption: null, PropertyValue: null, textColor: UIHelper.TextColor);
        }

        /// <summary>
        /// Base handling runs first, and then the Selected value read afterwards goes to the
        /// presenter. An invalid result puts the returned bool back into Selected. A valid one
        /// refreshes the selection display using Active.
        /// </summary>
        protected override async Task HandleSelectionChangedAsync()
        {
            await base.HandleSelectionChangedAsync();

            EmployeeRowItem employeeItem = this.BindedItem as EmployeeRowItem;

            if (employeeItem != null)
            {
                bool oldValue = employeeItem.Selected;
                ValidatedValue result = await Presenter.ManageSelectionAsync(employeeItem, oldValue);

                if (!result.IsValid)
                    employeeItem.Selected = (bool)result.Value;
                else
                    UpdateSelection(employeeItem, employeeItem.Active);
            }
        }
    }
}
