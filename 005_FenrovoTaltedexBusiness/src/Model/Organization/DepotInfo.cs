using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
	/// <summary>
	/// Represents information about a depot.
	/// </summary>
	public class DepotInfo : NamedBusinessObject<DepotInfo>, IEquatable<DepotInfo>
	{
		private int? _managementUnitID;
		private int? _retailManagementUnitID;
		private DepotProperties _propertiesMask;
		private bool _isUnknown;

		#region Properties
		public const string ManagementUnitIDProperty = @"ManagementUnitID";
		public const string RetailManagementUnitIDProperty = @"RetailManagementUnitID";
		public const string PropertiesMaskProperty = @"PropertiesMask";
		public const string IsAssignedProperty = @"IsAssigned";
		public const string HasPricesProperty = @"HasPrices";
		public const string IsEmployeeDefaultProperty = @"IsEmployeeDefault";

		/// <summary>
		/// ID of the management unit the depot belongs to.
		/// </summary>
		public int? ManagementUnitID
		{
			get { return _managementUnitID; }
			protected set
			{
				// The change notification is raised only when the value really differs.
				if (_managementUnitID != value)
				{
					_managementUnitID = value;
					OnPropertyChanged(ManagementUnitIDProperty);
				}
			}
		}

		/// <summary>
		/// The ID of retail management unit the depot belongs to.
		/// </summary>
		public int? RetailManagementUnitID
		{
			get { return _retailManagementUnitID; }
			protected set
			{
				if (_retailManagementUnitID != value)
				{
					_retailManagementUnitID = value;
					OnPropertyChanged(RetailManagementUnitIDProperty);
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="DepotProperties"/> of the depot.
		/// </summary>
		public DepotProperties PropertiesMask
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

		/// <summary>
		/// Gets a value indicating whether the depot is assigned.
		/// </summary>
		/// <value>
		/// <c>true</c> if the depot is assigned; otherwise, <c>false</c>.
		/// </value>
		public bool IsAssigned { get { return (PropertiesMask & DepotProperties.IsAssigned) == DepotProperties.IsAssigned; } }

		/// <summary>
		/// Gets a value indicating whether the depot has prices.
		/// </summary>
		/// <value>
		/// <c>true</c> if the depot has prices; otherwise, <c>false</c>.
		/// </value>
		public bool HasPrices { get { return (PropertiesMask & DepotProperties.HasPrices) == DepotProperties.HasPrices; } }

		/// <summary>
		/// Gets a value indicating whether the depot is the employees default one.
		/// </summary>
		/// <value>
		/// <c>true</c> if the depot is the employees default one; otherwise, <c>false</c>.
		/// </value>
		public bool IsEmployeeDefault { get { return (PropertiesMask & DepotProperties.IsEmployeeDefault) == DepotProperties.IsEmployeeDefault; } }

		/// <summary>
		/// Gets a value indicating whether the depot information represents an unknown depot.
		/// </summary>
		/// <value>
		/// <c>true</c> if this object represents an unknown depot; otherwise, <c>false</c>.
		/// </value>
		public bool IsUnknown { get { return _isUnknown; } }
		#endregion

		#region Ctor
		protected DepotInfo() { }
		#endregion

		#region Overridden methods
		/// <summary>
		/// Hashes on ID only, in step with Equals, so depots behave as keys by ID.
		/// </summary>
		public override int GetHashCode() { return HashHelper.GetHashCode(ID); }

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (ReferenceEquals(this, obj))
				return true;

			var other = obj as DepotInfo;
			return other != null && Equals(other);
		}
		#endregion

		#region JSON serialization methods
		protected override void OnWriteJson(JsonTextWriter writer)
		{
			base.OnWriteJson(writer);

			// These names must match the cases in OnReadJson, or the value is handed to the base
			// reader on load.
			writer.WritePropertyValue("_managementUnitID", _managementUnitID);
			writer.WritePropertyValue("_retailManagementUnitID", _retailManagementUnitID);

			writer.WritePropertyValue("_propertiesMask", _propertiesMask);
			writer.WritePropertyValue("_isUnknown", _isUnknown);
		}

		protected override void OnReadJson(JsonTextReader reader, string currentProperty)
		{
			switch (currentProperty)
			{
				case "_managementUnitID":
					reader.ReadPropertyValue(ref _managementUnitID);
					break;
				case "_retailManagementUnitID":
					reader.ReadPropertyValue(ref _retailManagementUnitID);
					break;

				case "_propertiesMask":
					reader.ReadPropertyValue(ref _propertiesMask);
					break;
				case "_isUnknown":
					reader.ReadPropertyValue(ref _isUnknown);
					break;

				// Properties not declared here belong to the base class.
				default:
					base.OnReadJson(reader, currentProperty);
					break;
			}
		}
		#endregion

		#region Factory methods
		public static DepotInfo GetByID(int id)
		{
			return GetByID(id, false);
		}

		public static DepotInfo GetByID(int id, bool unknownWhenMissing)
		{
			var info = GetByID(id, () => new DepotInfo(), GetSelectQuery, true);

			// Without unknownWhenMissing a missing depot yields null.
			if (info == null && unknownWhenMissing)
			{
				// The placeholder keeps the requested ID and formats it into the name, e.g. id 42
				// gives the unknown-object text with 42 in it.
				info = new DepotInfo(){ _id = id, _name = string.Format(Resources.BusinessObject_Unknown, id), _isUnknown = true };
				AddToCache(info);
			}

			return info;
		}

		/// <summary>
		/// Gets the dafault information about a depot.
		/// </summary>
		/// <returns>The default information about a depot if one is flagged as such; otherwise, <c>null</c>.</returns>
		public static DepotInfo GetDefault()
		{
			// SingleOrDefault returns null when no depot matches and throws when more than one
			// does.
			return GetList(DefaultObjectFilter).SingleOrDefault();
		}

		public static List<DepotInfo> GetList(IFilterSpecification<DepotInfo> filterSpecification, PropertySortDescriptor sortDescriptor = null)
		{
			// A null sort descriptor passes no ordering at all rather than an empty list.
			return GetList(filterSpecification, () => new DepotInfo(), GetSelectQuery, sortDescriptor != null ? new [] { sortDescriptor } : null);
		}
		#endregion

		#region Other stuff
		protected override void Initialize(IDataRecord record)
		{
			// Ordinals follow the column order of GetSelectQuery, so both must change together: 0
			// is _Dirty, 1 is ID and so on up to 6 for StatusMask.
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_name = record.GetString(2);

			_managementUnitID = record.IsDBNull(3) ? (int?)null : record.GetInt32(3);
			_retailManagementUnitID = record.IsDBNull(4) ? (int?)null : record.GetInt32(4);

			// Both masks are read as single bytes, so only flag values up to 255 survive a round
			// trip through the table.
			_propertiesMask = (DepotProperties)record.GetByte(5);
			_statusMask = (StatusMaskFlags)record.GetByte(6);
		}

		private static string GetSelectQuery()
		{
			return @"SELECT [_Dirty], [ID], [Name], [ManagementUnitID], [RetailManagementUnitID], [PropertiesMask], [StatusMask] FROM [_Depots]";
		}
		#endregion

		#region Equality
		/// <summary>
		/// Inside the class, Equals with two arguments binds to the static object.Equals, which
		/// settles null and same-reference cases before calling the instance Equals.
		/// </summary>
		public static bool operator ==(DepotInfo left, DepotInfo right) { return Equals(left, right); }

		public static bool operator !=(DepotInfo left, DepotInfo right) { return !Equals(left, right); }

		public bool Equals(DepotInfo other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;

			// Identity is the ID alone, so a placeholder and a loaded depot with the same ID
			// compare equal.
			return other.ID == ID;
		}
		#endregion
	}
}
