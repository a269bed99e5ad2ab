using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using System.Linq;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Represents the uninstall details of fridge.
	/// </summary>
	public class UninstallRequestDetail : TaltedexBusinessObject<UninstallRequestDetail>, IDatabaseObject, IChildBusinessObject<AssetRequestBase>
	{
		/// <summary>
		/// The detail has no key of its own: _id holds the parent request's ID and is written to
		/// the AssetRequestID column.
		/// </summary>
		private int _fridgeID;
		private int? _uninstallReasonID;
		private string _condition;
		private int? _customerID;

		#region Property metadata.
		
		/// <summary>
		/// IDProperty and AssetRequestIDProperty name the same column, so filtering by either
		/// matches the parent request's ID.
		/// </summary>
		public const string IDProperty = "AssetRequestID";
		public const string AssetRequestIDProperty = "AssetRequestID";
		public const string FridgeIDProperty = "FridgeID";
		public const string UninstallReasonIDProperty = "UninstallReasonID";
		public const string ConditionProperty = "Condition";
		public const string CustomerIDProperty = "CustomerID";

		#endregion

		#region Metadata of domain logic constraints

		/// <summary>
		/// Condition is never checked against this limit here, so a longer string reaches the
		/// insert or update as it is.
		/// </summary>
		public const int ConditionMaxLength = 255;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="UninstallRequestDetail"/> class.
		/// </summary>
		protected UninstallRequestDetail()
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="UninstallRequestDetail"/> class from specified object instance.
		/// </summary>
		/// <param name="instance">The instance to be cloned.</param>
		protected UninstallRequestDetail(UninstallRequestDetail instance)
			: base(instance)
		{
			// _id is copied by hand because the clone keys the row by the parent's ID; without it
			// the clone would point at no request.
			_id = instance._id;
			_fridgeID = instance._fridgeID;
			_uninstallReasonID = instance._uninstallReasonID;
			_condition = instance._condition;
			_customerID = instance._customerID;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets the value of ID of parent request.
		/// </summary>
		public int AssetRequestID
		{
			get
			{
				return this._id;
			}
			set
			{
			    if (this._id != value)
			        { 
					    this._id = value;
					    OnPropertyChanged(AssetRequestIDProperty);
				    }
			}
		}

		/// <summary>
		/// Gets or sets the value of Fridge ID.
		/// </summary>
		public int FridgeID
		{
			get
			{
				return this._fridgeID;
			}
			set
			{
				if (this._fridgeID != value)
				{
					this._fridgeID = value;
					OnPropertyChanged(FridgeIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of Uninstall Reason ID.
		/// </summary>
		public int? UninstallReasonID
		{
			get
			{
				return this._uninstallReasonID;
			}
			set
			{
                if (this._uninstallReasonID != value)
                {
                    this._uninstallReasonID = value;
                    OnPropertyChanged(UninstallReasonIDProperty);
                }
            }
		}

		/// <summary>
		/// Gets or sets the value of Condition
		/// </summary>
		public string Condition
		{
			get
			{
				return this._condition;
			}
			set
			{
				if (this._condition != value)
				{
					this._condition = value;
					OnPropertyChanged(ConditionProperty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of Customer ID.
		/// </summary>
		public int? CustomerID
		{
			get
			{
				return this._customerID;
			}
			set
			{
                if (this._customerID != value)
                {
                    this._customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
		}

        /// <summary>
        /// Warehouse has no column in any query here, so it is neither loaded nor saved and keeps
        /// its value only in memory.
        /// </summary>
        public string Warehouse { get; set; }
		#endregion

		#region IChildBusinessObject<AssetRequestBase> Members

		/// <summary>
		/// Sets the parent object of this instance.
		/// </summary>
		/// <param name="parent"></param>
		public void SetParent(AssetRequestBase parent)
		{
			// This copies the parent's ID into _id; later a changed parent ID reaches this object
			// only through another SetParent call.
			this._id = parent.ID;
		}

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			// A parent that is not an UninstallRequest becomes null here, and SetParent then
			// throws when it reads parent.ID.
			SetParent(parent as UninstallRequest);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Creates a new instance of <see cref="UninstallRequestDetail"/> class.
		/// </summary>
		/// <param name="uninstallrequestID">The value of object's identifier.</param>
		/// <returns>A new instance of <see cref="UninstallRequestDetail"/> class.</returns>
		public static UninstallRequestDetail CreateNew(int uninstallrequestID)
		{
			// The object is marked Added and Dirty at once, so the next Save inserts a row under
			// the given request ID.
			UninstallRequestDetail instance = new UninstallRequestDetail
			{
				OriginalState = ObjectState.Added,
				Dirty = true,
				_id = uninstallrequestID
			};
			return instance;
		}

		/// <summary>
		/// Gets a <see cref="UninstallRequestDetail"/> instance by identifier.
		/// </summary>
		/// <param name="id">The value of instance's identifier.</param>
		/// <returns>An instance of the <see cref="UninstallRequestDetail"/> class.</returns>
		public static UninstallRequestDetail GetByID(Int32 id)
		{
			UninstallRequestDetail instance = null;
			IList<DbParameter> parameters = new List<DbParameter>();
			StringBuilder selectQuery = new StringBuilder(GetSelectQuery());
			string whereClause = DataContext.Database.TranslateFilterSpecification
				<UninstallRequestDetail>(PropertyEquals(AssetRequestIDProperty, id), ref parameters);
			// An empty filter adds no WHERE clause, and the first row of the whole table is
			// returned.
			if (!string.IsNullOrEmpty(whereClause))
			{
				selectQuery.AppendFormat(" WHERE {0}", whereClause);
			}
			using (var reader = DataContext.Database.ExecuteReader(
				selectQuery.ToString(), parameters.ToArray()))
			{
				// Only the first matching row is read; null comes back when no row matches.
				if (reader.Read())
				{
					instance = new UninstallRequestDetail();
					instance.Initialize(reader);
				}
			}
			return instance;
		}


		/// <summary>
		/// Gets a list of <see cref="UninstallRequestDetail"/> instances by specified filter.
		/// </summary>
		/// <param name="filterSpecification">A filter specification object used to filter the results.</param>
		/// <returns></returns>
		public static List<UninstallRequestDetail> GetList(IFilterSpecification<UninstallRequestDetail> filterSpecification)
		{
			return TaltedexBusinessObject<UninstallRequestDetail>.GetList(
				filterSpecification, () => new UninstallRequestDetail(), GetSelectQuery);
		}

		/// <summary>
		/// Persists the state of specified instance.
		/// </summary>
		/// <param name="instance">A <see cref="UninstallRequestDetail"/> instance to be saved.</param>
		/// <returns>If object was deleted returns NULL.</returns>
		public static UninstallRequestDetail Save(UninstallRequestDetail instance)
		{
			if (instance.State == ObjectState.None)
			{
				return instance; // Nothing to be saved
			}
			DataContext.Database.SaveBusinessObject(instance,
				null, null, AssetRequestIDProperty);
			// A deleted object comes back as null so the caller drops its reference to a row that
			// no longer exists.
			return (instance.State == ObjectState.Deleted) ? null : instance;
		}

		#endregion

		#region Instance data access methods

		/// <summary>
		/// Initializes the state of current instance with state of specified data record object.
		/// </summary>
		/// <param name="record">The source reader object.</param>
		/// 		
		protected override void Initialize(System.Data.IDataRecord record)
		{
			// Column positions follow GetSelectQuery; changing the column order there breaks these
			// reads.
			_id = record.GetInt32(0);
			_fridgeID = record.GetInt32(1); // Column: FridgeID
			// CustomerID is not selected, so a loaded detail always has a null CustomerID.
			_uninstallReasonID = record.IsDBNull(2) ? (int?)null : record.GetInt32(2); // Column: UninstallReasonID
			_condition = record.IsDBNull(3) ? null : record.GetString(3); // Column: Condition
		}

		/// <summary>
		/// Gets the SQL text used to select records.
		/// </summary>
		/// <returns>The SQL text to select records.</returns>
		protected static string GetSelectQuery()
		{
			return @"SELECT [AssetRequestID], [FridgeID], [UninstallReasonID], [Condition] FROM [_UninstallRequestDetails]";
		}

		/// <summary>
		/// Gets the SQL text to update a record.
		/// </summary>
		/// <returns>The SQL text used to update the record.</returns>
		protected static string GetUpdateQuery()
		{
			// The update never touches FridgeID, so once a row is inserted its fridge stays fixed;
			// _DIRTY = 1 marks the row for synchronization.
			return @"UPDATE [_UninstallRequestDetails] SET [_DIRTY] = 1, [UninstallReasonID] = @UninstallReasonID, [Condition] = @Condition WHERE [AssetRequestID] = @AssetRequestID";
		}

		/// <summary>
		/// Gets the SQL text to insert a new record.
		/// </summary>
		/// <returns>The SQL text to insert the record.</returns>
		protected static string GetInsertQuery()
		{
			return @"INSERT INTO [_UninstallRequestDetails] ([AssetRequestID], [_DIRTY], [FridgeID], [UninstallReasonID], [Condition]) 
                   VALUES (@AssetRequestID, 1, @FridgeID, @UninstallReasonID, @Condition)";
		}

		/// <summary>
		/// Gets the SQL text to delete a record.
		/// </summary>
		/// <returns>The SQL text to delete a record.</returns>
		protected static string GetDeleteQuery()
		{
			return @"DELETE FROM [_UninstallRequestDetails] WHERE [AssetRequestID] = @AssetRequestID";
		}

		/// <summary>
		/// Gets the SQL code to delete the record.
		/// </summary>
		/// <returns>The SQL code to delete the record.</returns>
		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		/// <summary>
		/// Gets the SQL code to insert the record.
		/// </summary>
		/// <returns>The SQL code to insert the record.</returns>
		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		/// <summary>
		/// Gets the SQL code to select a record.
		/// </summary>
		/// <returns>The SQL code to select one record.</returns>
		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		/// <summary>
		/// Gets the SQL code to update the record.
		/// </summary>
		/// <returns>The SQL code to update the record.</returns>
		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		/// <summary>
		/// Gets an array of names of updateable properties.
		/// </summary>
		/// <returns>An array of names of properties.</returns>
		string[] IDatabaseObject.GetUpdateableProperties()
		{
			// These names must match the @ parameters of the insert and update queries.
			return new[]
			{
				AssetRequestIDProperty, 
				FridgeIDProperty, 
				UninstallReasonIDProperty,
				ConditionProperty
			};
		}

		/// <summary>
		/// Gets the value of specified property.
		/// </summary>
		/// <param name="propertyName">The name of the property.</param>
		/// <returns>The value of specified property.</returns>
		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			switch (propertyName)
			{
				// The ID property and AssetRequestID refer to the same value, the parent request's
				// ID.
				case AssetRequestIDProperty: return this.ID;
				case FridgeIDProperty: return this.FridgeID;
				case UninstallReasonIDProperty: return this.UninstallReasonID;
				case ConditionProperty: return this.Condition;
			}
			return base.GetPropertyValue(propertyName);
		}

		#endregion

		#region Clone methods

		/// <summary>
		/// Creates a new instance of <see cref="UninstallRequestDetail"/> class, which is
		/// a clone of current instance.
		/// </summary>
		/// <returns>The new instance of the <see cref="UninstallRequestDetail"/> class.</returns>
		protected override UninstallRequestDetail CreateClone()
		{
			return new UninstallRequestDetail(this);
		}
		#endregion
	}
}
