using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Presenters.Synchronization;
using Utilities = Fenrovo.Taltedex.Business.Common.Utilities;

namespace Fenrovo.Taltedex.Presenters.Messages
{
	public class MessagesPresenter : ListPresenter<Message, MessageRowItem, IMessagesView>
	{
		private readonly IMessageManager _messageManager;
		private readonly IConfigurationService _configurationService;

		private MessageCategories _selectedCategory;
		private bool _showOnlyUnread;

		public const string NavigationActionOnlyUnreadMessages = "OnlyUnreadMessages";
		public const string NavigationActionNewMessage = "NewMessage";
		public const string NavigationActionSyncMessages = "SyncMessages";

		public MessagesPresenter(IMessageManager messageManager, IConfigurationService configurationService)
		{
			_messageManager = messageManager;
			_configurationService = configurationService;
		}

		public override void ConfigureView()
		{
			if (string.IsNullOrEmpty(View.Title))
			{
				View.Title = Resources.CommonTexts_MessagePlural;
			}

			View.NeedsSavingConfirmation = false;

			View.AddTab(new TabInfo(MessageCategories.Inbox.ToString(), Resources.Messages_CategoryInbox) {Tag = MessageCategories.Inbox});
			View.AddTab(new TabInfo(MessageCategories.Sent.ToString(), Resources.Messages_CategorySent) {Tag = MessageCategories.Sent});

			View.AddNavigationActions(new[]
			{
				new NavigationAction(NavigationActionOnlyUnreadMessages, null, imageName: "ActionOnlyUnreadMessages") { Visible = false },
				new NavigationAction(NavigationActionNewMessage, null, imageName: "ActionNewMessage") { AlwaysShown = true, Visible = false },
				new NavigationAction(
					NavigationActionSyncMessages, Resources.Messages_SyncMessages, 
					imageName: "ActionSyncMessages")
				{Visible = false}
			});
		}

		protected override async Task OnBeginLoadViewDataAsync()
		{
			await base.OnBeginLoadViewDataAsync();
		}

		protected override async Task OnEndLoadViewDataAsync()
		{
			View.SelectTab(MessageCategories.Inbox.ToString());

			await Task.CompletedTask;
		}

		protected override async Task OnBeginLoadListDataAsync()
		{
			_selectedCategory = View.SelectedCategory;
			if (_selectedCategory == MessageCategories.Sent)
			{
				// No unread category for sent messages
				_showOnlyUnread = false;
			}

			await base.OnBeginLoadListDataAsync();
		}

		protected override BusinessObjectCollection<MessageRowItem> ProvideListItems()
		{
			if (_selectedCategory == MessageCategories.None)
			{
				return null;
			}

			return CreateBusinessObjectCollection(_messageManager.GetMessages(_selectedCategory, CurrentUserID),
				message => new MessageRowItem(message));
		}

		protected override void ApplyFilterCore()
		{
			if (_showOnlyUnread)
			{
				Items.ApplyFilter(MessageRowItem.PropertyEquals(MessageRowItem.IsReadProperty, false));
			}
			else
			{
				Items.RemoveFilter();
			}
		}

		protected override string FormatFooter(long count)
		{
			return Utilities.FormatCount(count, Resources.CommonTexts_Message,
				Resources.CommonTexts_MessagePlural);
		}

