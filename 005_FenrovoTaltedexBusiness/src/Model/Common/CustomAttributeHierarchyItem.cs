using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Convert = System.Convert;

namespace Fenrovo.Taltedex.Business.Model.Common
{
	/// <summary>
	/// Represents a node item in a custom attribute hierarchy.
	/// </summary>
	public class CustomAttributeHierarchyItem : NamedBusinessObject<CustomAttributeHierarchyItem>, ICustomAttributeItem
	{
		#region Ctor

		protected CustomAttributeHierarchyItem() { }

		#endregion Ctor

		#region Properties

		private int _attributeID;
		/// <summary>
		/// Gets the custom attribute ID.
		/// </summary>
		public int AttributeID
		{
			get { return _attributeID; }
		}

		private int? _parentID;
		/// <summary>
		/// Gets the parent hierarchy item ID.
		/// </summary>
		public int? ParentID
		{
			get { return _parentID; }
		}

		private byte _levelNo;
		/// <summary>
		/// Gets the hierarchy level number.
		/// </summary>
		public byte LevelNo
		{
			get { return _levelNo; }
		}

		private int _children;
		/// <summary>
		/// Gets the number of child items.
		/// </summary>
		public int Children
		{
			get { return _children; }
		}

		#endregion Properties

		#region Business Methods

		/// <summary>
		/// Creates an 'All' item.
		/// </summary>
		private static CustomAttributeHierarchyItem CreateAllItem(int attributeID, byte levelNo, int? parentID, int children)
		{
			// The 'All' item always has ID 0, is always active, and its parent is 0 rather than
			// null when no single parent was given.
			return new CustomAttributeHierarchyItem
			{
				_id = 0,
				_attributeID = attributeID,
				_parentID = parentID.GetValueOrDefault(),
				_levelNo = levelNo,
				_children = children,
				_name = Business.Properties.Resources.CommonTexts_AllF,
				_statusMask = StatusMaskFlags.Active
			};
		}

		#endregion Business Methods

		#region Static

		public const string AttributeIDProperty = "AttributeID",
			ParentIDProperty = "ParentID",
			LevelNoProperty = "LevelNo",
			ChildrenProperty = "Children";

		public static CustomAttributeHierarchyItem GetByID(int id, CustomAttributeEntity attributeEntity)
		{
			return GetByID(id, () => new CustomAttributeHierarchyItem(), () => GetSelectQuery(attributeEntity), false);
		}

		public static CustomAttributeHierarchyItem GetDefault(int attributeID, CustomAttributeEntity attributeEntity, byte levelNo)
		{
			return GetByFilter(PropertyEquals(AttributeIDProperty, attributeID).And(PropertyEquals(LevelNoProperty, levelNo)).And(DefaultObjectFilter), attributeEntity).FirstOrDefault();
		}

		/// <summary>
		/// Gets only the used hierarchy items (for filters).
		/// </summary>
		/// <param name="attributeID">Attribute ID.</param>
		/// <param name="attributeEntity">Attribute entity kind.</param>
		/// <param name="parentIDs">Parent IDs.</param>
		/// <param name="onlyWithChildren">Indicates whether only those items with children must be included.</param>
		/// <param name="includeAllItem">Indicates whether an 'All' item must be included.</param>
		public static BindingList<CustomAttributeHierarchyItem> GetOnlyUsedItems(int attributeID, CustomAttributeEntity attributeEntity, byte levelNo, int[] parentIDs, bool onlyWithChildren, bool includeAllItem)
		{
			// A parent is recorded on the 'All' item only when exactly one parent ID is passed;
			// with none or several it stays null.
			int? parentID = null; // Used to include the 'All' item with the parentID.
			if(!parentIDs.IsNullOrEmpty() && parentIDs.Length == 1)
			{
				parentID = parentIDs[0];
			}

			// Select all the distinct hierarchy IDs from product/customer link
			BindingList<CustomAttributeHierarchyItem> itemsList = null;
			CustomAttributeInfo attribute = CustomAttributeInfo.GetByID(attributeID);
			// Any entity other than Customer is treated as Product here, while GetSelectQuery
			// builds the table name from the entity's own name.
			string linkTable = attributeEntity == CustomAttributeEntity.Customer ? "_CustomerHierarchyItemLinks" : "_ProductHierarchyItemLinks";
			string itemTable = attributeEntity == CustomAttributeEntity.Customer ? "_CustomerHierarchyItems" : "_ProductHierarchyItems";
			// The link table holds items at the deepest level; each pass of the loop below wraps
			// the query to climb one level up to the parents. With 3 levels and levelNo 1, it
			// wraps twice: leaf IDs, then their parents at level 2, then those parents at level 1.
			string query = "SELECT DISTINCT HierarchyItemID FROM " + linkTable + " WHERE AttributeID = @AttributeID";
			// Attribute must exist; a null from GetByID would throw here. When levelNo is at or
			// above Levels, no wrapping happens and the leaf IDs are used as they are.
			for(byte i = attribute.Levels; i > levelNo; i--)
			{
				query = "SELECT DISTINCT ParentID AS HierarchyItemID FROM " + itemTable + " WHERE ID IN (" + query + ")";
			}
			query += " ORDER BY HierarchyItemID";
			List<int> ids = DataContext.Database.ExecuteList<int>(query, DataContext.Database.CreateParameter(AttributeIDProperty, DbType.Int32, attributeID)) as List<int>;

			// With no linked items, no further query is run; the list holds only the 'All' item,
			// with zero children, or is empty.
			if(ids.IsNullOrEmpty())
			{
				itemsList = new BindingList<CustomAttributeHierarchyItem>();
				if(includeAllItem)
				{
					itemsList.Add(CreateAllItem(attributeID, levelNo, parentID, 0));
				}
				return itemsList;
			}

			IFilterSpecification<CustomAttributeHierarchyItem> filter = BuildFilterSpecification(attributeID, levelNo);
			// Inactive items are kept when the 'All' item is asked for, and the children filter
			// below is skipped in that case too.
			if(!includeAllItem)
			{
				filter = filter.And(ActiveObjectFilter);
			}
			if(!parentIDs.IsNullOrEmpty())
			{
				filter = filter.And((parentIDs.Length == 1 ? PropertyEquals(ParentIDProperty, parentIDs[0]) : PropertyIn(ParentIDProperty, parentIDs)));
			}
			if(onlyWithChildren && !includeAllItem)
			{
				filter = filter.And(PropertyGreaterThan(ChildrenProperty, 0));
			}
			// Restricts the result to the items found to be in use, on top of the attribute,
			// level, parent and children rules.
			filter = filter.And(PropertyIn("ID", ids));

			itemsList = GetByFilter(filter, attributeEntity);

			if(includeAllItem)
			{
				// The 'All' item goes first and its child count is the sum over the listed items.
				itemsList.Insert(0, CreateAllItem(attributeID, levelNo, parentID, itemsList.Sum(x => x.Children)));
			}

			return itemsList;
		}

