/*
 * Shows one employee row on the controls list for ControlsPresenter. OnUpdate colors the name and
 * prepared date by whether the associated control was prepared today. It then picks a status color
 * and icon from the business object's ControlStatus. The options button appears only when the
 * presenter returns menu actions for the bound employee, and chosen actions go back to the
 * presenter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Supervisors;

using Java.Lang;
using UIResources = Fenrovo.CompactFramework.Localization.ResourceHelper;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Supervisors
{
    internal class EmployeeControlRowItemHolder : CustomizableRowItemViewHolder<EmployeeRowItem, ControlsPresenter>
    {
        public EmployeeControlRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public EmployeeControlRowItemHolder(View itemView, ControlsPresenter presenter)
            : base(itemView, presenter)
        {
        }

        /// <summary>
        /// Starts with options, properties and the info panel hidden; OnUpdate decides on the
        /// options button for each item.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            ButtonMoreWidget.SetVisible(false, true);
            Text2Widget.SetVisible(true, true);
            ButtonOptionsWidget.SetVisible(false, true);
            SetPropertiesPanelVisible(false);
            Info1Widget.SetVisible(false, true);
            InfoPanel.SetVisible(false, true);
        }

        protected override NavigationGroup GetMenuActions()
        {
            // OnUpdate hides the options button when this returns null.
            return Presenter.GetEmployeeActions(BindedItem as EmployeeRowItem);
        }

        protected override async Task OnPerformMenuActionAsync(NavigationAction action, EmployeeRowItem item)
        {
            await Presenter.PerformActionAsync(action, item);
        }

        protected override void OnUpdate(EmployeeRowItem item, bool isExpanded, string highlightedText)
        {
            UpdateSelection(item, item.Active);

            var control = item.AssociatedControl;
            Color textColor;
            string icon;

            // A missing control yields null, which never equals today, so the text keeps the
            // normal color. A control prepared today turns the name and prepared-date line
            // primary; one prepared yesterday leaves them normal.
            if ((control != null ? (DateTime?)control.PreparedDate.Date : (DateTime?)null) == DateTime.Today.Date)
            {
                textColor = UIHelper.PrimaryColor;
            }
            else
            {
                textColor = UIHelper.TextColor;
            }

            Text1Widget.SetHighlightedText(item.Name, highlightedText);
            Text1Widget.SetTextColor(textColor);

            // The prepared-date line reads ControlPrepareDate from the business object, not the
            // associated control's date used for the color. It is hidden when that date has no
            // value.
            if (item.BusinessObject.ControlPrepareDate.HasValue)
            {
                Text2Widget.SetVisible(true, true);
                Text2Widget.SetText(UIHelper.BuildLabelText(PresentationResources.Controls_PreparedDate, item.FormattedControlPrepareDate), true);
                Text2Widget.SetTextColor(textColor);
            }
            else
            {
                Text2Widget.SetVisible(false, true);
            }

            // These defaults, primary color and no icon, stay when the status matches none of the
            // checks below. Each matching check overwrites both values.
            textColor = UIHelper.PrimaryColor;
            icon = null;

            // None uses the available-employee icon in the warning color. Prepared and Finished
            // use the disabled color, Ready normal text, Started secondary and Suspended primary.
            if (item.BusinessObject.ControlStatus == Business.Model.ControlStatus.None)
            {
                textColor = UIHelper.WarningColor;
                icon = "AvailableEmployee";
            }

            if (item.BusinessObject.ControlStatus == Business.Model.ControlStatus.Prepared)
            {
                textColor = UIHelper.TextColorDisabled;
                icon = "ControlStatusPreparing";
            }

            if (item.BusinessObject.ControlStatus == Business.Model.ControlStatus.Ready)
            {
                textColor = UIHelper.TextColor;
                icon = "ControlStatusReady";
            }

            if (item.BusinessObject.ControlStatus == Business.Model.ControlStatus.Started)
            {
                textColor = UIHelper.SecondaryColor;
                icon = "ControlStatusStarted";
            }

            if (item.BusinessObject.ControlStatus == Business.Model.ControlStatus.Suspended)
            {
                textColor = UIHelper.PrimaryColor;
                icon = "ControlStatusSuspended";
            }

            if (item.BusinessObject.ControlStatus == Business.Model.ControlStatus.Finished)
            {
                textColor = UIHelper.TextColorDisabled;
                icon = "ControlStatusFinished";
            }

            InfoSmallWidget.SetText(item.FormattedControlStatus);
            InfoSmallWidget.SetTextColor(textColor);
            SetIcon(icon);

            // Asks the presenter for actions again on every update, so the options button follows
            // the current item.
            ButtonOptionsWidget.SetVisible(GetMenuActions() != null, true);
        }

        protected override IList<string> ProvideDisplayProperties()
        {
            return null;
        }

        protected override (string, string, Color) GetDisplayPropertyInfo(EmployeeRowItem item, string dataMember)
        {
            return (groupCaption: null, PropertyValue: null, textColor: UIHelper.TextColor);
        }
    }
}
