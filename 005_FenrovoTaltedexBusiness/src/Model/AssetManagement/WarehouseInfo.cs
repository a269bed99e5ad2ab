using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Represents an info object about warehouse.
	/// </summary>
	public class WarehouseInfo : NamedBusinessObject<WarehouseInfo>, IDatabaseObject
	{
		/// <summary>
		/// A bit mask of WarehouseProperties flags; IsAssigned reads and writes only the Assigned
		/// bit.
		/// </summary>
		private WarehouseProperties _propertiesMask;

		#region Property metadata

		/// <summary>
		/// Provides metadata about <see cref="PropertiesMask">PropertiesMask</see> property.
		/// </summary>
		public const string PropertiesMaskProperty = "PropertiesMask";

		#endregion

		/// <summary>
		/// Prevents creating instances of this type.
		/// </summary>
		protected WarehouseInfo()
		{
		}

		#region Public properties

		/// <summary>
		/// Gets or sets the value of properties mask.
		/// </summary>
		public WarehouseProperties PropertiesMask
		{
			get
			{
				return this._propertiesMask;
			}
			set
			{
				if (this._propertiesMask != value)
				{
					this._propertiesMask = value;
					OnPropertyChanged(PropertiesMaskProperty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value that indicates whether the warehouse is assigned to specified
		/// person.
		/// </summary>
		public bool IsAssigned
		{
			get
			{
				return (PropertiesMask & WarehouseProperties.Assigned) == WarehouseProperties.Assigned;
			}
			set
			{
				// The whole mask is rebuilt and set again, so other flags stay as they are and a
				// change is raised only when the value really differs.
				var mask = PropertiesMask;
				if (value)
				{
					mask |= WarehouseProperties.Assigned;
				}
				else
				{
					mask &= ~WarehouseProperties.Assigned;
				}
				PropertiesMask = mask;
			}
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Creates a new instance of <see cref="WarehouseInfo"/> class.
		/// </summary>
		/// <param name="id">The value of instance's identifier.</param>
		/// <param name="name">The name of the warehouse.</param>
		/// <returns>A new instance of the <see cref="WarehouseInfo"/> class.</returns>
		public static WarehouseInfo CreateNew(int id, string name)
		{
			WarehouseInfo instance = new WarehouseInfo();
			instance.ID = id; // Set identifier
			instance.Name = name;
			// New warehouses start assigned and active.
			instance.PropertiesMask = WarehouseProperties.Assigned;
			instance.StatusMask = StatusMaskFlags.Active;
			instance.OriginalState = ObjectState.Added;
			// SetAdded is called after OriginalState is set, so the object is saved as a new row.
			instance.SetAdded();
			return instance;
		}

		/// <summary>
		/// Gets a <see cref="WarehouseInfo"/> instance by identifier.
		/// </summary>
		/// <param name="id">The value of instance's identifier.</param>
		/// <returns>An instance of the <see cref="WarehouseInfo"/> class.</returns>
		public static WarehouseInfo GetByID(Int32 id)
		{
			// Get the instance by ID
			return GetByID(id, () => new WarehouseInfo(), GetSelectQuery, true);
		}

		/// <summary>
		/// Gets a list of <see cref="WarehouseInfo"/> instances by specified filter.
		/// </summary>
		/// <param name="filterSpecification">A filter specification object used to filter the results.</param>
		/// <returns></returns>
		public static List<WarehouseInfo> GetList(IFilterSpecification<WarehouseInfo> filterSpecification)
		{
			return TaltedexBusinessObject<WarehouseInfo>.GetList(
				filterSpecification, () => new WarehouseInfo(), GetSelectQuery);
		}

		/// <summary>
		/// Gets a list of <see cref="WarehouseInfo"/> instances for all records.
		/// </summary>
		/// <returns></returns>
		public static List<WarehouseInfo> GetAll()
		{
			return GetList(null);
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
			_id = record.GetInt32(0); // Column: ID
			_name = record.GetString(1); // Column: Name
			// PropertiesMask is stored as a 16-bit column and StatusMask as one byte; flags above
			// those ranges do not survive a save.
			_propertiesMask = (WarehouseProperties)record.GetInt16(2);
			_statusMask = (StatusMaskFlags)record.GetByte(3);
		}

		/// <summary>
		/// Saves the data from the current instance to the database.
		/// </summary>
		/// <param name="instance">A <see cref="WarehouseInfo"/> instance to be saved.</param>
		public static WarehouseInfo Save(WarehouseInfo instance)
		{
			if (instance.State == ObjectState.None)
			{
				return instance; // Nothing to be saved
			}
			// Do not use state-based method; Dirty flag is not always TRUE
			var id = DataContext.Database.SaveBusinessObject(instance,
				() => instance.ID
			);
			// The saved row is read again by ID so the caller gets values as stored; a null ID
			// from the save gives null.
			return (id == null) ? null : WarehouseInfo.GetByID(id.Value);
		}

		/// <summary>
		/// Gets the SQL text used to select records.
		/// </summary>
		/// <returns>The SQL text to select records.</returns>
		/// 		
		private static string GetSelectQuery()
		{
			return @"SELECT [ID], [Name], [PropertiesMask], [StatusMask] FROM [_Warehouses]";
		}

		/// <summary>
		/// Gets the SQL text to insert a new record.
		/// </summary>
		/// <returns>The SQL text to insert the record.</returns>
		/// 		
		private static string GetInsertQuery()
		{
			// Dirty is written from the object rather than hard-coded, so a warehouse can be
			// inserted clean.
			return @"INSERT INTO [_Warehouses] ([ID], [_DIRTY], [Name], [PropertiesMask], [StatusMask]) VALUES (@ID, @Dirty, @Name, @PropertiesMask, @StatusMask)";
		}

		/// <summary>
		/// Gets the SQL text to delete a record.
		/// </summary>
		/// <returns>The SQL text to delete a record.</returns>
		private static string GetDeleteQuery()
		{
			// An empty query means a warehouse row is never deleted from here.
			return string.Empty; // Warehouse instances cannot be deleted
		}

		/// <summary>
		/// Gets the SQL text to update a record.
		/// </summary>
		/// <returns>The SQL text used to update the record.</returns>
		private static string GetUpdateQuery()
		{
			// An empty query means a warehouse row is never updated from here.
			return string.Empty; // Warehouse instances cannot be modified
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
			// "ID" is written literally because this type declares no ID property constant; it
			// must match @ID in the insert.
			return new[] { "ID", NameProperty, PropertiesMaskProperty, StatusMaskProperty, DirtyProperty };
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
				case "ID": return this.ID;
				case NameProperty: return this.Name;
				case PropertiesMaskProperty: return this.PropertiesMask;
				case StatusMaskProperty: return this.StatusMask;
				case DirtyProperty: return this.Dirty;
			}
			return base.GetPropertyValue(propertyName);
		}
        #endregion
    }
}
