/*
 * Serial numbers recorded against a sale detail, stored in _SaleDetailSNInfo. A row is identified
 * by the pair of SaleDetailID and SerialNumber, and the update and delete queries filter on both.
 * SaleDetailSNInfoCollection holds these items for one SaleDetail. SetParent copies the parent's
 * ID into an item, and the collection saves each item through Save. Unfinished items are read from
 * _UDetailSNInfo with UDetailID aliased to SaleDetailID, so Initialize works for both tables.
 */
using System;
using System.ComponentModel;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using System.Data;
using Fenrovo.Taltedex.Business.Data;
using System.Data.Common;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	public class SaleDetailSNInfo : TaltedexBusinessObject<SaleDetailSNInfo>, IDatabaseObject, IChildBusinessObject<SaleDetail>
	{
		private Int32 _saleDetailID;
		private String _serialNumber;
		private Boolean _isUnfinished;

		public const String SaleDetailIDProperty = "SaleDetailID";
		public const String SerialNumberProperty = "SerialNumber";
		public const int SerialNumberMaxLength = 25;

		protected SaleDetailSNInfo()
		{

		}
		/// <summary>
		/// The serial number is copied through its getter, which returns the field unchanged. The
		/// unfinished flag is also carried over to the clone.
		/// </summary>
		protected SaleDetailSNInfo(SaleDetailSNInfo instance)
			: base(instance)
		{

			this._saleDetailID = instance._saleDetailID;
			this._serialNumber = instance.SerialNumber;
			this._isUnfinished = instance._isUnfinished;
		}

		public Int32 SaleDetailID
		{
			get { return this._saleDetailID; }
			protected set
			{
				Int32 newValue = value;
				if (_saleDetailID != newValue && OnPropertyChanging(SaleDetailIDProperty, ref newValue))
				{
					this._saleDetailID = newValue;
					OnPropertyChanged(SaleDetailIDProperty);
				}
			}
		}

		public String SerialNumber
		{
			get { return this._serialNumber; }
			set
			{
				String newValue = value;
				// The new value is stored even when it fails validation, and only an error is
				// recorded. Null gives a mandatory-field error. A 26-character value exceeds
				// SerialNumberMaxLength of 25 and gives a length error. Any other value clears the
				// error with an empty string.
				if (this._serialNumber != newValue && OnPropertyChanging(SerialNumberProperty, ref newValue))
				{
					this._serialNumber = newValue;
					if (_serialNumber == null)
						SetPropertyError(SerialNumberProperty, String.Format(Business.Properties.Resources.BusinessObject_MandatoryProperty, GetFriendlyName(SerialNumberProperty)));
					else if (_serialNumber.Length > SerialNumberMaxLength)
						SetPropertyError(SerialNumberProperty, String.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(SerialNumberProperty), SerialNumberMaxLength));
					else
						SetPropertyError(SerialNumberProperty, String.Empty);

					OnPropertyChanged(SerialNumberProperty);
				}
			}
		}

		public Boolean IsUnfinished
		{
			get { return this._isUnfinished; }
		}


		protected override SaleDetailSNInfo CreateClone()
		{
			return new SaleDetailSNInfo(this);
		}

		#region IChildBusinessObject Members

		public void SetParent(SaleDetail parent)
		{
			// A null parent throws a NullReferenceException when its ID is read.
			this.SaleDetailID = parent.ID;
		}

		#endregion

		#region IChildBusinessObject Members

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			// If parent is not a SaleDetail, the as cast gives null, which makes the call above
			// throw.
			SetParent(parent as SaleDetail);
		}

		#endregion

		public static SaleDetailSNInfo GenerateFrom(UDetailSNInfo uItem)
		{
			// SaleDetailID is left at 0. It gets its value only when SetParent is called.
			var instance = new SaleDetailSNInfo
							{
								OriginalState = ObjectState.New,
								Dirty = true,
								SerialNumber = uItem.SerialNumber
							};

			return instance;
		}

		public static BindingList<SaleDetailSNInfo> GetByFilter(IFilterSpecification<SaleDetailSNInfo> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new SaleDetailSNInfo(), GetSelectQuery);
		}

		public static BindingList<SaleDetailSNInfo> GetBySaleDetailID(int saleDetailID)
		{
			var filterSpecification = PropertyEquals(SaleDetailIDProperty, saleDetailID);
			return GetByFilter(filterSpecification);
		}

		public static BindingList<SaleDetailSNInfo> GetUnfinishedByUDetailID(int uDetailID)
		{
			var list = new BindingList<SaleDetailSNInfo>();
			var query = String.Format("{0} WHERE [UDetailID] = @uDetailID", GetUnfinishedSelectQuery());

			using (var reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
				while (reader.Read())
				{
					// Every matching row becomes an item marked unfinished. The list is empty when
					// there are no rows.
					var item = new SaleDetailSNInfo { _isUnfinished = true };
					item.Initialize(reader);
					list.Add(item);
				}

			return list;
		}

		public static SaleDetailSNInfo Save(SaleDetailSNInfo instance)
		{
			ObjectState originalState = instance.State;
			if (originalState == ObjectState.Clean)
				return instance;

			// Both key property names are passed, matching the two-column WHERE clause in the
			// update and delete queries.
			DataContext.Database.SaveBusinessObject<SaleDetailSNInfo, int>(instance, null, SaleDetailIDProperty, SerialNumberProperty);
			return originalState != ObjectState.Deleted ? instance : null;
		}

		private static String GetSelectQuery()
		{
			return "SELECT [_DIRTY], [SaleDetailID], [SerialNumber] FROM [_SaleDetailSNInfo]";
		}

		private static String GetUpdateQuery()
		{
			// Only the dirty flag is written. The two key columns identify the row and are not
			// changed by an update.
			return "UPDATE [_SaleDetailSNInfo] " +
					"SET [_DIRTY] = @Dirty " +
				"WHERE [SaleDetailID] = @SaleDetailID " +
				"AND [SerialNumber] = @SerialNumber";
		}

		private static String GetInsertQuery()
		{
			return "INSERT INTO [_SaleDetailSNInfo] ([_DIRTY], [SaleDetailID], [SerialNumber]) " +
					"VALUES (@Dirty, @SaleDetailID, @SerialNumber)";
		}

		private static String GetDeleteQuery()
		{
			return "DELETE FROM [_SaleDetailSNInfo] " +
				"WHERE [SaleDetailID] = @SaleDetailID " +
				"AND [SerialNumber] = @SerialNumber";
		}

		private static String GetUnfinishedSelectQuery()
		{
			return "SELECT [_DIRTY], [UDetailID] AS [SaleDetailID], [SerialNumber] " +
					"FROM [_UDetailSNInfo]";
		}

		#region Overrides

		/// <summary>
		/// Both select queries share the column positions dirty, SaleDetailID, SerialNumber.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			this._dirty = record.GetBoolean(0);
			this._saleDetailID = record.GetInt32(1);
			this._serialNumber = record.GetString(2);
		}

		#endregion

		#region IDatabaseObject Members

		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return new[]
					{
						DirtyProperty,
						SaleDetailIDProperty,
						SerialNumberProperty
					};
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case SaleDetailIDProperty:
					return SaleDetailID;
				case SerialNumberProperty:
					return SerialNumber;
			}

			return GetPropertyValue(propertyName);
		}

		#endregion

	}

	#region Collections

	/// <summary>
	/// Holds the serial numbers of one SaleDetail. SaveItem delegates to SaleDetailSNInfo.Save.
	/// DeepClone clones the items but keeps the same parent.
	/// </summary>
	public class SaleDetailSNInfoCollection : TaltedexBusinessObjectCollection<SaleDetail, SaleDetailSNInfo>, IDeepCloneable<SaleDetailSNInfoCollection>
	{
		public SaleDetailSNInfoCollection(SaleDetail saleDetail)
			: base(saleDetail)
		{

		}
		public SaleDetailSNInfoCollection(SaleDetail saleDetail, BindingList<SaleDetailSNInfo> items)
			: base(saleDetail, items)
		{

		}

		protected override SaleDetailSNInfo SaveItem(SaleDetailSNInfo item)
		{
			return SaleDetailSNInfo.Save(item);
		}

		#region IDeepCloneable<SaleDetailSNInfoCollection> Members

		public SaleDetailSNInfoCollection DeepClone()
		{
			return new SaleDetailSNInfoCollection(this._parent, InnerList.DeepClone() as BindingList<SaleDetailSNInfo>);
		}

		#endregion
	}

	#endregion
}
