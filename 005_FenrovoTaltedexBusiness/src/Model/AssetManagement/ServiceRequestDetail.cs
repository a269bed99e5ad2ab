using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using System.Linq;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Represents the service details of fridge: the malfunction type and a free comment.
	/// </summary>
	public class ServiceRequestDetail : TaltedexBusinessObject<ServiceRequestDetail>, IDatabaseObject, IChildBusinessObject<AssetRequestBase>
	{
		/// <summary>
		/// The detail has no key of its own: _id holds the parent request's ID and is written to
		/// the AssetRequestID column.
		/// </summary>
		private int _fridgeID;
		private int? _malfunctionTypeID;
		private string _otherInfo;

		#region Property metadata.
		
		/// <summary>
		/// IDProperty and AssetRequestIDProperty name the same column, so filtering by either
		/// matches the parent request's ID.
		/// </summary>
		public const string IDProperty = "AssetRequestID";
		public const string AssetRequestIDProperty = "AssetRequestID";
		public const string FridgeIDProperty = "FridgeID";
		public const string MalfunctionTypeIDProperty = "MalfunctionTypeID";
		public const string OtherInfoProperty = "OtherInfo";

		#endregion

		#region Metadata of domain logic constraints

		/// <summary>
		/// OtherInfo is never checked against this limit here, so a longer string reaches the
		/// insert or update as it is.
		/// </summary>
		public const int OtherInfoMaxLength = 255;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="ServiceRequestDetail"/> class.
		/// </summary>
		protected ServiceRequestDetail()
		{
		}

		/// <summary>
		/// Creates a new instance of <see cref="ServiceRequestDetail"/> class from specified object instance.
		/// </summary>
		/// <param name="instance">The instance to be cloned.</param>
		protected ServiceRequestDetail(ServiceRequestDetail instance)
			: base(instance)
		{
			// _id is copied by hand because the clone keys the row by the parent's ID; without it
			// the clone would point at no request.
			_id = instance._id;
			_fridgeID = instance._fridgeID;
			_malfunctionTypeID = instance._malfunctionTypeID;
			_otherInfo = instance._otherInfo;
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
		/// Gets or sets the value of Malfunction Type ID.
		/// </summary>
		public int? MalfunctionTypeID
		{
			get
			{
				return this._malfunctionTypeID;
			}
			set
			{
                if (this._malfunctionTypeID != value)
                {
                    this._malfunctionTypeID = value;
                    OnPropertyChanged(MalfunctionTypeIDProperty);
                }
            }
		}

		/// <summary>
		/// Gets or sets the value of OtherInfo
		/// </summary>
		public string OtherInfo
		{
			get
			{
				return this._otherInfo;
			}
			set
			{
				if (this._otherInfo != value)
				{
					this._otherInfo = value;
					OnPropertyChanged(OtherInfoProperty);
				}
			}
		}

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
			// A parent that is not a ServiceRequest becomes null here, and SetParent then
			// throws when it reads parent.ID.
			SetParent(parent as ServiceRequest);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Creates a new instance of <see cref="ServiceRequestDetail"/> class.
		/// </summary>
		/// <param name="servicerequestID">The value of object's identifier.</param>
		/// <returns>A new instance of <see cref="ServiceRequestDetail"/> class.</returns>
		public static ServiceRequestDetail CreateNew(int servicerequestID)
		{
			// The object is marked Added and Dirty at once, so the next Save inserts a row under
			// the given request ID.
			ServiceRequestDetail instance = new ServiceRequestDetail
			{
				OriginalState = ObjectState.Added,
				Dirty = true,
				_id = servicerequestID
			};
			return instance;
		}

		/// <summary>
		/// Gets a <see cref="ServiceRequestDetail"/> instance by identifier.
		/// </summary>
		/// <param name="id">The value of instance's identifier.</param>
		/// <returns>An instance of the <see cref="ServiceRequestDetail"/> class.</returns>
		public static ServiceRequestDetail GetByID(Int32 id)
		{
			ServiceRequestDetail instance = null;
			IList<DbParameter> parameters = new List<DbParameter>();
			StringBuilder selectQuery = new StringBuilder(GetSelectQuery());
			string whereClause = DataContext.Database.TranslateFilterSpecification
				<ServiceRequestDetail>(PropertyEquals(AssetRequestIDProperty, id), ref parameters);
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
					instance = new ServiceRequestDetail();
					instance.Initialize(reader);
				}
			}
			return instance;
		}


		/// <summary>
		/// Gets a list of <see cref="ServiceRequestDetail"/> instances by specified filter.
		/// </summary>
		/// <param name="filterSpecification">A filter specification object used to filter the results.</param>
		/// <returns></returns>
		public static List<ServiceRequestDetail> GetList(IFilterSpecification<ServiceRequestDetail> filterSpecification)
		{
			return TaltedexBusinessObject<ServiceRequestDetail>.GetList(
				filterSpecification, () => new ServiceRequestDetail(), GetSelectQuery);
		}

		/// <summary>
		/// Persists the state of specified instance.
		/// </summary>
		/// <param name="instance">A <see cref="ServiceRequestDetail"/> instance to be saved.</param>
		/// <returns>If object was deleted returns NULL.</returns>
		public static ServiceRequestDetail Save(ServiceRequestDetail instance)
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
			_malfunctionTypeID = record.IsDBNull(2) ? (int?)null : record.GetInt32(2); // Column: MalfunctionTypeID
			_otherInfo = record.IsDBNull(3) ? null : record.GetString(3); // Column: OtherInfo
		}

		/// <summary>
		/// Gets the SQL text used to select records.
		/// </summary>
		/// <returns>The SQL text to select records.</returns>
		protected static string GetSelectQuery()
		{
			return @"SELECT [AssetRequestID], [FridgeID], [MalfunctionTypeID], [OtherInfo] FROM [_ServiceRequestDetails]";
		}

		/// <summary>
		/// Gets the SQL text to update a record.
		/// </summary>
		/// <returns>The SQL text used to update the record.</returns>
		protected static string GetUpdateQuery()
		{
			// The update never touches FridgeID, so once a row is inserted its fridge stays fixed;
			// _DIRTY = 1 marks the row for synchronization.
			return @"UPDATE [_ServiceRequestDetails] SET [_DIRTY] = 1, [MalfunctionTypeID] = @MalfunctionTypeID, [OtherInfo] = @OtherInfo WHERE [AssetRequestID] = @AssetRequestID";
		}

		/// <summary>
		/// Gets the SQL text to insert a new record.
		/// </summary>
		/// <returns>The SQL text to insert the record.</returns>
		protected static string GetInsertQuery()
		{
			return @"INSERT INTO [_ServiceRequestDetails] ([AssetRequestID], [_DIRTY], [FridgeID], [MalfunctionTypeID], [OtherInfo]) 
                   VALUES (@AssetRequestID, 1, @FridgeID, @MalfunctionTypeID, @OtherInfo)";
		}

		/// <summary>
		/// Gets the SQL text to delete a record.
		/// </summary>
		/// <returns>The SQL text to delete a record.</returns>
		protected static string GetDeleteQuery()
		{
			return @"DELETE FROM [_ServiceRequestDetails] WHERE [AssetRequestID] = @AssetRequestID";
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
				MalfunctionTypeIDProperty,
				OtherInfoProperty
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
				case MalfunctionTypeIDProperty: return this.MalfunctionTypeID;
				case OtherInfoProperty: return this.OtherInfo;
			}
			return base.GetPropertyValue(propertyName);
		}

		#endregion

		#region Clone methods

		/// <summary>
		/// Creates a new instance of <see cref="ServiceRequestDetail"/> class, which is
		/// a clone of current instance.
		/// </summary>
		/// <returns>The new instance of the <see cref="ServiceRequestDetail"/> class.</returns>
		protected override ServiceRequestDetail CreateClone()
		{
			return new ServiceRequestDetail(this);
		}
		#endregion
	}
}
