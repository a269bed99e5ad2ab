/*
 * Loads rows of [_DistributorDepots] as read-only objects that link a distributor to a depot and
 * carry the distributor's name. Objects can be fetched by ID, by a filter with an optional single
 * sort order, or by depot, where results are limited to active objects by default and sorted by
 * name. The three extra fields are also written to and read from JSON, under the same property
 * names in both directions, on top of the base object's JSON members.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using System.Collections.Generic;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;

namespace Fenrovo.Taltedex.Business.Model.Organization
{
    using System.Data;

    public class DistributorDepotInfo : NamedBusinessObject<DistributorDepotInfo>
    {
        public const string DistributorIDProperty = "DistributorID";
        public const string DepotIDProperty = "DepotID";
        public const string DistributorProperty = "Distributor";

        private int _distributorID;
        private int _depotID;
        private string _distributor;

        protected DistributorDepotInfo()
        {
        }

        #region Properties

        public int DistributorID { get { return _distributorID; } }
        public int DepotID { get { return _depotID; } }
        public string Distributor { get { return _distributor; } }
        #endregion

        #region Json

        /// <summary>
        /// Base members are written first; each field is written with its default value as the
        /// third argument: 0, 0 and null.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_distributorID", _distributorID, 0);
            writer.WritePropertyValue("_depotID", _depotID, 0);
            writer.WritePropertyValue("_distributor", _distributor, null);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Names handled here must match those written in OnWriteJson; any other name is passed
            // to the base class.
            switch (currentProperty)
            {
                case "_distributorID":
                    reader.ReadPropertyValue(ref _distributorID);
                    break;
                case "_depotID":
                    reader.ReadPropertyValue(ref _depotID);
                    break;
                case "_distributor":
                    reader.ReadPropertyValue(ref _distributor);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        public static DistributorDepotInfo GetByID(int id)
        {
            return GetByID(id, () => new DistributorDepotInfo(), GetSelectQuery, true);
        }

        public static List<DistributorDepotInfo> GetList(IFilterSpecification<DistributorDepotInfo> filterSpecification, PropertySortDescriptor sortDescriptor = null)
        {
            IEnumerable<PropertySortDescriptor> sortDescriptors = null;
            // A null sort descriptor is passed on as null, not as an empty array, so the base list
            // call gets no sort order.
            if (sortDescriptor != null)
                sortDescriptors = new[] { sortDescriptor };
            return GetList(filterSpecification, () => new DistributorDepotInfo(), GetSelectQuery, sortDescriptors);
        }

        /// <summary>
        /// For example, GetByDepotID(7) returns the active rows with DepotID 7, sorted by Name;
        /// passing false also returns inactive rows.
        /// </summary>
        public static List<DistributorDepotInfo> GetByDepotID(int depotID, bool onlyActive = true)
        {
            var query = PropertyEquals(DepotIDProperty, depotID);
            if (onlyActive)
                query = query.And(ActiveObjectFilter);
            return GetList(query, new PropertySortDescriptor(NameProperty, SortDirection.Ascending));
        }

        #region Overrides

        /// <summary>
        /// Ordinals follow the column order of GetSelectQuery, where the name is column 3 and the
        /// distributor name is column 6.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _distributorID = record.GetInt32(2);
            _name = record.GetString(3);
            _depotID = record.GetInt32(4);
            _statusMask = (StatusMaskFlags)record.GetByte(5);
            _distributor = record.GetString(6);
        }
        
        #endregion

        #region Non-Public Methods

        static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [DistributorID], [Name], [DepotID], [StatusMask], [Distributor] FROM [_DistributorDepots]";
        }

        #endregion
    }
}
