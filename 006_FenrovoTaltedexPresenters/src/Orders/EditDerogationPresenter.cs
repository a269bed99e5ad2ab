/*
 * Shows one derogation in a detail form and edits a deep clone of View.Derogation, which it
 * exposes as EditedDerogation. ConfigureView builds the form items. UpdateItems recalculates their
 * visibility, enabled state, and status icon and colour from AllowUpdate and the derogation's
 * status. It runs after loading and again when a status check changes the status. The Send button
 * runs the view's Save handling through SendDerogationCommand. SaveDataAsync persists with
 * Derogation.SaveComplete only when the OrderDerogation setting is Before. The CheckStatus action
 * queries the operation service and copies the new status and feedback into the clone.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.BusinessObjects;
using Texts = Fenrovo.Taltedex.Presenters.Properties.Resources;

namespace Fenrovo.Taltedex.Presenters.Orders
{
    public class EditDerogationPresenter : DetailPresenter<IEditDerogationView>
    {
        private readonly IOperationService _operationService;
        private Derogation _derogation;
        private RelayCommand _sendDerogationCommand;
        private const string SendAction = "Send";
        private const string NavigationActionCheckStatus = "CheckStatus";

        public EditDerogationPresenter(IOperationService operationService)
        {
            _operationService = operationService;
            HandleErrorChanges = true;
        }

        public override void ConfigureView()
        {
            // Registered under the same name that the Send button's CommandName refers to, which
            // links the button to this command.
            RegisterCommand("SendDerogationCommand", SendDerogationCommand);

            View.Title = Texts.Operations_OrderDerogation;
            // The confirmation text is set only when sending is possible, that is, the view is
            // editable and the OrderDerogation mode is Before.
            if (CanSendDerogationRequest)
                View.SavingConfirmationMessage = Texts.Operations_DerogationSendConfirmation;

            // The action starts hidden. UpdateItems shows it only for a pending derogation in a
            // read-only view.
            View.AddNavigationActions(new[] { new NavigationAction(NavigationActionCheckStatus, null, imageName: "ActionSyncOnline") { Visible = false, AlwaysShown = true } });

            View.BeginUpdateLayout(false);
            // The customer item has no bound property. It is named "CustomerInfo" so UpdateItems
            // can find it and fill in the customer's name.
            View.AddLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Customer) { Name = "CustomerInfo", ImageName = "CustomersPlaceholder" });
            // Date and status start hidden. Items bound to a property are looked up later by that
            // property name.
            View.AddLabelItem(new DetailItemDescriptor(Texts.CommonTexts_Date, nameof(Derogation.RequestDate)) { ImageName = "DetailDateTimeItem", Visible = false});
            View.AddLabelItem(new DetailItemDescriptor(Texts.Operations_DerogationStatus, nameof(Derogation.DerogationStatus)) { ImageName = "DetailLabelItem", Visible = false });
            // The combo binds DerogationReasonID to the ID of an active reason and displays its
            // Name. An empty selection is allowed and shown with the "none" text.
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Texts.Operations_DerogationReason, nameof(Derogation.DerogationReasonID), nameof(Business.Model.Orders.DerogationReasonInfo.ID), nameof(Business.Model.Orders.DerogationReasonInfo.Name), DerogationReasonInfo.GetByFilter(DerogationReasonInfo.ActiveObjectFilter)) { ImageName = "DetailComboBoxItem", AllowEmptySelection = true, EmptySelectionText = Texts.CommonTexts_NoneM });
            View.AddTextItem(new DetailTextItemDescriptor(Texts.CommonTexts_Comment, nameof(Derogation.Comment), 255) { ImageName = "OperationComment", Multiline = true, Lines = 5 });
            View.AddTextItem(new DetailTextItemDescriptor(Texts.CommonTexts_Feedback, nameof(Derogation.Feedback), 255) { ImageName = "OperationComment", Multiline = true, Lines = 5, Enabled = false, Visible = false});
            View.AddButtonItem(new DetailButtonItemDescriptor(SendAction, Texts.CommonActions_Send) { CommandName = "SendDerogationCommand" });

            View.EndUpdateLayout(false);
        }

        protected override Task OnLoadDataAsync()
        {
            // The deep clone keeps edits and status changes off the caller's object. If
            // View.Derogation is null, the view is bound to null and UpdateItems is skipped.
            _derogation = View.Derogation?.DeepClone();

            if (_derogation != null)
            {
                // A new derogation whose reason ID is Int32.MinValue gets 0 instead. Existing
                // derogations keep their stored reason.
                if (_derogation.State == ObjectState.New && _derogation.DerogationReasonID == Int32.MinValue)
                {
                    _derogation.DerogationReasonID = 0;
                }

                UpdateItems();
            }

            View.DataSource = _derogation;

            return Task.CompletedTask;
        }

        public override void RebindData()
        {
            View.DataSource = _derogation;
        }

        public override Boolean IsDataChanged()
        {
            // Only a new derogation reports changed data. Opening an existing one never counts as
            // unsaved, whatever is edited.
            return _derogation != null && _derogation.State == ObjectState.New;
        }

        public override Task<Boolean> SaveDataAsync()
        {
            // In any other mode, this still returns true but persists nothing, and _derogation
            // stays the unsaved clone.
            if (ApplicationContext.Current.GetSetting<OrderDerogationMode>("OrderDerogation", false) == OrderDerogationMode.Before)
            {
                // SaveComplete's return value replaces the clone, so EditedDerogation then returns
                // the saved object.
                _derogation = Derogation.SaveComplete(_derogation);
            }

            return Task.FromResult(true);
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionCheckStatus:
                {
                    View.ShowOverlayView(Texts.Orders_CheckingDerogation);
                    try
                    {
                        Derogation updatedDerogation = await _operationService.CheckDerogationStatusAsync(this._derogation);
                        // Only a status change is applied. Then only status and feedback are
                        // copied, and UpdateItems redraws the form for the new status.
                        if (_derogation.DerogationStatus != updatedDerogation.DerogationStatus)
                        {
                            this._derogation.DerogationStatus = updatedDerogation.DerogationStatus;
                            this._derogation.Feedback = updatedDerogation.Feedback;
                            UpdateItems();
                        }
                    }
                    finally
                    {
                        await View.HideOverlayViewAsync();
                    }
                    break;
                }

                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }

        /// <summary>
        /// Created lazily once. Send goes through the same path as the view's predefined Save
        /// button rather than calling SaveDataAsync directly.
        /// </summary>
        protected RelayCommand SendDerogationCommand => _sendDerogationCommand ?? (_sendDerogationCommand = new RelayCommand(async () => { await View.HandlePredefinedButtonAsync(PredefinedButtons.Save); }));

        public Derogation EditedDerogation => _derogation;

        /// <summary>
        /// Both conditions must hold. For example, a read-only view in Before mode yields false.
        /// </summary>
        private Boolean CanSendDerogationRequest => View.AllowUpdate && ApplicationContext.Current.GetSetting<OrderDerogationMode>("OrderDerogation", false) == OrderDerogationMode.Before;

        private void UpdateItems()
        {
            View.BeginUpdateLayout(false);

            var customerItem = View.GetItemProperties<DetailItemDescriptor>("CustomerInfo");
            var requestDateItem = View.GetItemProperties<DetailItemDescriptor>(nameof(Derogation.RequestDate));
            var derogationStatusItem = View.GetItemProperties<DetailItemDescriptor>(nameof(Derogation.DerogationStatus));
            var derogationReasonItem = View.GetItemProperties<DetailComboBoxItemDescriptor>(nameof(Derogation.DerogationReasonID));
            var commentItem = View.GetItemProperties<DetailTextItemDescriptor>(nameof(Derogation.Comment));
            var feedbackItem = View.GetItemProperties<DetailTextItemDescriptor>(nameof(Derogation.Feedback));
            var sendItem = View.GetItemProperties<DetailButtonItemDescriptor>(SendAction);

            customerItem.Text = CustomerInfo.GetByID(_derogation.CustomerID, false).Name;
             
            // The request date is shown only in read-only mode.
            requestDateItem.Visible = !View.AllowUpdate;
            // For example, an editable pending derogation hides the status, an editable accepted
            // one shows it, and a read-only view always shows it.
            derogationStatusItem.Visible = !View.AllowUpdate || _derogation.DerogationStatus != DerogationStatus.Pending;
            if (derogationStatusItem.Visible)
            {
                // A status not listed here keeps the descriptor's previous image and colour.
                switch (_derogation.DerogationStatus)
                {
                    case DerogationStatus.Pending:
                        derogationStatusItem.ImageName = "OperationDerogationPending";
                        derogationStatusItem.TextColor = UXColor.Black;
                        break;

                    case DerogationStatus.Rejected:
                        derogationStatusItem.ImageName = "OperationDerogationRejected";
                        derogationStatusItem.TextColor = UXColor.WarningColor;
                        break;

                    case DerogationStatus.Accepted:
                        derogationStatusItem.ImageName = "OperationDerogationAccepted";
                        derogationStatusItem.TextColor = UXColor.SecondaryColor;
                        break;
                }
            }

            // Reason and comment can be edited only while the view is editable and the derogation
            // is still pending.
            derogationReasonItem.Enabled = commentItem.Enabled = View.AllowUpdate && _derogation.DerogationStatus == DerogationStatus.Pending;
            // Feedback appears only once a decision exists and there is feedback text to show.
            feedbackItem.Visible = _derogation.DerogationStatus != DerogationStatus.Pending && !String.IsNullOrEmpty(_derogation.Feedback);
            sendItem.Visible = _derogation.DerogationStatus == DerogationStatus.Pending && CanSendDerogationRequest;

            // The changed descriptors are pushed back inside the Begin/EndUpdateLayout pair, so
            // the layout refresh happens together at EndUpdateLayout.
            View.UpdateItemProperties(customerItem);
            View.UpdateItemProperties(requestDateItem);
            View.UpdateItemProperties(derogationStatusItem);
            View.UpdateItemProperties(derogationReasonItem);
            View.UpdateItemProperties(commentItem);
            View.UpdateItemProperties(feedbackItem);
            View.UpdateItemProperties(sendItem);
            View.EndUpdateLayout(false);

            // Checking status is offered only from a read-only view of a pending derogation, as
            // opened from the derogation list.
            View.GetNavigationAction(NavigationActionCheckStatus).Visible = _derogation.DerogationStatus == DerogationStatus.Pending && !View.AllowUpdate;
        }
    }
}
