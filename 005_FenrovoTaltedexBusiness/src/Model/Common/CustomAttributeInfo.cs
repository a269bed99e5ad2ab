using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Common
{
	/// <summary>
	/// Represents a user-defined attribute in a customer or product.
	/// </summary>
	public class CustomAttributeInfo : NamedBusinessObject<CustomAttributeInfo>
	{
		/// <summary>
		/// Per-entity list of attributes, filled once by GetCachedByEntity and emptied only by
		/// ClearCache.
		/// </summary>
		private static readonly IDictionary<CustomAttributeEntity, List<CustomAttributeInfo>> _cache = new Dictionary<CustomAttributeEntity, List<CustomAttributeInfo>>();

		#region Ctor

		protected CustomAttributeInfo() { }

		#endregion Ctor

		#region Properties

		public override int GetHashCode()
		{
			// Name is built from ID, so the hash depends on ID, Entity and Type only.
			return HashHelper.GetHashCode(ID, Name, Entity, Type);
		}

		public override string Name
		{
			// Name is always derived from ID, as "Attribute" plus the ID, so it can be mapped back
			// by GetByPropertyName; the setter ignores the value.
			get { return GetName(ID); }
			set { /* Static function */ }
		}

		private CustomAttributeEntity _entity;
		/// <summary>
		/// Gets the target entity of this attribute.
		/// </summary>
		public CustomAttributeEntity Entity
		{
			get { return _entity; }
		}

		private CustomAttributeType _type;
		/// <summary>
		/// Gets the type of this attribute.
		/// </summary>
		public CustomAttributeType Type
		{
			get { return _type; }
		}

		private byte _position;
		/// <summary>
		/// Gets the position of this attribute over the others.
		/// </summary>
		public byte Position
		{
			get { return _position; }
		}

		private string _text;
		/// <summary>
		/// Gets the description of this attribute to be shown on input.
		/// </summary>
		public string Text
		{
			get { return _text; }
		}

		private string _textSg;
		/// <summary>
		/// Gets the description of this attribute in singular form (for names on level hierarchies).
		/// </summary>
		public string TextSg
		{
			get { return _textSg; }
		}

		private string _columnText;
		/// <summary>
		/// Gets the description of this attribute to be shown on columns of the designed report.
		/// </summary>
		public string ColumnText
		{
			get { return _columnText; }
		}

		private string _filterText;
		/// <summary>
		/// Gets the description of this attribute to be shown on filters of the designed report.
		/// </summary>
		public string FilterText
		{
			get { return _filterText; }
		}


		private byte _maxChars;
		/// <summary>
		/// Gets the maximum number of chars to be used when editing this attribute.
		/// </summary>
		public byte MaxChars
		{
			get { return _maxChars; }
		}

		private CustomAttributeFormat _format;
		/// <summary>
		/// Gets the format of this attribute when displaying its value.
		/// </summary>
		public CustomAttributeFormat Format
		{
			get { return _format; }
		}

		private int? _unspecifiedID;
		/// <summary>
		/// Gets the ID of the Unspecified item.
		/// </summary>
		public int? UnspecifiedID
		{
			get { return _unspecifiedID; }
		}

		private byte _levels;
		/// <summary>
		/// Gets the hierarchy levels for this attribute.
		/// </summary>
		public byte Levels
		{
			get { return _levels; }
		}

		private IDictionary<int, CustomAttributeHierarchyItem> _hierarchyItems;
		/// <summary>
		/// Gets the hierarchy items.
		/// </summary>
		private IDictionary<int, CustomAttributeHierarchyItem> HierarchyItems
		{
			get { return _hierarchyItems ?? (_hierarchyItems = new Dictionary<int, CustomAttributeHierarchyItem>()); }
		}

		private IDictionary<int, CustomAttributeListItem> _listItems;
		/// <summary>
		/// Gets the list items.
		/// </summary>
		private IDictionary<int, CustomAttributeListItem> ListItems
		{
			get { return _listItems ?? (_listItems = new Dictionary<int, CustomAttributeListItem>()); }
		}

		private CustomAttributeProperties _propertiesMask;
		/// <summary>
		/// Gets the mask with the attribute properties.
		/// </summary>
		public CustomAttributeProperties PropertiesMask
		{
			get { return _propertiesMask; }
		}

		public bool ShowAsFilter
		{
			get { return (PropertiesMask & CustomAttributeProperties.ShowAsFilter) == CustomAttributeProperties.ShowAsFilter; }
		}

		public bool ShowAsColumn
		{
			get { return (PropertiesMask & CustomAttributeProperties.ShowAsColumn) == CustomAttributeProperties.ShowAsColumn; }
		}

		#endregion Properties

		#region Business Methods

		/// <summary>
		/// Gets the unspacified item.
		/// </summary>
		public ICustomAttributeItem GetUnspecifiedItem()
		{
			if(!UnspecifiedID.HasValue)
			{
				return null;
			}
			return GetItem(UnspecifiedID.Value);
		}

		/// <summary>
		/// Gets the default item for this attribute.
		/// </summary>
		public ICustomAttributeItem GetDefaultItem(byte levelNo)
		{
			ICustomAttributeItem item = null;
			if(Type == CustomAttributeType.Hierarchy)
			{
				item = HierarchyItems.Values.FirstOrDefault(delegate(CustomAttributeHierarchyItem item1)
				{
					return (item1 != null && item1.LevelNo == levelNo && item1.IsDefault);
				});
				if(item == null)
				{
					// Only one item should be default, we don't need to search within a level but within the whole attribute
					item = CustomAttributeHierarchyItem.GetDefault(ID, Entity, levelNo);
					// The key might already be present from GetItem; Add would then throw.
					if(item != null)
						HierarchyItems.Add(item.ID, (CustomAttributeHierarchyItem)item);
				}
			}
			else if(Type == CustomAttributeType.List)
			{
				item = ListItems.Values.FirstOrDefault(delegate(CustomAttributeListItem listItem)
				{
					return listItem != null && listItem.IsDefault;
				});
				if(item == null)
				{
					item = CustomAttributeListItem.GetDefault(ID, Entity);
					if(item != null)
						ListItems.Add(item.ID, (CustomAttributeListItem)item);
				}
			}
			return item;
		}

		/// <summary>
		/// Gets the item based on this custom attribute.
		/// </summary>
		/// <param name="id">Item ID.</param>
		public ICustomAttributeItem GetItem(int id)
		{
			if(Type == CustomAttributeType.Hierarchy)
			{
				if(HierarchyItems.ContainsKey(id))
				{
					return HierarchyItems[id];
				}
				else
				{
					CustomAttributeHierarchyItem item = CustomAttributeHierarchyItem.GetByID(id, Entity);
					// The loaded item is cached even when null, so a missing ID is not looked up
					// again.
					HierarchyItems.Add(id, item);
					return item;
				}
			}
			else if(Type == CustomAttributeType.List)
			{
				if(_listItems == null)
				{
					_listItems = new Dictionary<int, CustomAttributeListItem>();
				}
				if(_listItems.ContainsKey(id))
				{
					return _listItems[id];
				}
				else
				{
					CustomAttributeListItem item = CustomAttributeListItem.GetByID(id, Entity);
					_listItems.Add(id, item);
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the parent item.
		/// </summary>
		/// <param name="item">Item.</param>
		public ICustomAttributeItem GetParentItem(ICustomAttributeItem item)
		{
			// Level 1 items are at the top and have no parent.
			if(item == null || item.LevelNo <= 1 || Type != CustomAttributeType.Hierarchy)// Only hierarchies have parent items
			{
				return null;
			}
			CustomAttributeHierarchyItem hierarchyItem = item as CustomAttributeHierarchyItem;
			if(hierarchyItem != null)
			{
				if(hierarchyItem.ParentID.HasValue)
				{
					return GetItem(hierarchyItem.ParentID.Value);
				}
			}
			return null;
		}

		/// <summary>
		/// Formats the specified value based on its characteristics.
		/// </summary>
		/// <param name="value">Value.</param>
		public string FormatValue(object value)
		{
			return FormatValue(value, ApplicationContext.Current.DefaultCurrency, null);
		}

		/// <summary>
		/// Formats the specified value based on its characteristics and the specified currency, as needed.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="currencyInfo">Currency.</param>
		/// <param name="measureUnit">Measure unit to be used if format is Quantity.</param>
		public string FormatValue(object value, CurrencyInfo currencyInfo, IMeasureUnitBO measureUnit)
		{
			// Empty values give an empty string whatever the type.
			if(TypeHelper.IsEmptyValue(value))
			{
				return string.Empty;
			}

			if(Type == CustomAttributeType.Boolean)
			{
				return (bool)value.ConvertValue(typeof(bool)) ? Business.Properties.Resources.CommonTexts_Yes : Business.Properties.Resources.CommonTexts_No;
			}
			else if(Type == CustomAttributeType.Date)
			{
				DateTime? dt = value.ConvertValue(typeof(DateTime?)) as DateTime?;
				// DateTime.MinValue is treated as no value and shown empty.
				if(!dt.HasValue || dt.Value == DateTime.MinValue)
				{
					return string.Empty;
				}
				// A date type with any other format falls through to the format switch below.
				switch(Format)
				{
					case CustomAttributeFormat.Date:
						return Utilities.FormatShortDate(dt.Value, false, false);
					case CustomAttributeFormat.Time:
						return Utilities.FormatShortTime(dt.Value);
					case CustomAttributeFormat.DateTime:
						return Utilities.FormatShortDateAndTime(dt.Value, false);
				}
			}
			else if(Type == CustomAttributeType.Period)
			{
				// Any format other than Date or Time shows both day and time.
				TimePeriodKind periodKind = TimePeriodKind.DateTime;
				switch(Format)
				{
					case CustomAttributeFormat.Date:
						periodKind = TimePeriodKind.Date;
						break;
					case CustomAttributeFormat.Time:
						periodKind = TimePeriodKind.Time;
						break;
				}

				return new TimePeriod((TimePeriod)value.ConvertValue(typeof(TimePeriod)), periodKind).ToString();
			}

			switch(Format)
			{
				case CustomAttributeFormat.Percent:
					return Utilities.FormatPercentValue((decimal)value.ConvertValue(typeof(decimal)));
				case CustomAttributeFormat.Currency:
					return Utilities.FormatCurrencyValue((decimal)value.ConvertValue(typeof(decimal)), currencyInfo);
				case CustomAttributeFormat.Quantity:
					// The unit is shown only when a measure unit is given.
					return Utilities.FormatQuantityValue((decimal)value.ConvertValue(typeof(decimal)), measureUnit, measureUnit != null);
				case CustomAttributeFormat.Weight:
					return Utilities.FormatQuantityValue((decimal)value.ConvertValue(typeof(decimal)), MeasureUnitInfo.GetWeightMeasureUnit(), true);
				case CustomAttributeFormat.Volume:
					return Utilities.FormatQuantityValue((decimal)value.ConvertValue(typeof(decimal)), MeasureUnitInfo.GetVolumeMeasureUnit(), true);
				default:
					return Convert.ToString(value);
			}
		}

		/// <summary>
		/// Gets the formatted value.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="currencyInfo">Currency.</param>
		/// <param name="measureUnit">Measure unit to be used if format is Quantity.</param>
		public object GetFormattedValue(ICustomAttributeValue value, CurrencyInfo currencyInfo, IMeasureUnitBO measureUnit)
		{
			if(value == null)
			{
				// A missing Boolean value reads as false, not as empty text.
				if(Type == CustomAttributeType.Boolean)
				{
					return false;
				}
				return string.Empty;
			}
			switch(Type)
			{
				case CustomAttributeType.Hierarchy:
				case CustomAttributeType.List:
				case CustomAttributeType.Boolean:
					// These types show the value's own display text rather than going through
					// FormatValue.
					return value.DisplayValue;
				default:
					return value.IsEmpty ? string.Empty : FormatValue(value.Value, currencyInfo, measureUnit);
			}
		}

		/// <summary>
		/// Gets the attribute hierarchy level specified by parameter.
		/// </summary>
		/// <param name="levelNo">Hierarchy level number.</param>
		/// <returns>CustomAttributeHierarchyLevel</returns>
		public CustomAttributeHierarchyLevel GetLevel(byte levelNo)
		{
			// Levels are loaded once per instance on first call and kept after that.
			if(Type != CustomAttributeType.Hierarchy || levelNo > Levels)
			{
				return null;
			}
			if(_hierarchyLevels == null)
			{
				_hierarchyLevels = CustomAttributeHierarchyLevel.GetLevels(ID);
			}
			return _hierarchyLevels.FirstOrDefault(delegate(CustomAttributeHierarchyLevel x) { return x.LevelNo == levelNo; });
		}

		#endregion Business Methods

		#region Static
		public const string EntityProperty = "Entity",
			TypeProperty = "Type",
			PositionProperty = "Position",
			TextProperty = "Text",
			TextSgProperty = "TextSg",
			ColumnTextProperty = "ColumnText",
			FilterTextProperty = "FilterText",
			MaxCharsProperty = "MaxChars",
			LevelsProperty = "Levels",
			FormatProperty = "Format",
			UnspecifiedIDProperty = "UnspecifiedID",
			PropertiesMaskProperty = "PropertiesMask",
			CustomAttributePropertyPrefix = "Attribute";

		public static string GetName(int id)
		{
			return CustomAttributePropertyPrefix + id;
		}

		private IList<CustomAttributeHierarchyLevel> _hierarchyLevels;

		public object GetDefaultValue()
		{
			object defValue = null;
			switch(Type)
			{
				case CustomAttributeType.Decimal:
					// Decimal and Integer attributes use the type's minimum value as the default;
					// other types default to null.
					defValue = decimal.MinValue;
					break;
				case CustomAttributeType.Integer:
					defValue = int.MinValue;
					break;
			}
			return defValue;
		}

		internal static CustomAttributeInfo CreateForTest(int id, CustomAttributeEntity entity, CustomAttributeType type)
		{
			return CreateForTest(id, entity, type, null);
		}

		internal static CustomAttributeInfo CreateForTest(int id, CustomAttributeEntity entity, CustomAttributeType type, NamedItem unspecifiedItem)
		{
			CustomAttributeInfo attribute = new CustomAttributeInfo { _id = id, _entity = entity, _type = type };
			if(unspecifiedItem != null)
			{
				attribute._unspecifiedID = unspecifiedItem.ID;
			}
			return attribute;
		}

		public static CustomAttributeInfo GetByPropertyName(string propertyName)
		{
			// Names not starting with "Attribute" give null; a prefix followed by text that is not
			// a number throws in Convert.ToInt32. For example "Attribute12" reads attribute 12.
			if(!propertyName.StartsWith(CustomAttributePropertyPrefix))
			{
				return null;
			}
			return GetByID(Convert.ToInt32(propertyName.Substring(CustomAttributePropertyPrefix.Length)));
		}

		public static CustomAttributeInfo GetByID(int id)
		{
			return GetByID(id, () => new CustomAttributeInfo(), GetSelectQuery, true);
		}

		private static List<CustomAttributeInfo> GetCachedByEntity(CustomAttributeEntity attributeEntity)
		{
			List<CustomAttributeInfo> cachedList;
			if(_cache.ContainsKey(attributeEntity))
			{
				cachedList = _cache[attributeEntity];
			}
			else
			{
				cachedList = GetList(PropertyEquals(EntityProperty, attributeEntity),
					() => new CustomAttributeInfo(),
					GetSelectQuery,
					new[] { new PropertySortDescriptor(PositionProperty, SortDirection.Ascending) });
				// Each loaded attribute replaces any earlier cached copy with the same ID, so
				// lookups by ID return the same objects as this list.
				foreach(CustomAttributeInfo attribute in cachedList)
				{
					RemoveFromCache(attribute.ID);
					AddToCache(attribute);
				}
				_cache.Add(attributeEntity, cachedList);
			}
			return cachedList;
		}

		/// <summary>
		/// Gets a list of custom attribute for an entity.
		/// </summary>
		/// <param name="attributeEntity">Attribute entity kind.</param>
		public static List<CustomAttributeInfo> GetByEntity(CustomAttributeEntity attributeEntity)
		{
			// A copy is returned so callers cannot change the cached list.
			return new List<CustomAttributeInfo>(GetCachedByEntity(attributeEntity));
		}

		public static List<CustomAttributeInfo> GetColumnsAttributes(CustomAttributeEntity attributeEntity)
		{
			return new List<CustomAttributeInfo>(GetCachedByEntity(attributeEntity).Where(delegate(CustomAttributeInfo customAttribute)
			{
				return customAttribute.ShowAsColumn;
			}));
		}

		public static List<CustomAttributeInfo> GetFiltersAttributes(CustomAttributeEntity attributeEntity)
		{
			return new List<CustomAttributeInfo>(GetCachedByEntity(attributeEntity).Where(delegate(CustomAttributeInfo customAttribute)
			{
				return customAttribute.ShowAsFilter;
			}));
		}

		/// <summary>
		/// Initializes this instance from a record loaded by reader.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_dirty = record.GetBoolean(0);
			_id = record.GetInt32(1);
			// Entity, type, format and mask are stored as bytes and cast to their enums.
			_entity = (CustomAttributeEntity)record.GetByte(2);
			_type = (CustomAttributeType)record.GetByte(3);
			_position = record.GetByte(4);
			_text = record.GetString(5);
			_textSg = record.GetString(6);
			_columnText = record.GetString(7);
			_filterText = record.IsDBNull(8) ? null : record.GetString(8);
			_maxChars = record.GetByte(9);
			_format = (CustomAttributeFormat)record.GetByte(10);
			_unspecifiedID = !record.IsDBNull(11) ? record.GetInt32(11) : (int?)null;
			_levels = record.GetByte(12);
			_propertiesMask = (CustomAttributeProperties)record.GetByte(13);
		}

		private static string GetSelectQuery()
		{
			// The Name, NameSg, ColumnName and FilterName columns fill Text, TextSg, ColumnText
			// and FilterText; Initialize reads columns by position.
			return "SELECT [_Dirty], [ID], [Entity], [Type], [Position], [Name], [NameSg], [ColumnName], [FilterName], [MaxChars], [Format], [UnspecifiedID], [Levels], [PropertiesMask] FROM [_Attributes]";
		}

		public static void ClearCache()
		{
			// Both the base cache by ID and the per-entity lists are cleared, so the next access
			// reloads from the database.
			TaltedexBusinessObject<CustomAttributeInfo>.ClearCache();
			_cache.Clear();
		}
		#endregion Static
	}
}
