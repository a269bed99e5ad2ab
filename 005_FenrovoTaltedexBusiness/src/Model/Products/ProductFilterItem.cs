/*
 * Represents a named entry in one of several numbered product filter tables, named _ProductFilter
 * followed by the filter number, together with a mask of filter properties. The static lookups
 * take a filter number, check it with Guard, and build the table name from it through
 * GetSelectQuery, leaving construction and Initialize to the base class helpers. CreateAllItem
 * makes an in-memory entry with id 0 for an 'all' choice. The mask also travels through the JSON
 * hooks next to the base class's own members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Products
{
    public class ProductFilterItem : NamedBusinessObject<ProductFilterItem>
    {

        #region Fields
        #region Fields: Properties Storage
        private ProductFilterProperties _propertiesMask;
        #endregion

        #region Fields: Property Names
        public const String PropertiesMaskProperty = "PropertiesMask";
        #endregion
        #endregion
        #region Constructors
        protected ProductFilterItem()
            : base()
        {
        }
        #endregion

        #region Properties
        public ProductFilterProperties PropertiesMask
        {
            get { return _propertiesMask; }
            protected set { SetProperty(ref _propertiesMask, value, PropertiesMaskProperty); }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Base members are written first, then the mask under the field name that OnReadJson looks
        /// for; the two names must stay equal or the mask is lost on a round trip.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue<ProductFilterProperties>("_propertiesMask", _propertiesMask, ProductFilterProperties.None);
        }

        protected override void OnReadJson(JsonTextReader reader, String currentProperty)
        {
            if (currentProperty == "_propertiesMask")
            {
                reader.ReadPropertyValue<ProductFilterProperties>(ref _propertiesMask);
                return;
            }
            base.OnReadJson(reader, currentProperty);
        }

        #region Methods: Database
        /// <summary>
        /// The filter number becomes part of the table name, so one method serves every numbered
        /// table; for filterNo 2 the query reads [_ProductFilter2].
        /// </summary>
        public static ProductFilterItem GetByID(Int32 id, Byte filterNo)
        {
            Guard.ArgumentGreaterThan((Int32)filterNo, nameof(filterNo), 3);
            return GetByID(id,
                () => new ProductFilterItem(),
                () => GetSelectQuery(filterNo),
                false);
        }

        public static BindingList<ProductFilterItem> GetAll(Byte filterNo)
        {
            Guard.ArgumentGreaterThan((Int32)filterNo, nameof(filterNo), 3);
            return GetByFilter(null,
                () => new ProductFilterItem(),
                () => GetSelectQuery(filterNo));
        }

        public static IDictionary<Int32, String> GetNames(Byte filterNo)
        {
            Guard.ArgumentGreaterThan((Int32)filterNo, nameof(filterNo), 3);
            // Reads only ID and Name, so no ProductFilterItem objects are built.
            String sqlSelectNames = $"SELECT [_ProductFilter{filterNo}].[ID], [_ProductFilter{filterNo}].[Name] FROM [_ProductFilter{filterNo}]";
            return DataContext.Database.ExecuteDictionary<Int32, String>(sqlSelectNames);
        }

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            // The mask column is read as a single byte and then cast, so only flag values that fit
            // in eight bits come through loading.
            _propertiesMask = (ProductFilterProperties)record.GetByte(3);
        }

        internal static ProductFilterItem CreateFromRecord(IDataRecord record)
        {
            ProductFilterItem item = new ProductFilterItem();
            item.Initialize(record);
            return item;
        }

        /// <summary>
        /// Built in memory, not read from a table: id 0, the localised text from the resources, and
        /// the mask supplied by the caller.
        /// </summary>
        internal static ProductFilterItem CreateAllItem(ProductFilterProperties properties)
        {
            return new ProductFilterItem()
            {
                _id = 0,
                _name = Resources.CommonTexts_AllF,
                _propertiesMask = properties,
            };
        }

        /// <summary>
        /// useDistinct only adds the DISTINCT keyword; the column list and its order stay the same
        /// as Initialize expects.
        /// </summary>
        internal static String GetSelectQuery(Byte filterNo, Boolean useDistinct = false)
        {
            return $"SELECT {(useDistinct ? "DISTINCT " : String.Empty)}[_ProductFilter{filterNo}].[_Dirty], [_ProductFilter{filterNo}].[ID], [_ProductFilter{filterNo}].[Name], [_ProductFilter{filterNo}].[PropertiesMask] FROM [_ProductFilter{filterNo}]";
        }
        #endregion
        #endregion
    }
}
