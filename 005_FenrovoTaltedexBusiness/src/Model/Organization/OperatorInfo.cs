/*
 * Reads operators from the _Operators table as named objects that carry their distributor depot,
 * with JSON support for that extra field. Lookups go through base class helpers, which receive a
 * factory, the select query and optional filters or sorts. Initialize then maps the five columns
 * by position.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    public class OperatorInfo: NamedBusinessObject<OperatorInfo>
    {
        protected OperatorInfo()
        {}

        public int DistributorDepotID
        {
            get { return _distributorDepotID; }
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_distributorDepotID", _distributorDepotID, 0);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            if(currentProperty == "_distributorDepotID")
                reader.ReadPropertyValue(ref _distributorDepotID);
            else
                base.OnReadJson(reader, currentProperty);
        }

        public static OperatorInfo GetByID(int id)
        {
            return GetByID(id, ()=> new OperatorInfo(), GetSelectQuery, true);
        }

        /// <summary>
        /// A single sort descriptor is wrapped in a one-element array. Without one, null is passed
        /// and no sort is requested.
        /// </summary>
        public static List<OperatorInfo> GetList(IFilterSpecification<OperatorInfo> filterSpecification, PropertySortDescriptor sortDescriptor = null)
        {
            IEnumerable<PropertySortDescriptor> sorts = null;
            if(sortDescriptor != null)
                sorts = new PropertySortDescriptor[]{sortDescriptor};
            return GetList(filterSpecification, ()=> new OperatorInfo(), GetSelectQuery, sorts);
        }

        /// <summary>
        /// Filters on the depot and, by default, also on ActiveObjectFilter, then sorts by name
        /// ascending. Pass false to include inactive operators as well.
        /// </summary>
        public static List<OperatorInfo> GetByDistributorDepot(int distributorDepotID, bool onlyActive = true)
        {
            IFilterSpecification<OperatorInfo> filter = PropertyEquals(DistributorDepotIDProperty, distributorDepotID); 
            if(onlyActive)
                filter = filter.And(ActiveObjectFilter);
            return GetList(filter, new PropertySortDescriptor(NameProperty, SortDirection.Ascending));

        }

        /// <summary>
        /// StatusMask is read as a byte and stored in the base status field. The ordinals follow
        /// GetSelectQuery.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _distributorDepotID = record.GetInt32(3);
            _statusMask = (StatusMaskFlags)record.GetByte(4);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [Name], [DistributorDepotID], [StatusMask] FROM [_Operators]";
        }

        private int _distributorDepotID;
    
        /// <summary>
        /// Used as the column name in the depot filter, so it must match the select list.
        /// </summary>
        public const string DistributorDepotIDProperty = "DistributorDepotID";
    }
}
