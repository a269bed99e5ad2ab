/*
 * Reads the malfunction types used on service requests from [_MalfunctionTypes] and never saves
 * them. It offers lookup by ID, by filter or in full. Each call hands the base helpers the select
 * query and a factory, and Initialize maps a row into ID, name and status mask.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only malfunction type of a service request from [_MalfunctionTypes], filled by the synchronization.
    /// </summary>
    public class MalfunctionTypeInfo : NamedBusinessObject<MalfunctionTypeInfo>
    {
        protected MalfunctionTypeInfo()
        {
        }

        #region Static methods

        public static MalfunctionTypeInfo GetByID(int id)
        {
            return GetByID(id, () => new MalfunctionTypeInfo(), GetSelectQuery, true);
        }

        public static List<MalfunctionTypeInfo> GetList(IFilterSpecification<MalfunctionTypeInfo> filterSpecification)
        {
            return TaltedexBusinessObject<MalfunctionTypeInfo>.GetList(filterSpecification, () => new MalfunctionTypeInfo(), GetSelectQuery);
        }

        public static List<MalfunctionTypeInfo> GetAll()
        {
            // Null means no filter, so this returns inactive rows too.
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<MalfunctionTypeInfo> GetAll(bool activeOnly)
        {
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            // A byte-sized [StatusMask] column is expected at ordinal 2. Its type and its position
            // in the select query must stay in step with this read.
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_MalfunctionTypes]";
        }
    }
}
