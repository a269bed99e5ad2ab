/*
 * Represents a read-only payment mode loaded from the [_PaymentModes] table, with its byte-sized
 * properties mask exposed as boolean flag checks. Fields are filled either by Initialize, which
 * reads columns in GetSelectQuery's order, or by OnReadJson; the ID and Name setters refuse
 * assignment. GetByID and GetList pass a factory and the select query to the base loaders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Business.Model.Receipts
{
	public class PaymentModeInfo : NamedBusinessObject<PaymentModeInfo>
	{
		protected PaymentModeInfo()
		{
		}

		public override int ID
		{
			get { return base.ID; }
			set { Guard.ThrowReadOnlyProperty("ID"); }
		}

		public override string Name
		{
			get { return base.Name; }
			set { Guard.ThrowReadOnlyProperty(NameProperty); }
		}

		private PaymentModeProperties _propertiesMask;
		public const string PropertiesMaskProperty = "PropertiesMask";
		/// <summary>
		/// The setter is protected and raises a change notification only when the mask actually
		/// changes.
		/// </summary>
		public PaymentModeProperties PropertiesMask
		{
			get { return _propertiesMask; }
			protected set
			{
				if (_propertiesMask != value)
				{
					_propertiesMask = value;
					OnPropertyChanged(PropertiesMaskProperty);
				}
			}
		}

		public bool IsTradeEffect
		{
			// A check is true only when every bit of the flag is set. With a mask of Cash combined
			// with TradeEffect, IsCash and IsTradeEffect are true and IsMandatorySeries is false.
			// HasFlag in IsMandatoryIssueDate performs the same test.
			get { return (this.PropertiesMask & PaymentModeProperties.TradeEffect) == PaymentModeProperties.TradeEffect; }
		}

		public bool IsCash
		{
			get { return (this.PropertiesMask & PaymentModeProperties.Cash) == PaymentModeProperties.Cash; }
		}

		public bool IsMandatoryDueDate
		{
			get { return (this.PropertiesMask & PaymentModeProperties.MandatoryDueDate) == PaymentModeProperties.MandatoryDueDate; }
		}

		public bool IsMandatoryIssueDate
		{
			get { return this.PropertiesMask.HasFlag(PaymentModeProperties.MandatoryIssueDate); }
		}

		public bool IsSeriesFromRange
		{
			get { return (this.PropertiesMask & PaymentModeProperties.SeriesFromRange) == PaymentModeProperties.SeriesFromRange; }
		}

		public bool IsMandatorySeries
		{
			get { return (this.PropertiesMask & PaymentModeProperties.MandatorySeries) == PaymentModeProperties.MandatorySeries; }
		}

		private DocumentType _documentType;
		public const string DocumentTypeProperty = "DocumentType";
		public DocumentType DocumentType
		{
			get { return _documentType; }
			protected set
			{
				if (_documentType != value)
				{
					_documentType = value;
					OnPropertyChanged(DocumentTypeProperty);
				}
			}
		}

		#region Object Members

		public override string ToString()
		{
			return this.Name;
		}

		#endregion

		#region Json

		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);
			// Each field is written alongside the value treated as its default: no flags for the
			// mask, Unspecified for the document type.
			writer.WritePropertyValue("_propertiesMask", _propertiesMask, default(PaymentModeProperties));
			writer.WritePropertyValue("_documentType", _documentType, DocumentType.Unspecified);
		}

		/// <summary>
		/// Names not handled here fall through to the base reader for the inherited fields.
		/// </summary>
		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case "_propertiesMask":
					reader.ReadPropertyValue(ref _propertiesMask);
					break;
				case "_documentType":
					reader.ReadPropertyValue(ref _documentType);
					break;
				default:
					base.OnReadJson(reader, currentProperty);
					break;
			}
		}

		#endregion

		#region Static Methods

		public static PaymentModeInfo GetByID(int id)
		{
			return GetByID(id, () => new PaymentModeInfo(), () => GetSelectQuery(), true);
		}

		public static List<PaymentModeInfo> GetList(IFilterSpecification<PaymentModeInfo> filterSpecification, PropertySortDescriptor sortDescriptor)
		{
			IEnumerable<PropertySortDescriptor> sortDescriptors = null;
			// A single sort descriptor is wrapped in an array; a null one is passed on as a null
			// sequence.
			if (sortDescriptor != null)
				sortDescriptors = new[] { sortDescriptor };

			return GetList(filterSpecification, () => new PaymentModeInfo(), () => GetSelectQuery(), sortDescriptors);
		}

		public static IFilterSpecification<PaymentModeInfo> GetDocumentTypeFilter(DocumentType documentType)
		{
			// Converts the enum to a byte because DocumentTypeID is stored as a byte, as
			// Initialize reads it. An enum value above 255 makes Convert.ToByte throw
			// OverflowException.
			return BusinessObjectBase<PaymentModeInfo>.PropertyEquals(DocumentTypeProperty, "DocumentTypeID", Convert.ToByte(documentType));
		}

		private static string GetSelectQuery()
		{
			return "SELECT [_Dirty], [ID], [Name], [PropertiesMask], [DocumentTypeID], [StatusMask] FROM [_PaymentModes]";
		}

		#endregion

		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_name = record.GetString(2);
			_propertiesMask = (PaymentModeProperties)record.GetByte(3);
			// A null DocumentTypeID becomes the default DocumentType instead of failing in
			// GetByte.
			_documentType = record.IsDBNull(4) ? default(DocumentType) : (DocumentType)record.GetByte(4);
			_statusMask = (StatusMaskFlags)record.GetByte(5);
		}
	}
}
