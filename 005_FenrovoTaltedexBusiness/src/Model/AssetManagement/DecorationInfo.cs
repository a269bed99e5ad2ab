using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
	/// <summary>
	/// Class to manage Decoration instances.
	/// </summary>
	public class DecorationInfo : NamedBusinessObject<DecorationInfo>
	{
		private int? _fridgeTypeID;
		private int _hierarchyItemID;

		/// <summary>FridgeTypeID property name.</summary>
		public const string FridgeTypeIDProperty = "FridgeTypeID";
		/// <summary>HierarchyItemID property name.</summary>
		public const string HierarchyItemIDProperty = "HierarchyItemID";

		/// <summary>
		/// Prevents parameterless object creation. For internal use only.
		/// </summary>
		protected DecorationInfo() { }

		/// <summary>
		/// ID.
		/// </summary>
		public override int ID
		{
			get { return base.ID; }
			// The setter does nothing, so ID can only be set by Initialize from the database row.
			set { }
		}

		/// <summary>
		/// Name.
		/// </summary>
		public override string Name
		{
			get { return base.Name; }
			// The setter does nothing; the name comes only from the database.
			set { }
		}

		/// <summary>
		/// ID of the fridge type.
		/// </summary>
		public int? FridgeTypeID { get { return _fridgeTypeID; } }

		/// <summary>
		/// ID of the hierarfhy item (brand).
		/// </summary>
		public int HierarchyItemID { get { return _hierarchyItemID; } }

		/// <summary>
		/// Gets an instance by it's ID.
		/// </summary>
		/// <param name="id">ID value.</param>
		/// <returns>Found instance or null.</returns>
		public static DecorationInfo GetByID(int id)
		{
			return GetByID(id, () => new DecorationInfo(), GetSelectQuery, true);
		}

		/// <summary>
		/// Gets a list of decorations filtered by fridge type and brand (hierarchy item).
		/// </summary>
		/// <param name="fridgeTypeID">Fridge type ID.</param>
		/// <param name="hierarchyItemID">Hierarchy ID (that is "Branch").</param>
		/// <param name="includeUnrelated">If true, decorations not being bound to any fridge type
		/// is included else not.</param>
		/// <returns>List of searched objects or null.</returns>
		public static List<DecorationInfo> GetByFridgeTypeAndBrand(int fridgeTypeID,
			int hierarchyItemID, bool includeUnrelated)
		{
			if (!includeUnrelated)
			{
				return GetList(
					PropertyEquals(FridgeTypeIDProperty, fridgeTypeID)
					.And(PropertyEquals(HierarchyItemIDProperty, hierarchyItemID)));
			}

			// Grouping is (type matches OR type is null) AND brand matches, so untyped decorations
			// are returned only for the given brand.
			return GetList(
				PropertyEquals(FridgeTypeIDProperty, fridgeTypeID)
				.Or(PropertyIsNull(FridgeTypeIDProperty))
				.And(PropertyEquals(HierarchyItemIDProperty, hierarchyItemID)));
		}

		/// <summary>
		/// Gets the Decoration objects bound to the specified fridge type.
		/// </summary>
		/// <param name="fridgeTypeID">The id of the required <see cref="AssetType"/>, or null if decoration list is required which are not bound to any fridge type.</param>
		/// <returns>List of decoration objects or null.</returns>
		public static List<DecorationInfo> GetByFridgeType(int? fridgeTypeID)
		{
			// A null type returns every active decoration, not just those with no fridge type.
			if (fridgeTypeID != null)
				return GetList(PropertyEquals(FridgeTypeIDProperty, (int)fridgeTypeID));
			else // return all
				return GetAll();
		}

		/// <summary>
		/// Gets a list of decoration objects of the specified brand (hierarchy item).
		/// </summary>
		/// <param name="hierarchyItemID">ID of the hierarchy item (brand).</param>
		/// <returns>List of decoration objects or null.</returns>
		public static List<DecorationInfo> GetByBrand(int hierarchyItemID)
		{
			return GetList(PropertyEquals(HierarchyItemIDProperty, hierarchyItemID));
		}

		/// <summary>
		/// Gets a list of DecorationInfo objects filtered by the specified filter specification.
		/// </summary>
		/// <param name="filterSpecification">Filter specification to apply.</param>
		/// <returns>List of found DecorationInfo objects or null.</returns>
		public static List<DecorationInfo> GetList(
			IFilterSpecification<DecorationInfo> filterSpecification)
		{
			// The active-status filter is always added, so inactive decorations are never
			// returned; a null filter returns all active ones.
			return GetList((filterSpecification == null)
					? ActiveObjectFilter
					: filterSpecification.And(ActiveObjectFilter),
				() => new DecorationInfo(), GetSelectQuery);
		}

		/// <summary>
		/// Gets all instances.
		/// </summary>
		/// <returns>List of all instances.</returns>
		public static List<DecorationInfo> GetAll()
		{
			return GetList(null);
		}

		/// <summary>
		/// Overriden. Do not call directly.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_id = record.GetInt32(0);
			_name = record.GetString(1);
			// A NULL FridgeTypeID marks a decoration bound to no fridge type.
			_fridgeTypeID = record.IsDBNull(2) ? null : (int?)record.GetInt32(2);
			_hierarchyItemID = record.GetInt32(3);
			// The status byte is read as flags and used by the active filter.
			_statusMask = (StatusMaskFlags)record.GetByte(4);
		}

		#region IDatabaseObject

		/// <summary>
		/// Returns the SELECT SQL query for the instance.
		/// </summary>
		/// <returns>SELECT database query.</returns>
		private static string GetSelectQuery()
		{
			// Column order must match Initialize: ID, Name, FridgeTypeID, HierarchyItemID,
			// StatusMask.
			return @"SELECT [ID], [Name], [FridgeTypeID], [HierarchyItemID], [StatusMask] " +
				@"FROM [_Decorations]";
		}

		#endregion
	}
}
