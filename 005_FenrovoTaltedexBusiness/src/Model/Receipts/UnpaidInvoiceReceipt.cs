/*
 * Holds one receipt recorded against an unpaid invoice, read from the [_UnpaidInvoiceReceipts]
 * table or from JSON. Initialize and CreateFromRecord expect the eight columns in GetSelectQuery's
 * order, and GetByUnpaidInvoice filters that query by invoice link ID. The payment mode is kept as
 * an ID with a PaymentModeInfo cached beside it and loaded on demand. The setters only store
 * values and raise no change notifications.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
	public class UnpaidInvoiceReceipt : TaltedexBusinessObject<UnpaidInvoiceReceipt>
	{
		private string _unpaidInvoiceLinkID;
		private string _receiptLinkID;
		private int _paymentModeID;
		private string _series;
		private DateTime _receiptDate;
		private DateTime? _dueDate;
		private decimal _value;
		private decimal _totalValue;
		private PaymentModeInfo _paymentMode;

		protected UnpaidInvoiceReceipt()
		{
		}

		/// <summary>
		/// Copies every field, including the cached PaymentModeInfo reference, so the copy and the
		/// source share one payment mode object until either reloads it.
		/// </summary>
		protected UnpaidInvoiceReceipt(UnpaidInvoiceReceipt instance)
			:base(instance)
		{
			this._unpaidInvoiceLinkID = instance._unpaidInvoiceLinkID;
			this._receiptLinkID = instance._receiptLinkID;
			this._paymentModeID = instance._paymentModeID;
			this._series = instance._series;
			this._receiptDate = instance._receiptDate;
			this._dueDate = instance._dueDate;
			this._value = instance._value;
			this._totalValue = instance._totalValue;
			this._paymentMode = instance._paymentMode;
		}

		/// <summary>
		/// Used as the property name in the filter built by GetByUnpaidInvoice.
		/// </summary>
		private const string UnpaidInvoiceLinkIDProperty = "UnpaidInvoiceLinkID";

		[JsonProperty]
		public string UnpaidInvoiceLinkID
		{
			get { return _unpaidInvoiceLinkID; }
			set
			{
				if (_unpaidInvoiceLinkID != value)
				{
					_unpaidInvoiceLinkID = value;
				}
			}
		}

		[JsonProperty]
		public string ReceiptLinkID
		{
			get { return _receiptLinkID; }
			set
			{
				if (_receiptLinkID != value)
				{
					_receiptLinkID = value;
				}
			}
		}

		[JsonProperty]
		public int PaymentModeID
		{
			get { return _paymentModeID; }
			set
			{
				// Clearing the cached mode when the ID changes makes the next PaymentMode read
				// load the mode for the new ID.
				if (_paymentModeID != value)
				{
					_paymentMode = null;
					_paymentModeID = value;
				}
			}
		}

		public PaymentModeInfo PaymentMode
		{
			get
			{
				// Loads through PaymentModeInfo.GetByID on first read and keeps the result until
				// PaymentModeID changes or PaymentMode is assigned.
				if (_paymentMode == null)
				{
					_paymentMode = PaymentModeInfo.GetByID(PaymentModeID);
				}

				return _paymentMode;
			}
			set
			{
				_paymentMode = value;
				// A non-null mode also updates the ID. Assigning null clears the cache but keeps
				// the old ID, so the next read reloads the mode for that ID.
				if (_paymentMode != null)
					_paymentModeID = _paymentMode.ID;
			}
		}

		[JsonProperty]
		public string Series
		{
			get { return _series; }
			set
			{
				if (_series != value)
				{
					_series = value;
				}
			}
		}

		[JsonProperty]
		public DateTime ReceiptDate
		{
			get { return _receiptDate; }
			set
			{
				if (_receiptDate != value)
				{
					_receiptDate = value;
				}
			}
		}

		[JsonProperty]
		public DateTime? DueDate
		{
			get { return _dueDate; }
			set
			{
				if (_dueDate != value)
				{
					_dueDate = value;
				}
			}
		}

		[JsonProperty]
		public decimal Value
		{
			get { return _value; }
			set
			{
				if (_value != value)
				{
					_value = value;
				}
			}
		}

		[JsonProperty]
		public decimal TotalValue
		{
			get { return _totalValue; }
			set
			{
				if (_totalValue != value)
				{
					_totalValue = value;
				}
			}
		}

		/// <summary>
		/// Builds an instance straight from a data record, so the record must follow
		/// GetSelectQuery's column order.
		/// </summary>
		public static UnpaidInvoiceReceipt CreateFromRecord(IDataRecord record)
		{
			var unpaidInvoiceReceipt = new UnpaidInvoiceReceipt();
			unpaidInvoiceReceipt.Initialize(record);
			return unpaidInvoiceReceipt;
		}

		protected override void Initialize(IDataRecord record)
		{
			_unpaidInvoiceLinkID = record.GetString(0);
			_receiptLinkID = record.GetString(1);
			_paymentModeID = record.GetInt32(2);
			_series = record.GetString(3);
			_receiptDate = record.GetDateTime(4);
			// DueDate is the only column read with a null check; the other columns must hold
			// values.
			_dueDate = record.IsDBNull(5) ? (DateTime?)null : record.GetDateTime(5);
			_value = record.GetDecimal(6);
			_totalValue = record.GetDecimal(7);
		}

		public static List<UnpaidInvoiceReceipt> GetList(IFilterSpecification<UnpaidInvoiceReceipt> filterSpecification = null)
		{
			return GetList(filterSpecification, () => new UnpaidInvoiceReceipt(), () => GetSelectQuery());
		}

		public static List<UnpaidInvoiceReceipt> GetByUnpaidInvoice(string linkID)
		{
			return GetList(PropertyEquals(UnpaidInvoiceLinkIDProperty, linkID));
		}


		public static string GetSelectQuery()
		{
			return "SELECT [UnpaidInvoiceLinkID], [ReceiptLinkID], [PaymentModeID], [Series], [ReceiptDate], [DueDate], [Value], [TotalValue] FROM [_UnpaidInvoiceReceipts]";
		}

		#region JSon

		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);

			// Each field is written with the value treated as its default: null for strings and
			// the nullable due date, 0 for the mode ID, DateTime.MinValue for the receipt date and
			// zero for the amounts.
			writer.WritePropertyValue("_unpaidInvoiceLinkID", _unpaidInvoiceLinkID, null);
			writer.WritePropertyValue("_receiptLinkID", _receiptLinkID, null);
			writer.WritePropertyValue("_paymentModeID", _paymentModeID, 0);
			writer.WritePropertyValue("_series", _series, null);
			writer.WritePropertyValue("_receiptDate", _receiptDate, DateTime.MinValue);
			writer.WritePropertyValue("_dueDate", _dueDate, null);
			writer.WritePropertyValue("_value", _value, decimal.Zero);
			writer.WritePropertyValue("_totalValue", _totalValue, decimal.Zero);
		}

		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			// Rewrites incoming names to the private field spelling, so "paymentModeId" becomes
			// "_paymentModeId" and then "_paymentModeID". The match is case-sensitive:
			// "PaymentModeID" becomes "_PaymentModeID" and reaches the base reader under that
			// rewritten name.
			if (!currentProperty.StartsWith("_"))
				currentProperty = "_" + currentProperty;

			if (currentProperty.EndsWith("Id"))
				currentProperty = currentProperty.Replace("Id", "ID");

			switch (currentProperty)
			{
				case "_unpaidInvoiceLinkID":
					reader.ReadPropertyValue(ref _unpaidInvoiceLinkID);
					break;
				case "_receiptLinkID":
					reader.ReadPropertyValue(ref _receiptLinkID);
					break;
				case "_paymentModeID":
					reader.ReadPropertyValue(ref _paymentModeID);
					break;
				case "_series":
					reader.ReadPropertyValue(ref _series);
					break;
				case "_receiptDate":
					reader.ReadPropertyValue(ref _receiptDate);
					break;
				case "_dueDate":
					reader.ReadPropertyValue(ref _dueDate);
					break;
				case "_value":
					reader.ReadPropertyValue(ref _value);
					break;
				case "_totalValue":
					reader.ReadPropertyValue(ref _totalValue);
					break;
				default:
					base.OnReadJson(reader, currentProperty);
					break;
			}
		}

		#endregion
	}
}
