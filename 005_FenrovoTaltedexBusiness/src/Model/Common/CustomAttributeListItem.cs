/*
 * Loads the list items that belong to one custom attribute from a table chosen by the attribute's
 * entity, and can put a built-in "all" entry with ID 0 at the head of the list. The static loaders
 * build filter specifications and pass them to the inherited GetByFilter or GetByID, together with
 * a factory and the select query from GetSelectQuery. Initialize then fills each object by column
 * position, so the column order in GetSelectQuery and the ordinals in Initialize must change
 * together. JSON reading and writing add the attribute ID to the base fields under one shared key.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.BusinessObjects.Attributes;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Common
{
    [PK("ID"), TableMapping("_Articleslistitems", true), Localizable(true), MarkDestroyable]
    public class CustomAttributeListItem : NamedBusinessObject<CustomAttributeListItem>, ICustomAttributeItem
    {
        /// <summary>
        /// Set only by Initialize, OnReadJson or CreateAllItem, because the public property has no
        /// setter.
        /// </summary>
        private int _attributeID;

        public const string AttributeIDProperty = "AttributeID";

        /// <summary>
        /// Instances come from the factory lambdas that the static loaders pass to the base class.
        /// </summary>
        protected CustomAttributeListItem() { }

        [FK("_Articles"), EName("SCr1761", 0), Property(AttributeIDProperty, DataType = DataType.Integer)]
        public int AttributeID
        {
            get { return _attributeID; }
        }

        /// <summary>
        /// Reached only through the interface and always returns 1, since a list item has no level
        /// of its own.
        /// </summary>
        byte ICustomAttributeItem.LevelNo
        {
            get { return 1; }
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            // The key written here must match the key in OnReadJson, or the attribute ID is lost
            // on a JSON round trip.
            writer.WritePropertyValue("_attributeID", _attributeID, 0);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Only the attribute-ID key is handled here. Every other property name goes to the
            // base class, so the shared fields still load.
            switch (currentProperty)
            {
                case "_attributeID":
                    reader.ReadPropertyValue(ref _attributeID);
                    break;

                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        /// <summary>
        /// Builds an object in memory without reading the database: ID 0, the localized "all" text
        /// as its name, and Active status.
        /// </summary>
        private static CustomAttributeListItem CreateAllItem(int attributeID)
        {
            return new CustomAttributeListItem
            {
                _id = 0,
                _attributeID = attributeID,
                _name = Resources.CommonTexts_AllF,
                _statusMask = StatusMaskFlags.Active
            };
        }

        public static CustomAttributeListItem GetByID(int id, CustomAttributeEntity attributeEntity)
        {
            return GetByID(id,
                () => new CustomAttributeListItem(),
                () => GetSelectQuery(attributeEntity),
                false);
        }

        public static CustomAttributeListItem GetDefault(int attributeID, CustomAttributeEntity attributeEntity)
        {
            // Adds the base default-object filter to the attribute filter and returns the first
            // match, or null when no item qualifies.
            return 
                GetByFilter(PropertyEquals(AttributeIDProperty, attributeID).And(DefaultObjectFilter), attributeEntity)
                .FirstOrDefault();
        }

        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public static BindingList<CustomAttributeListItem> GetUsedItems(int attributeID, CustomAttributeEntity attributeEntity, bool includeAllItem)
        {
            // Reads the distinct item IDs linked to this attribute from _CustomerListItemLinks.
            // This table is queried whatever attributeEntity is passed.
            var usedItems = DataContext.Database.ExecuteList<int>(
                "SELECT DISTINCT ListItemID FROM _CustomerListItemLinks WHERE AttributeID = @AttributeID ORDER BY ListItemID ",
                DataContext.Database.CreateParameter(AttributeIDProperty, DbType.Int32, attributeID)) as List<int>;

            BindingList<CustomAttributeListItem> list;

            // IsNullOrEmpty also covers a null from the "as" cast. With no linked IDs the method
            // skips the IN query and returns an empty list, or a list holding only the all item.
            if (usedItems.IsNullOrEmpty())
            {
                list = new BindingList<CustomAttributeListItem>();
                if (includeAllItem)
                {
                    list.Add(CreateAllItem(attributeID));
                }
                return list;
            }

            var filter = PropertyEquals(AttributeIDProperty, attributeID);
            // When the all item is requested, inactive items are kept too. The list is limited to
            // active items only when the all item is left out.
            if (!includeAllItem)
            {
                filter = filter.And(ActiveObjectFilter);
            }
            filter = filter.And(PropertyIn("ID", usedItems));
            list = GetByFilter(filter, attributeEntity);
            if (includeAllItem)
            {
                // Inserted after loading, so the all item stays first even though the query sorts
                // by name.
                list.Insert(0, CreateAllItem(attributeID));
            }

            return list;
        }

        public static BindingList<CustomAttributeListItem> GetItems(int attributeID, CustomAttributeEntity attributeEntity, bool includeAllItem)
        {
            var filter = PropertyEquals(AttributeIDProperty, attributeID);
            if (!includeAllItem)
            {
                filter = filter.And(ActiveObjectFilter);
            }

            var list = GetByFilter(filter, attributeEntity);
            if (includeAllItem)
            {
                list.Insert(0, CreateAllItem(attributeID));
            }

            return list;
        }

        public static BindingList<CustomAttributeListItem> GetByFilter(IFilterSpecification<CustomAttributeListItem> filterSpecification, CustomAttributeEntity attributeEntity)
        {
            return GetByFilter(filterSpecification,
                () => new CustomAttributeListItem(),
                () => GetSelectQuery(attributeEntity),
                new[] { new PropertySortDescriptor(NameProperty, SortDirection.Ascending) }
                );
        }

        [SuppressMessage("ReSharper", "ImplicitlyCapturedClosure")]
        public static string GetSelectQuery(CustomAttributeEntity attributeEntity)
        {
            // The entity enum is formatted into the table name, so Product gives
            // [_ProductListItems]. Initialize reads these five columns by position.
            return string.Format(
                "SELECT [_Dirty], [ID], [AttributeID], [Name], [StatusMask] FROM [_{0}ListItems]",
                attributeEntity);
        }

        [SuppressMessage("ReSharper", "ImplicitlyCapturedClosure")]
        internal static BindingList<CustomAttributeListItem> GetBySubquery(CustomAttributeInfo attributeInfo, string subquery, bool includeAllItem)
        {
            // Passes no filter and instead appends the caller's subquery text unchanged inside an
            // IN clause, for example "... WHERE ID IN (SELECT ...)".
            var list = GetByFilter(null,
                                   () => new CustomAttributeListItem(),
                                   () => string.Format("{0} WHERE ID IN ({1})", GetSelectQuery(attributeInfo.Entity), subquery),
                                   new[] { new PropertySortDescriptor(NameProperty, SortDirection.Ascending) }
                );
            if (includeAllItem)
            {
                list.Insert(0, CreateAllItem(attributeInfo.ID));
            }
            return list;
        }

        [DebuggerStepThrough]
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals 0 to 4 follow the SELECT column list. StatusMask is read as a byte and cast
            // to the flags enum.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _attributeID = record.GetInt32(2);
            _name = record.GetString(3);
            _statusMask = (StatusMaskFlags) record.GetByte(4);
        }
    }
}