		public override async Task PerformActionAsync(NavigationAction action)
		{
			switch (action.Name)
			{
				case NavigationActionNewMessage:
					{
						await ShowMessageAsync(null);
					}
					break;

				case NavigationActionSyncMessages:
					{
						ISynchronizationView synchroView = GetView<ISynchronizationView>();
						try
						{
							synchroView.SyncOperation = NavigationActionSyncMessages;
							synchroView.AutoStartSync = true;
							if (await View.ShowYesNoQuestionAsync(Resources.Messages_ConfirmSync) == ViewResult.Yes)
							{
								await View.DisplayPresentationViewAsync(synchroView, PredefinedButtons.Save);
								await LoadListDataAsync();
							}
						}
						finally
						{
							if (synchroView != null)
							{
								((IDisposable)synchroView).Dispose();
							}
						}
					}
					break;

				case NavigationActionOnlyUnreadMessages:
					{
						_showOnlyUnread = !_showOnlyUnread;
						await ApplyFilterAsync();
						TabInfo tab = View.GetSelectedTab();
						tab.Title = _showOnlyUnread
							? Resources.Messages_CategoryInboxUnread
							: Resources.Messages_CategoryInbox;
						View.UpdateTab(tab);
						RefreshNavigationActions();
					}
					break;

				default:
					await base.PerformActionAsync(action);
					break;
			}
		}

		public override bool IsDataChanged()
		{
			return View.VerifyReadMessages;
		}

		public override Task<ValidationResult> ValidateDataAsync()
		{
			return Task.FromResult(VerifyReadMessages());
		}

		public void RefreshNavigationActions()
		{
			View.SuppressNavigationActionsChangeNotifications = true;
			if (_selectedCategory == MessageCategories.Inbox)
			{
				View.GetNavigationAction(NavigationActionOnlyUnreadMessages).Visible = true;
				View.GetNavigationAction(NavigationActionOnlyUnreadMessages).Text = _showOnlyUnread
					? Resources.Messages_ViewInbox
					: Resources.Messages_ViewOnlyUnread;
			}
			else
			{
				View.GetNavigationAction(NavigationActionOnlyUnreadMessages).Visible = false;
			}

			View.GetNavigationAction(NavigationActionNewMessage).Visible = _configurationService.Authorization.CanSendMessages();
			View.GetNavigationAction(NavigationActionSyncMessages).Visible = _configurationService.Authorization.CanSyncMessages();
			View.SuppressNavigationActionsChangeNotifications = false;
		}

		public async Task ShowMessageAsync(MessageRowItem messageItem)
		{
			using (var messageView = GetView<IEditMessageView>())
			{
				messageView.Message = messageItem?.BusinessObject;

				messageView.Category = messageItem != null ? View.SelectedCategory : MessageCategories.None;

				PredefinedButtons buttons = PredefinedButtons.Save;

				bool isUnreadedBefore = false;
				if (View.SelectedCategory == MessageCategories.Inbox)
				{
					isUnreadedBefore = messageItem != null && !messageItem.IsRead;
				}

				await View.DisplayPresentationViewAsync(messageView, buttons);
				if (messageView.SavingResult == ViewResult.Yes || isUnreadedBefore)
				{
					await LoadListDataAsync();
				}
			}
		}

		public async Task DeleteMessageAsync(MessageRowItem selectedMessage)
		{
			if (await View.ShowYesNoQuestionAsync(Resources.Messages_ConfirmDelete) == ViewResult.Yes)
			{
				_messageManager.DeleteMessage(selectedMessage.BusinessObject);

				await LoadListDataAsync();
			}
		}

		protected int CurrentUserID
		{
			get { return ApplicationContext.Current.CurrentEmployeeInfo.UserID; }
		}

		private ValidationResult VerifyReadMessages()
		{
			var validationResult = new ValidationResult(true);

			if (Items == null ||
				(View.VerifyReadMessages &&
				 Items.Count(p =>
					 p.BusinessObject.ToUserID == ApplicationContext.Current.CurrentEmployeeInfo.UserID &&
					 !p.BusinessObject.ReadStatus) > 0))
			{
				validationResult.Message = Resources.Messages_UnreadMessagesValidation;
				validationResult.IsValid = false;
			}

			return validationResult;
		}

		public RelayCommand<MessageRowItem> DeleteMessageCommand
		{
			get { return new RelayCommand<MessageRowItem>(async item => await DeleteMessageAsync(item)); }
		}
	}
}
