/*
 * Loads fridge status records from [_FridgeStatuses] and never writes them back. Each record is an
 * ID, a name and a status mask. Every lookup goes through the shared base helpers, which get a
 * factory for empty instances and the select query below.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only fridge status from [_FridgeStatuses], filled by the synchronization.
    /// </summary>
    public class FridgeStatusInfo : NamedBusinessObject<FridgeStatusInfo>
    {
        protected FridgeStatusInfo()
        {
        }

        #region Static methods

        public static FridgeStatusInfo GetByID(int id)
        {
            // The lambda can reach the protected constructor, so this class's factory is the only
            // way the base helper gets new instances.
            return GetByID(id, () => new FridgeStatusInfo(), GetSelectQuery, true);
        }

        public static List<FridgeStatusInfo> GetList(IFilterSpecification<FridgeStatusInfo> filterSpecification)
        {
            return TaltedexBusinessObject<FridgeStatusInfo>.GetList(filterSpecification, () => new FridgeStatusInfo(), GetSelectQuery);
        }

        public static List<FridgeStatusInfo> GetAll()
        {
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<FridgeStatusInfo> GetAll(bool activeOnly)
        {
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            // Ordinals 0 to 2 follow the column order of the select query, so the two must change
            // together. The mask is read as a single byte.
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_FridgeStatuses]";
        }
    }
}
