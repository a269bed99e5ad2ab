/*
 * Presents one offer as a list row over an Offer business object, formatting dates, amounts,
 * status and product count for display. The constructor that takes an Offer looks up the customer
 * and contact names once; the status record is cached and fetched again when the status ID no
 * longer matches. GetCustomSortValue maps formatted columns to raw values. The Feedback and
 * OfferStatusID setters write through to the offer and raise notifications, and UpdateFrom relies
 * on them to copy those two fields.
 */
using System;
using System.ComponentModel;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Offers;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Offers
{
	public class OfferRowItem: RowItem<OfferRowItem, Offer>
	{ 
		#region Constants

		public const string FormattedDateProperty					= "FormattedDate";
		public const string FormattedDateTimeProperty				= "FormattedDateTime";
		public const string FormattedTimeProperty					= "FormattedTime";
		public const string FormattedRequestedOnProperty			= "FormattedRequestedOn";
		public const string FormattedExpirationDateProperty			= "FormattedExpirationDate";
		public const string FormattedValueProperty					= "FormattedValue";
		public const string FormattedVATValueProperty				= "FormattedVATValue";
		public const string FormattedValueWithVATProperty			= "FormattedValueWithVAT";
		public const string OfferStatusProperty						= "OfferStatus";
		public const string OfferStatusIDProperty					= "OfferStatusID";
		public const string FormattedDetailsProperty				= "FormattedDetails";
		public const string CustomerProperty						= "Customer";
		public const string ContactPersonProperty					= "ContactPerson";
		public const string DateProperty							= "Date";
		public const string CommentProperty							= "Comment";
		public const string FeedbackProperty						= "Feedback";
		public const string CreatedByProperty						= "CreatedBy";

		/// <summary>
		/// Limits for comment and feedback text; this class exposes them but does not apply them.
		/// </summary>
		public const int CommentMaxLength							= 255;
		public const int FeedbackMaxLength							= 255;

	
		#endregion

		#region Fields

		OfferStatusInfo				_offerStatusInfo;

		/// <summary>
		/// Set only by Initialize. The parameterless constructor leaves them null, so Customer and
		/// ContactPerson return null for such rows.
		/// </summary>
		string						_contactPersonName;
		string						_customerName;

		#endregion

		#region Constructors

		public OfferRowItem()
		{
		}

		public OfferRowItem(Offer offer) : base(offer) { Initialize(); }
		
		#endregion

		#region Properties

		public string Customer
		{
			get { return _customerName; }
		}

		public string ContactPerson
		{
			get { return _contactPersonName; }
		}

		public string FormattedRequestedOn
		{
			get { return Utilities.FormatShortDate(BusinessObject.RequestedOn); }
		}

		public string FormattedDate
		{
			get { return Utilities.FormatShortDate(Date); }
		}

		public string FormattedDateTime
		{
			get { return Utilities.FormatShortDateAndTime(Date); }
		}

		public string FormattedTime
		{
			get { return Utilities.FormatShortTime(Date); }
		}

		public DateTime Date
		{
			// Last change time when present, otherwise the offer date; date sorting and the
			// presenter's date filters use this value.
			get { return BusinessObject.ChangedOn ?? BusinessObject.OfferDate; }
		}

		public DateTime ShortDate
		{
			// The time part is dropped so that the Today filter can test equality against
			// DateTime.Today.
			get { return Date.Date; }
		}

		public string FormattedExpirationDate
		{
			get { return Utilities.FormatShortDate(BusinessObject.ExpirationDate); }
		}

		public string FormattedValue
		{
			get { return Utilities.FormatCurrencyValue(BusinessObject.Value); }
		}

		public string FormattedVATValue
		{
			get { return Utilities.FormatCurrencyValue(BusinessObject.VATValue); }
		}

		public string FormattedValueWithVAT
		{
			get { return Utilities.FormatCurrencyValue(BusinessObject.Value + BusinessObject.VATValue); }
		}

		private decimal ValueWithVAT
		{
			get { return BusinessObject.Value + BusinessObject.VATValue; }
		}

		public string Comment
		{
			get { return BusinessObject.Comment; }
		}

		public string OfferStatus
		{
			get 
			{ 
				// Fetches the status again when nothing is cached or when the offer's status ID no
				// longer matches the cached record.
				if (_offerStatusInfo == null || _offerStatusInfo.ID != BusinessObject.OfferStatusID)
					_offerStatusInfo = OfferStatusInfo.GetByID(BusinessObject.OfferStatusID);

				return _offerStatusInfo.Name;
			}
		}

		public string CreatedBy
		{
			get { return BusinessObject.CreatedBy; }
		}

		public bool CanBeModified
		{
			// Editable only while the status is Customer and the expiration date is today or
			// later. An expiration at today's midnight still passes, because DateTime.Today has no
			// time part.
			get { return OfferStatusID == (int)OfferStatuses.Customer && BusinessObject.ExpirationDate >= DateTime.Today; }
		}

		public string FormattedDetails
		{
			get {return string.Format("{0} {1}", BusinessObject.DetailsNo, Resources.CommonTexts_ProductPlural); }
		}
		#endregion
	
		#region Bindable properties

		public string Feedback
		{
			get { return BusinessObject.Feedback; }
			set
			{ 
				if (value == BusinessObject.Feedback)
					return;

				BusinessObject.Feedback = value;
				OnPropertyChanged(FeedbackProperty);
			}
		}

		public int OfferStatusID
		{
			get { return BusinessObject.OfferStatusID; }
			set
			{ 
				// The value is passed by reference, so OnPropertyChanging can replace it, and a
				// false result cancels the change.
				if (BusinessObject.OfferStatusID == value || !OnPropertyChanging(OfferStatusIDProperty, ref value))
					return;

				this.BusinessObject.OfferStatusID = value;
				// Clearing the cache makes OfferStatus reload. Both notifications are raised so
				// that the status name shown in the list refreshes too.
				_offerStatusInfo = null;
				OnPropertyChanged(OfferStatusIDProperty);
				OnPropertyChanged(OfferStatusProperty);
			}
		}

		#endregion

		#region Private methods

		private void Initialize()
		{
			_offerStatusInfo	= OfferStatusInfo.GetByID(BusinessObject.OfferStatusID);
			_contactPersonName	= Contact.GetByID(BusinessObject.ContactID).Name;
			_customerName		= CustomerInfo.GetByID(BusinessObject.CustomerID, true).Name;
		}

		#endregion

		#region Methods

		public override object GetCustomSortValue(PropertyDescriptor descriptor)
		{
			switch (descriptor.Name)
			{
				// Date, date-time and time columns all sort by the same Date value.
				case FormattedDateProperty:
				case FormattedDateTimeProperty:
				case FormattedTimeProperty:
					return Date;

				case FormattedExpirationDateProperty:
					return BusinessObject.ExpirationDate;

				case FormattedRequestedOnProperty:
					return BusinessObject.RequestedOn;

				case FormattedValueProperty:
					return BusinessObject.Value;

				case FormattedVATValueProperty:
					return BusinessObject.VATValue;

				case FormattedValueWithVATProperty:
					return ValueWithVAT;

				case OfferStatusProperty:
					return OfferStatus;

				default:
					return base.GetCustomSortValue(descriptor);
			}
		}

		public bool HasChanges()
		{
			// Counts as changed when the offer itself or its detail collection reports changes.
			return this.BusinessObject.State != ObjectState.Unchanged || this.BusinessObject.Details.HasChanges();
		}

		public void UpdateFrom(Offer instance)
		{
			// Going through the setters means equal values are skipped, changes raise
			// notifications, and the status change can still be cancelled by OnPropertyChanging.
			Feedback			= instance.Feedback;
			OfferStatusID		= instance.OfferStatusID;
		}

		#endregion
	}
}
