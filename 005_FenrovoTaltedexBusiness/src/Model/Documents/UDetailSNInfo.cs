/*
 * Stores one serial number belonging to a detail record as a child business object with its own
 * ID, kept in the _UDetailSNInfo table. The SerialNumber setter checks for null and for the
 * 25-character limit and records the result as a property error. Rows are read by ID or by parent
 * detail through GetSelectQuery and Initialize. Save obtains new IDs from DbCounter and returns a
 * freshly reloaded copy. SetParent copies the parent's ID into UDetailID, which is how the owning
 * collection ties its items to their detail.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;

using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
	/// <summary>
	/// Unlike the promotion link, rows here are keyed by their own ID, so one detail can own many
	/// serial numbers.
	/// </summary>
	public class UDetailSNInfo : TaltedexBusinessObject<UDetailSNInfo>, IDatabaseObject, IChildBusinessObject<UDetail>
	{
		private int _uDetailID;
		private string _serialNumber;

		public const string UDetailIDProperty = "UDetailID";
		public const string SerialNumberProperty = "SerialNumber";

		/// <summary>
		/// The SerialNumber setter enforces this limit.
		/// </summary>
		public const int SerialNumberMaxLength = 25;

		#region Constructors

		protected UDetailSNInfo()
		{
		}

		protected UDetailSNInfo(UDetailSNInfo instance)
			: base(instance)
		{
			this._uDetailID = instance._uDetailID;
			// Reads through the property getter, which returns the same backing field.
			this._serialNumber = instance.SerialNumber;
		}

		#endregion

		#region Properties

		public int UDetailID
		{
			get { return this._uDetailID; }
			// The setter is protected, so outside code sets UDetailID through SetParent.
			protected set
			{
				if (this._uDetailID != value && base.OnPropertyChanging(UDetailIDProperty, ref value))
				{
					this._uDetailID = value;

					base.OnPropertyChanged(UDetailIDProperty);
				}
			}
		}

		public string SerialNumber
		{
			get { return this._serialNumber; }
			set
			{
				// String inequality compares contents, so assigning an equal string does nothing.
				if (this._serialNumber != value && base.OnPropertyChanging(SerialNumberProperty, ref value))
				{
					this._serialNumber = value;

					// A null value gets the mandatory-property error and a value longer than 25
					// characters gets the length error. Otherwise the error is cleared with an
					// empty string, so an empty serial number passes this check. The value is
					// stored before validation either way.
					if (this._serialNumber == null)
					{
						SetPropertyError(SerialNumberProperty, string.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(SerialNumberProperty)));
					}
					else if (this._serialNumber.Length > SerialNumberMaxLength)
					{
						SetPropertyError(SerialNumberProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(SerialNumberProperty), SerialNumberMaxLength));
					}
					else
					{
						SetPropertyError(SerialNumberProperty, string.Empty);
					}

					base.OnPropertyChanged(SerialNumberProperty);
				}
			}
		}

		#endregion

		#region ITaltedexBusinessObject members

		protected override UDetailSNInfo CreateClone()
		{
			return new UDetailSNInfo(this);
		}

		#endregion

		#region Object overrides

		public override string ToString()
		{
			return string.Format("ID={0}; UDetailID={1}; SerialNumber={2}", ID, UDetailID, SerialNumber);
		}

		#endregion

		#region Static methods

		public static UDetailSNInfo CreateNew()
		{
			return new UDetailSNInfo
						{
							OriginalState = ObjectState.ToBeCreated,
							Dirty = true
						};
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
		public static UDetailSNInfo GetByID(int id)
		{
			// Looks the row up by ID using the same select query and row factory as the filter
			// methods.
			return GetByID(id, () => new UDetailSNInfo(), GetSelectQuery, false);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
		public static BindingList<UDetailSNInfo> GetByUDetailID(int uDetailID)
		{
			// Returns every serial number row whose UDetailID matches, as a BindingList.
			return GetByFilter(PropertyEquals(UDetailIDProperty, uDetailID));
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
		public static BindingList<UDetailSNInfo> GetByFilter(IFilterSpecification<UDetailSNInfo> filterSpecification)
		{
			var result = GetByFilter(filterSpecification, () => new UDetailSNInfo(), GetSelectQuery);

			return result;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
		public static UDetailSNInfo Save(UDetailSNInfo instance)
		{
			// An unchanged object is returned as-is without a database call.
			if (instance.State == ObjectState.Unchanged)
			{
				return instance;
			}

			// Passes DbCounter's next-value function so that a new identifier can be generated for
			// inserted rows.
			var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

			// When an ID comes back, the row is re-read by that ID, so the caller gets a new
			// instance rather than the one passed in; a null ID returns null.
			return id == null ? null : GetByID(id.Value);
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Column order must match the positional reads in Initialize, indices 0 to 3.
		/// </summary>
		private static string GetSelectQuery()
		{
			return "SELECT [_DIRTY], [ID], [" + UDetailIDProperty + "], [" +
				SerialNumberProperty + "] FROM [_UDetailSNInfo]";
		}

		private static string GetUpdateQuery()
		{
			return "UPDATE [_UDetailSNInfo] SET [_DIRTY] = @Dirty, [" +
				UDetailIDProperty + "] = @" + UDetailIDProperty + ", [" +
				SerialNumberProperty + "] = @" + SerialNumberProperty + " WHERE [ID] = @ID";
		}

		private static string GetInsertQuery()
		{
			return "INSERT INTO [_UDetailSNInfo] ([_DIRTY], [ID], [" + UDetailIDProperty + "], [" +
				SerialNumberProperty + "]) VALUES (@Dirty, @ID, @" + UDetailIDProperty + ", @" +
				SerialNumberProperty + ")";
		}

		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_UDetailSNInfo] WHERE [ID] = @ID";
		}

		#endregion

		#region ITaltedexBusinessObject members

		/// <summary>
		/// Fills the fields directly without going through the SerialNumber setter, so loaded rows
		/// are not validated and no errors are recorded.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
            _dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_uDetailID = record.GetInt32(2);
			_serialNumber = record.GetString(3);
		}

		#endregion

		#region Explicit IDatabaseObject members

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
			// "ID" is a literal here because the class defines no constant for the base ID
			// property.
			return new[] { DirtyProperty, "ID", UDetailIDProperty, SerialNumberProperty };
		}
		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty:
					return this.Dirty;
				case "ID":
					return this.ID;
				case UDetailIDProperty:
					return this.UDetailID;
				case SerialNumberProperty:
					return this.SerialNumber;
				default:
					return this.GetPropertyValue(propertyName);
			}
		}

		#endregion

		#region IChildBusinessObject

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Not possible at this time.")]
		public void SetParent(UDetail parent)
		{
			// A null parent throws NullReferenceException when ID is read.
			this.UDetailID = ((UDetail)parent).ID;
		}

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			// The as-cast yields null for any parent that is not a UDetail, so such a call throws
			// in SetParent(UDetail).
			this.SetParent(parent as UDetail);
		}

		#endregion
	}
}
