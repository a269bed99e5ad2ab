/*
 * Drives a message detail screen that lets the user compose a new message, read a received one or
 * view a sent one, and reply to a received or sent message in place. OnLoadDataAsync clones the
 * view's message (or creates a blank one), UpdateItems then shows or locks fields according to the
 * view's category, and SaveDataAsync persists whichever message is active. The _replyMode flag
 * selects between the original message and a separate reply object, and RebindData, IsDataChanged,
 * SaveDataAsync and the button caption all follow it. A message's Context string is matched by
 * keyword to open a linked derogation, picture, fridge or request in a nested view.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Presenters.AssetManagement;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Pictures;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Messages
{
    /// <summary>
    /// Represents the presenter for the edit view of messages
    /// </summary>
    public class EditMessagePresenter : DetailPresenter<IEditMessageView>
    {
        /// <summary>
        /// Source of derogation JSON and picture URLs for the link views opened from a message's
        /// Context.
        /// </summary>
        private readonly IMessageManager _messageManager;
        /// <summary>
        /// Working copy of the message being shown; it is replaced by the object that Message.Save
        /// returns after each save.
        /// </summary>
        private Message _message;
        /// <summary>
        /// Reply built by HandleReplyToMessage; it remains allocated after reply mode is cancelled
        /// and is disposed on the next reply or on unload.
        /// </summary>
        private Message _messageReply;
        /// <summary>
        /// True while the reply is the active message; RebindData, IsDataChanged and SaveDataAsync
        /// all pick the message from this flag.
        /// </summary>
        private bool _replyMode;

        /// <summary>
        /// Name shared by the navigation action added in ConfigureView and the switch in
        /// PerformActionAsync.
        /// </summary>
        private const string SendAction = "Send";
        /// <summary>
        /// Doubles as the item key of the reply button, which UpdateItems looks up again by this
        /// name.
        /// </summary>
        private const string ReplyAction = "Reply";

        /// <summary>
        /// Backing field of ReplyMessageCommand, created on first access.
        /// </summary>
        private RelayCommand _sendMessageCommand;
        private RelayCommand _displayLinkCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="EditMessagePresenter"/> class.
        /// </summary>
        /// <param name="messageManager">The message manager.</param>
        public EditMessagePresenter(IMessageManager messageManager)
        {
            _messageManager = messageManager;

            HandleErrorChanges = true;
        }

        /// <summary>
        /// Configures the view.
        /// </summary>
        public override void ConfigureView()
        {
            // Commands are registered by name so the CommandName set on the link and button
            // descriptors below can be resolved to these instances.
            RegisterCommand(nameof(ReplyMessageCommand), ReplyMessageCommand);
            RegisterCommand(nameof(DisplayLinkCommand), DisplayLinkCommand);

            // The Send action starts hidden; UpdateItems shows it only for new messages or an
            // active reply.
            View.AddNavigationActions(new[] { new NavigationAction(SendAction, null, null, "ActionSendMessage")
                { AlwaysShown = true, Visible = false } });

            // Layout updates are batched between Begin and End so the items are added in one pass.
            View.BeginUpdateLayout(false);

            View.AddLabelItem(new DetailItemDescriptor(Resources.Messages_From, nameof(Message.Sender))
                { Enabled = false, ImageName = "MessageRecipient" });
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Messages_To,
                nameof(Message.ToUserID),
                "ID", "Name")
                { AllowEmptySelection = true, Mandatory = true, ImageName = "MessageRecipient" });
            View.AddDateTimeItem(new DetailDateTimeItemDescriptor(Resources.CommonTexts_Date,
                nameof(Message.Date), DateTimePickerStyle.DateAndTime)
                { Enabled = false, AllowEmptyDate = false });
            View.AddTextItem(new DetailTextItemDescriptor(Resources.Messages_Subject, nameof(Message.Subject), 50)
                { ImageName = "MessageSubject" });
            View.AddCheckBoxItem(new DetailCheckBoxItemDescriptor(Resources.Messages_Important, nameof(Message.HighPriority))
            {
                CheckedText = Resources.CommonTexts_Yes, UncheckedText = Resources.CommonTexts_No, ImageName = "MessageImportantOff"
            });
            View.AddLinkItem(new DetailLinkItemDescriptor(Resources.NavigationGroup_Information, nameof(Message.Context))
                { Enabled = false, Visible = false, Caption  = Resources.NavigationGroup_Information, 
                    TextDetached = true, CommandName = nameof(DisplayLinkCommand) });
            // The content box is twice as tall on a phone (20 lines) as elsewhere (10); it starts
            // disabled and UpdateItems enables it for editable categories.
            View.AddTextItem(new DetailTextItemDescriptor(Resources.Messages_Content, nameof(Message.Content), 1000)
                { Multiline = true, Lines = IsRunningOnPhone ? 20 : 10, Enabled = false, ImageName = "MessageContent" });

            // Reply button starts hidden; UpdateItems reveals it for received messages and flips
            // its caption to Cancel while replying.
            View.AddButtonItem(new DetailButtonItemDescriptor(ReplyAction, Resources.Messages_Reply)
                { Visible = false, CommandName = nameof(ReplyMessageCommand) });

            View.EndUpdateLayout(false);
        }

        /// <summary>
        /// Fills the data to the View.
        /// </summary>
        public override void RebindData()
        {
            // Binds the reply while replying so a rebind does not swap the user back to the
            // original message.
            View.DataSource = _replyMode ? _messageReply : _message;
        }

        /// <summary>
        /// Begins loading the data of the view.
        /// </summary>
        protected override Task OnBeginLoadViewDataAsync()
        {
            // Title depends only on View.Category, so it is set before the data loads.
            UpdateTitle();
            return base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        /// Loads the data for the view.
        /// </summary>
        protected override Task OnLoadDataAsync()
        {
            // Every load starts outside reply mode, even if the previous data was left in reply
            // mode.
            _replyMode = false;
            // A deep clone keeps edits away from the message object the caller passed in until it
            // is saved.
            _message = View.Message?.DeepClone();
            if (_message == null)
            {
                // No message supplied means a new message: the current user is the sender, text
                // fields start empty instead of null, and it is marked read.
                _message = Message.CreateNew();
                _message.UserID = CurrentUserID;
                _message.Subject = string.Empty;
                _message.Content = string.Empty;
                _message.ReadStatus = true;
            }
            else
            {
                // Opening an unread received message marks it read and saves it at once, before
                // the user does anything else.
                if (View.Category == MessageCategories.Inbox && _message.ReadStatus == false)
                {
                    _message.ReadStatus = true;
                    _message = Message.Save(_message);
                }
            }
            // UpdateItems reads _message for the context link and reply button, so it has to run
            // after _message is assigned.
            UpdateItems(View.Category);

            View.DataSource = _message;
            // The handler keeps the priority icon in step with the HighPriority checkbox.
            _message.PropertyChanged += OnMessagePropertyChanged;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Frees the data of the view.
        /// </summary>
        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_message != null)
            {
                // Unsubscribing before disposal stops a disposed message from still calling into
                // this presenter.
                _message.PropertyChanged -= OnMessagePropertyChanged;
                DisposeHelper.DisposeAndNullify(ref _message);
            }

            if (_messageReply != null)
            {
                _messageReply.PropertyChanged -= OnMessagePropertyChanged;
                DisposeHelper.DisposeAndNullify(ref _messageReply);
            }
        }

        /// <summary>
        /// Checks whether data properties are different from the original values.
        /// </summary>
        /// <returns><c>true</c> if changed, <c>false</c> if not</returns>
        public override bool IsDataChanged()
        {
            // A null active message, for example after unload, counts as unchanged.
            var message = _replyMode ? _messageReply : _message;
            return message != null && message.State != ObjectState.Unchanged;
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        /// <returns>
        /// A task representing the result of the asynchronous operation. The result can be <c>true</c> for continue 
        /// with command execution (default), <c>false</c> for cancel command execution.
        /// </returns>
        public override Task<bool> SaveDataAsync()
        {
            var message = _replyMode ? _messageReply : _message;

            // Only new messages and replies get the send time stamped; received and sent messages
            // keep their stored date.
            if (View.Category == MessageCategories.None || _replyMode)
            {
                message.Date = DateTime.Now;
            }

            // Save returns the persisted object, which replaces the field that the active message
            // came from.
            if (_replyMode)
            {
                _messageReply = Message.Save(message);
            }
            else
            {
                _message = Message.Save(message);
            }

            // Always returns true, so the command that triggered the save continues.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Executes the specified action.
        /// </summary>
        /// <param name="action">The action to execute.</param>
        public override async Task PerformActionAsync(NavigationAction action)
        {
            try
            {
                // Send is routed through the predefined Save button so it follows the same save
                // path as the view's own Save, including SaveDataAsync.
                switch (action.Name)
                {
                    case SendAction:
                        await View.HandlePredefinedButtonAsync(PredefinedButtons.Save);
                        break;
                }
            }
            catch (Exception e)
            {
                // Any failure while sending is handed to the view for display instead of being
                // rethrown.
                await View.HandleExceptionAsync(e);
            }
        }

        /// <summary>
        /// Gets the confirmation of saving the data before to exit the windows for sent messages.
        /// </summary>
        public async Task<ViewResult> GetSavingConfirmation()
        {
            // The positive (Yes) result is labelled Send, the negative button Discard and the
            // neutral button Cancel, so callers can tell sending, discarding and staying apart.
            return await View.ShowAlertDialogAsync(
                new AlertDialogOptions
                {
                    Title = Resources.Messages_SavingConfirmation, 
                    Message = Resources.Messages_SavingText,
                    PositiveResult = ViewResult.Yes, PositiveButton = Resources.CommonActions_Send,
                    NegativeButton = Resources.CommonActions_Discard, NeutralButton = Resources.CommonTexts_Cancel
                });
        }

        /// <summary>
        /// Gets the current user identifier.
        /// </summary>
        protected int CurrentUserID => ApplicationContext.Current.CurrentEmployeeInfo.UserID;

        /// <summary>
        /// Gets the command to reply a message.
        /// </summary>
        protected RelayCommand ReplyMessageCommand =>
            _sendMessageCommand ?? (_sendMessageCommand = new RelayCommand(HandleReplyToMessage));

        /// <summary>
        /// Gets the command to display a link.
        /// </summary>
        protected RelayCommand DisplayLinkCommand =>
            _displayLinkCommand ?? (_displayLinkCommand = new RelayCommand(async () => await DisplayLinkFromContext()));

        private void UpdateTitle()
        {
            // Any category not listed here leaves the current title unchanged.
            switch (View.Category)
            {
                case MessageCategories.None:
                    View.Title = Resources.Messages_NewMessage;
                    break;
                case MessageCategories.Inbox:
                    View.Title = Resources.Messages_ReceivedMessage;
                    break;
                case MessageCategories.Sent:
                    View.Title = Resources.Messages_SentMessage;
                    break;
            }
        }

        /// <summary>
        /// forReply is true only when called from HandleReplyToMessage, so the Sent layout is then
        /// built from _messageReply and left editable.
        /// </summary>
        private void UpdateItems(MessageCategories category, bool forReply = false)
        {
            // Confirmation before leaving is needed only when there is something to send: a new
            // message or an active reply.
            View.NeedsSavingConfirmation = _replyMode || View.Category == MessageCategories.None;
            View.BeginUpdateLayout(false);

            var senderItem = View.GetItemProperties<DetailItemDescriptor>(nameof(Message.Sender));
            var toUserIDItem = View.GetItemProperties<DetailComboBoxItemDescriptor>(nameof(Message.ToUserID));
            var subjectItem = View.GetItemProperties<DetailTextItemDescriptor>(nameof(Message.Subject));
            var highPriorityItem = View.GetItemProperties<DetailCheckBoxItemDescriptor>(nameof(Message.HighPriority));
            var contentItem = View.GetItemProperties<DetailTextItemDescriptor>(nameof(Message.Content));
            var contextItem = View.GetItemProperties<DetailLinkItemDescriptor>(nameof(Message.Context));
            var btnReplyItem = View.GetItemProperties<DetailButtonItemDescriptor>(ReplyAction);

            // Every descriptor except the context link is assumed to exist; the link is
            // null-checked because it may be missing.
            switch (category)
            {
                case MessageCategories.None:
                    senderItem.Visible = false;
                    toUserIDItem.Visible = true;
                    // A new message loads the full list of possible receivers; the other
                    // categories show a fixed receiver or hide the list.
                    toUserIDItem.DataSource = UserInfo.GetMessageReceivers();
                    subjectItem.Enabled = true;
                    highPriorityItem.Enabled = true;
                    contentItem.Enabled = true;
                    if (contextItem != null)
                    {
                        contextItem.Visible = contextItem.Enabled = false;
                    }
                    btnReplyItem.Visible = false;
                    View.GetNavigationAction(SendAction).Visible = true;
                    break;

                case MessageCategories.Inbox:
                    senderItem.Visible = true;
                    toUserIDItem.Visible = false;
                    toUserIDItem.DataSource = null;
                    subjectItem.Enabled = false;
                    highPriorityItem.Enabled = false;
                    contentItem.Enabled = false;
                    if (contextItem != null)
                    {
                        // The link is shown and enabled only when the context yields a label; an
                        // empty context gives null and hides it.
                        string text = GetTextDisplayFromContext(_message.Context);
                        contextItem.Visible = contextItem.Enabled = !String.IsNullOrEmpty(text);
                        contextItem.Text = text;
                    }
                    // The reply button is hidden when the received message's UserID equals 6 and
                    // shown otherwise.
                    btnReplyItem.Visible = _message.UserID != 6;
                    btnReplyItem.Caption = Resources.Messages_Reply;
                    View.GetNavigationAction(SendAction).Visible = false;
                    break;

                case MessageCategories.Sent:
                    senderItem.Visible = false;
                    toUserIDItem.Visible = true;
                    // A sent message or reply shows only its own receiver in a one-entry list,
                    // locked so it cannot be changed.
                    toUserIDItem.DataSource = new[] { forReply ? _messageReply.Receiver : _message.Receiver }.ToList();
                    toUserIDItem.Enabled = false;
                    // Sent messages are read-only unless this is the reply layout.
                    subjectItem.Enabled = forReply;
                    highPriorityItem.Enabled = forReply;
                    contentItem.Enabled = forReply;
                    if (contextItem != null)
                    {
                        string text = GetTextDisplayFromContext(forReply ? _messageReply.Context : _message.Context);
                        contextItem.Visible = contextItem.Enabled = !String.IsNullOrEmpty(text);
                        contextItem.Text = text;
                    }
                    btnReplyItem.Visible = forReply;
                    // While replying the same button reads Cancel, because pressing it again
                    // leaves reply mode.
                    btnReplyItem.Caption = _replyMode ? Resources.CommonTexts_Cancel : Resources.Messages_Reply;
                    // Send shows only for a reply that is actually active, never for a plain sent
                    // message.
                    View.GetNavigationAction(SendAction).Visible = forReply && _replyMode;
                    break;
            }

            // Changes to the descriptors take effect only after each one is pushed back to the
            // view.
            View.UpdateItemProperties(senderItem);
            View.UpdateItemProperties(toUserIDItem);
            View.UpdateItemProperties(subjectItem);
            View.UpdateItemProperties(highPriorityItem);
            View.UpdateItemProperties(contentItem);
            View.UpdateItemProperties(btnReplyItem);
            if (contextItem != null)
            {
                View.UpdateItemProperties(contextItem);
            }

            View.EndUpdateLayout(false);
        }

        /// <summary>
        /// Picks the link label by searching the lowercased context for keywords in a fixed order;
        /// any other non-empty context gets the Unknown label.
        /// </summary>
        private string GetTextDisplayFromContext(string context)
        {
            if (String.IsNullOrEmpty(context))
            {
                return null;
            }

            // The keyword is looked up in _message.Context, not in the context argument; in reply
            // mode both strings are the same because the reply copies the original's Context.
            if (_message.Context.ToLower().Contains("derogationid"))
            {
                return Resources.Message_TapToViewDerogation;
            }
            else 
            if (_message.Context.ToLower().Contains("fridgeid"))
            {
                return Resources.Message_TapToViewAsset;
            }
            else
            if (_message.Context.ToLower().Contains("requestid"))
            {
                return Resources.Message_TapToViewRequest;
            }
            else
            if (_message.Context.ToLower().Contains("pictureno"))
            {
                return Resources.Message_TapToViewPicture;
            }
            return Resources.Assets_Unknown;
        }

        private void HandleReplyToMessage()
        {
            // Each execution toggles, so the same button both starts and cancels a reply.
            _replyMode = !_replyMode;

            if (_replyMode)
            {
                // The original is saved before the reply is built so that the original's pending
                // changes are persisted.
                _message = Message.Save(_message);

                // Any reply left from an earlier toggle is detached and disposed so each reply
                // starts fresh.
                if (_messageReply != null)
                {
                    _messageReply.PropertyChanged -= OnMessagePropertyChanged;
                    DisposeHelper.DisposeAndNullify(ref _messageReply);
                }

                _messageReply = Message.CreateNew();
                _messageReply.UserID = CurrentUserID;
                // The reply goes back to the original sender and carries its Context, so the link
                // still works on the reply.
                _messageReply.ToUserID = _message.UserID;
                _messageReply.Subject = String.Format(Resources.Messages_ReplySubjectFormat, _message.Subject);
                _messageReply.Content = string.Empty;
                _messageReply.Context = _message.Context;

                View.Title = Resources.Messages_ReplyMessage;
                // Sent category with forReply gives an editable reply with a locked receiver.
                UpdateItems(MessageCategories.Sent, true);

                View.DataSource = _messageReply;
                // Subscribed after binding, matching the order used for _message in
                // OnLoadDataAsync.
                _messageReply.PropertyChanged += OnMessagePropertyChanged;

            }
            else
            {
                UpdateTitle();
                // Leaving reply mode restores the layout for the original category; the reply
                // object is kept and disposed later.
                UpdateItems(View.Category);

                View.DataSource = _message;
            }
        }

        private async Task DisplayDerogationFromContext(string linkContext)
        {
            // An empty result means the derogation cannot be shown, so a warning replaces the
            // view.
            var json = await _messageManager.ProvideDerogation(linkContext);
            if (String.IsNullOrEmpty(json))
            {
                await View.ShowWarningAsync(Resources.Messages_CannotAccessDerogation);
                return;
            }
            // The nested view is disposed once its modal display returns.
            using (var derogationView = GetView<IEditDerogationView>())
            {
                derogationView.Derogation = JsonHelper.DeserializeObject<Derogation>(json);
                await View.DisplayPresentationViewAsync(derogationView, PredefinedButtons.OK);
            }
        }

        private async Task DisplayFridgeFromContext(string linkContext)
        {
            int fridgeID;
            // The ID is read from after the first colon up to but not including the last
            // character; for a context such as "{FridgeID:123}" the colon is at 9 and the length
            // 14, so Substring(10, 3) yields "123". If parsing fails, nothing is shown.
            if (Int32.TryParse(linkContext.Substring(linkContext.IndexOf(':') + 1, linkContext.Length - linkContext.IndexOf(':') - 2), out fridgeID))
            {
                using (var fridgeInfoView = GetView<IFridgeInfoView>())
                {
                    fridgeInfoView.SelectedFridgeID = fridgeID;
                    await View.DisplayPresentationViewAsync(fridgeInfoView, PredefinedButtons.OK);
                }
            }
        }

        private async Task DisplayRequestFromContext(string linkContext)
        {
            int requestID;
            // Same parsing as the fridge case: the text after the first colon, minus the final
            // character.
            if (Int32.TryParse(linkContext.Substring(linkContext.IndexOf(':') + 1, linkContext.Length - linkContext.IndexOf(':') - 2), out requestID))
            {
                // The ID is looked up first among install requests; only if none matches are
                // uninstall requests searched.
                AssetRequestBase request = InstallRequest.GetList(
                    (AssetRequestBase.PropertyEquals(nameof(AssetRequestBase.ID), requestID))).FirstOrDefault();
                if (request != null)
                {
                    using (var displayRequestView = GetView<IMakeNewInstallRequestView>())
                    {
                        // The request view is opened read-only and given the loaded request
                        // directly.
                        displayRequestView.AllowEdit = false;
                        displayRequestView.RequestType = request.RequestType;
                        (displayRequestView.Presenter as MakeNewInstallRequestPresenter)?.SetDatasource(request as InstallRequest);
                        await View.DisplayPresentationViewAsync(displayRequestView, PredefinedButtons.OK);
                    }
                }
                else 
                {
                    // When neither install nor uninstall request matches, the method returns
                    // without showing anything.
                    request = UninstallRequest.GetList(
                        (AssetRequestBase.PropertyEquals(nameof(AssetRequestBase.ID), requestID))).FirstOrDefault();
                    if (request != null)
                    {
                        using (var displayRequestView = GetView<IMakeNewUninstallRequestView>())
                        {
                            displayRequestView.AllowUpdate = false;
                            (displayRequestView.Presenter as MakeNewUninstallRequestPresenter)?.SetDatasource(request as UninstallRequest);
                            await View.DisplayPresentationViewAsync(displayRequestView, 
                                PredefinedButtons.OK, PresentationMode.Default);
                        }
                    }
                }
            }
            else
            {
                // Shown only when the ID could not be parsed, not when no request was found.
                await View.ShowNotificationAsync(Resources.CommonTexts_CouldNotRetrieveInformation);
            }
        }

        private async Task DisplayPictureFromContext(string linkContext)
        {
            // The manager's reply is passed to CreatePictureInfo; an empty reply produces a
            // warning instead of a view.
            var json = await _messageManager.ProvidePictureURL(linkContext);
            if (String.IsNullOrEmpty(json))
            {
                await View.ShowWarningAsync(Resources.Messages_CannotAccessPicture);
                return;
            }
            using (var pictureView = GetView<IEditPictureView>())
            {
                // The picture view gets no context info; the picture and its storage options are
                // taken from the current message.
                pictureView.PictureContextInfo = null;
                pictureView.PictureItem = new PictureInfoRowItem(_message.CreatePictureInfo(json));
                pictureView.StorageOptions = _message.GetPictureStorage();
                await View.DisplayPresentationViewAsync(pictureView, PredefinedButtons.OK);
            }
        }

        private async Task DisplayIRPictureFromContext(string linkContext)
        {
            var json = await _messageManager.ProvidePictureURL(linkContext);
            if (String.IsNullOrEmpty(json))
            {
                await View.ShowWarningAsync(Resources.Messages_CannotAccessPicture);
                return;
            }
            using (var pictureView = GetView<IEditIRPictureView>())
            {
                pictureView.PictureContextInfo = null;
                // Same flow as DisplayPictureFromContext, but builds an IR picture set and uses
                // the IR picture view.
                pictureView.PictureItem = new IRPictureInfoRowItem(_message.CreateIRPictureSetInfo(json));
                pictureView.StorageOptions = _message.GetPictureStorage();
                await View.DisplayPresentationViewAsync(pictureView, PredefinedButtons.OK);
            }
        }

        private async Task DisplayLinkFromContext()
        {
            // If the view lock cannot be taken, the tap is ignored, so a second tap cannot open a
            // second link view while one is open.
            if (!AquireViewLock(true))
            {
                return;
            }
            try
            {
                // The link always comes from _message, so in reply mode it uses the original's
                // context.
                string context = _message.Context;
                if (!String.IsNullOrEmpty(context))
                {
                    // The checks run in priority order; irpictureno must come before pictureno
                    // because a context containing the first also contains the second and would
                    // otherwise open the plain picture view.
                    if (context.ToLower().Contains("derogationid"))
                    {
                        await DisplayDerogationFromContext(context);
                    }
                    else 
                    if (context.ToLower().Contains("irpictureno"))
                    {
                        await DisplayIRPictureFromContext(context);
                    }
                    else
                    if (context.ToLower().Contains("pictureno"))
                    {
                        await DisplayPictureFromContext(context);
                    }
                    else
                    if (context.ToLower().Contains("fridgeid"))
                    {
                        await DisplayFridgeFromContext(context);
                    }
                    else
                    if (context.ToLower().Contains("requestid"))
                    {
                        await DisplayRequestFromContext(context);
                    }
                }
            }
            finally
            {
                // The lock is released even when a display method throws.
                ReleaseViewLock();
            }
        }

        #region Event handling of Message properties

        /// <summary>
        /// Shared by _message and _messageReply; the sender argument decides which message's
        /// priority is read.
        /// </summary>
        private void OnMessagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var message = sender as Message;
            if (message != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(Message.HighPriority):
                        var highPriorityItem = View.GetItemProperties<DetailCheckBoxItemDescriptor>(nameof(Message.HighPriority));
                        // The icon follows the priority flag: On when HighPriority is true, Off
                        // when false.
                        highPriorityItem.ImageName = message.HighPriority ? "MessageImportantOn" : "MessageImportantOff";
                        View.UpdateItemProperties(highPriorityItem);
                        break;
                }
            }
        }

		#endregion
    }
}
