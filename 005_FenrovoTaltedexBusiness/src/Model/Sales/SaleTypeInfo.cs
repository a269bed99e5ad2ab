/*
 * A read-only lookup of sale types from _SaleTypes. Each type has a byte ID, a name, a return
 * flag, a document type and a print operation. The ID and Name setters throw through Guard, so
 * values are set only by Initialize. Lookups by SaleType or ReturnType convert the enum to its
 * numeric ID. GetAll filters on the return flag and can leave out delivery notes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	public class SaleTypeInfo : NamedBusinessObject<SaleTypeInfo>
	{
		private Boolean _isReturn;
		private DocumentType _documentType;
		private PrintOperation _printOperation;

		public const String IsReturnProperty = "IsReturn";

		protected SaleTypeInfo()
		{

		}

		public Byte ID
		{
			get
			{
				// The base ID is narrowed to a byte, which matches the GetByte read in Initialize.
				return (Byte)base.ID;
			}
			set
			{
				Fenrovo.CompactFramework.Guard.ThrowReadOnlyProperty("ID");
			}
		}

		public override String Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				Fenrovo.CompactFramework.Guard.ThrowReadOnlyProperty(NameProperty);
			}
		}

		public Boolean IsReturn
		{
			get { return this._isReturn; }
		}

		public DocumentType DocumentType
		{
			get { return this._documentType; }
		}

		public PrintOperation PrintOperation
		{
			get { return this._printOperation; }
		}


		/// <summary>
		/// An ID of 0 maps to Order without touching the database. Any other ID is loaded and
		/// classed as Return or Sale from its IsReturn flag.
		/// </summary>
		public static Operation GetOperation(Byte saleTypeID)
		{
			if (saleTypeID == 0)
				return Operation.Order;
			else
			{
				SaleTypeInfo saleTypeInfo = GetByID(saleTypeID);
				return saleTypeInfo.IsReturn ? Operation.Return : Operation.Sale;
			}
		}

		public static SaleTypeInfo GetBySaleType(SaleType saleType)
		{
			return GetByID(Convert.ToInt32(saleType));
		}

		public static SaleTypeInfo GetByReturnType(ReturnType returnType)
		{
			return GetByID(Convert.ToInt32(returnType));
		}

		public static List<SaleTypeInfo> GetAll(Boolean returns, Boolean includeDeliveryNotes = true)
		{
			// The IsReturn property is filtered against the Return column.
			IFilterSpecification<SaleTypeInfo> filter = PropertyEquals(IsReturnProperty, "Return", returns);
			if (!includeDeliveryNotes)
				filter = filter.And(PropertyNotEquals("ID", returns ? Convert.ToByte(ReturnType.DeliveryNote) : Convert.ToByte(SaleType.DeliveryNote)));

			return GetList(filter, new PropertySortDescriptor(NameProperty));
		}
		public static List<SaleTypeInfo> GetList(IFilterSpecification<SaleTypeInfo> filterSpecification, PropertySortDescriptor sortDescriptor)
		{
			// A null sort descriptor passes a null sort list, so the rows come back unsorted.
			IEnumerable<PropertySortDescriptor> sortDescriptors = null;
			if (sortDescriptor != null)
				sortDescriptors = new PropertySortDescriptor[] { sortDescriptor };

			return GetList(filterSpecification, () => new SaleTypeInfo(), GetSelectQuery, sortDescriptors);
		}
		public static SaleTypeInfo GetByID(Int32 id)
		{
			return GetByID(id, () => new SaleTypeInfo(), GetSelectQuery, true);
		}

		/// <summary>
		/// The positions follow GetSelectQuery. DocumentTypeID and PrintOperationID are read as
		/// bytes and cast to their enums without a range check.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			this._dirty = record.GetBoolean(0);
			this._id = record.GetByte(1);
			this._name = record.GetString(2);
			this._isReturn = record.GetBoolean(3);
			this._documentType = (DocumentType)record.GetByte(4);
			this._printOperation = (PrintOperation)record.GetByte(5);
		}

		private static String GetSelectQuery()
		{
			return "SELECT [_Dirty], [ID], [Name], [Return], [DocumentTypeID], [PrintOperationID] FROM [_SaleTypes]";
		}
	}
}
