using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;

namespace Fenrovo.Taltedex.Presenters.Messages
{
    public class MessageRowItem : RowItem<MessageRowItem, Message>
	{
		public const string IsReadProperty = "IsRead";

		public MessageRowItem()
		{
		}

		public MessageRowItem(Message message)
			: base(message)
		{
		}


		public string SenderName
		{
			get { return BusinessObject.Sender?.Name; }
		}

		public string ReceiverName
		{
			get { return BusinessObject.Receiver?.Name; }
		}

		public string FormattedDate
		{
			get { return Business.Common.Utilities.FormatShortDate(BusinessObject.Date, true, friendlyName: false); }
		}

		public string FormattedTime
		{
			get { return Business.Common.Utilities.FormatShortTime(BusinessObject.Date); }
		}

		public string Subject
		{
			get { return BusinessObject.Subject; }
		}

		public string Content
		{
			get { return BusinessObject.Content.ToLF(); }
		}

		public bool IsImportant
		{
			get { return BusinessObject.HighPriority; }
		}

		public bool IsRead
		{
			get { return BusinessObject.ReadStatus; }
		}

		public bool HasContext
		{
			get { return !string.IsNullOrEmpty(BusinessObject.Context); }
		}
	}
}
