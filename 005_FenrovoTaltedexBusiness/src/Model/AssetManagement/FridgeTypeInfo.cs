/*
 * Loads fridge types from [_FridgeTypes], one read-only object per row holding ID, name and status
 * mask. Lookups are handed to the base class with a factory for the protected constructor and the
 * select query. Initialize copies each row into the fields.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only fridge type from [_FridgeTypes], filled by the synchronization.
    /// </summary>
    public class FridgeTypeInfo : NamedBusinessObject<FridgeTypeInfo>
    {
        protected FridgeTypeInfo()
        {
        }

        #region Static methods

        public static FridgeTypeInfo GetByID(int id)
        {
            return GetByID(id, () => new FridgeTypeInfo(), GetSelectQuery, true);
        }

        public static List<FridgeTypeInfo> GetList(IFilterSpecification<FridgeTypeInfo> filterSpecification)
        {
            return TaltedexBusinessObject<FridgeTypeInfo>.GetList(filterSpecification, () => new FridgeTypeInfo(), GetSelectQuery);
        }

        public static List<FridgeTypeInfo> GetAll()
        {
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<FridgeTypeInfo> GetAll(bool activeOnly)
        {
            // ActiveObjectFilter comes from the base class. False passes no filter, so all rows
            // come back.
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            // Index 0 is [ID], 1 is [Name] and 2 is [StatusMask], as listed in the select query.
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_FridgeTypes]";
        }
    }
}