		/// <summary>
		/// Gets the all hierarchy items by the parent IDs.
		/// </summary>
		/// <param name="attributeID">Attribute ID.</param>
		/// <param name="attributeEntity">Attribute entity kind;</param>
		/// <param name="parentIDs">Parent IDs.</param>
		public static BindingList<CustomAttributeHierarchyItem> GetItems(int attributeID, CustomAttributeEntity attributeEntity, byte levelNo, int[] parentIDs, bool onlyWithChildren, bool includeAllItem)
		{
			// Same filters as GetOnlyUsedItems but without restricting to items that are in use,
			// so unlinked items are listed too.
			IFilterSpecification<CustomAttributeHierarchyItem> filter = BuildFilterSpecification(attributeID, levelNo);
			if(!includeAllItem)
			{
				filter = filter.And(ActiveObjectFilter);
			}
			if(!parentIDs.IsNullOrEmpty())
			{
				filter = filter.And((parentIDs.Length == 1 ? PropertyEquals(ParentIDProperty, parentIDs[0]) : PropertyIn(ParentIDProperty, parentIDs)));
			}
			if(onlyWithChildren && !includeAllItem)
			{
				filter = filter.And(PropertyGreaterThan(ChildrenProperty, 0));
			}
			BindingList<CustomAttributeHierarchyItem> items = GetByFilter(filter, attributeEntity);
			if(includeAllItem)
			{
				int? parentID = null; // Used to include the 'All' item with the parentID.
				if(!parentIDs.IsNullOrEmpty() && parentIDs.Length == 1)
				{
					parentID = parentIDs[0];
				}
				items.Insert(0, CreateAllItem(attributeID, levelNo, parentID, items.Sum(x => x.Children)));
			}
			return items;
		}

		/// <summary>
		/// Builds the filter specification to get all hierachy items of an attribute and levelNo.
		/// </summary>
		/// <param name="attributeID">Attribute ID.</param>
		/// <param name="levelNo">Level number.</param>
		public static IFilterSpecification<CustomAttributeHierarchyItem> BuildFilterSpecification(int attributeID, byte levelNo)
		{
			return PropertyEquals(AttributeIDProperty, attributeID).And(PropertyEquals(LevelNoProperty, levelNo));
		}


		public static BindingList<CustomAttributeHierarchyItem> GetByFilter(IFilterSpecification<CustomAttributeHierarchyItem> filterSpecification, CustomAttributeEntity attributeEntity)
		{
			// Lists are always sorted by name ascending.
			return GetByFilter(filterSpecification, () => new CustomAttributeHierarchyItem(), () => GetSelectQuery(attributeEntity), new[] { new PropertySortDescriptor(NameProperty, SortDirection.Ascending) });
		}

		/// <summary>
		/// Gets the select query used by this class.
		/// </summary>
		/// <param name="attributeEntity">Entity kind.</param>
		public static string GetSelectQuery(CustomAttributeEntity attributeEntity)
		{
			// The table name comes from the enum name, so a Customer entity reads
			// [_CustomerHierarchyItems]; Initialize depends on this column order.
			return string.Format("SELECT [_Dirty], [ID], [AttributeID], [Name], [ParentID], [LevelNo], [Children], [StatusMask] FROM [_{0}HierarchyItems]", attributeEntity);
		}

		#endregion Static

		/// <summary>
		/// Initializes this instance from a record loaded by reader.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			_attributeID = record.GetInt32(2);
			_name = record.GetString(3);
			// ParentID may be null, for example for top-level items.
			_parentID = !record.IsDBNull(4) ? record.GetInt32(4) : (int?)null;
			_levelNo = record.GetByte(5);
			_children = record.GetInt32(6);
			// The status mask is stored as a single byte.
			_statusMask = (StatusMaskFlags)record.GetByte(7);
		}
	}
}
