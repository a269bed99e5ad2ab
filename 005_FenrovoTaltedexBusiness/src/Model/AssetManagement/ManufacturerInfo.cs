/*
 * Loads fridge manufacturers from [_Manufacturers] as read-only ID, name and status mask. The
 * static methods pass the base helpers a factory for the protected constructor, the select query
 * and any filter given. Initialize fills each new instance from one row.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only fridge manufacturer from [_Manufacturers], filled by the synchronization.
    /// </summary>
    public class ManufacturerInfo : NamedBusinessObject<ManufacturerInfo>
    {
        protected ManufacturerInfo()
        {
        }

        #region Static methods

        public static ManufacturerInfo GetByID(int id)
        {
            return GetByID(id, () => new ManufacturerInfo(), GetSelectQuery, true);
        }

        public static List<ManufacturerInfo> GetList(IFilterSpecification<ManufacturerInfo> filterSpecification)
        {
            return TaltedexBusinessObject<ManufacturerInfo>.GetList(filterSpecification, () => new ManufacturerInfo(), GetSelectQuery);
        }

        public static List<ManufacturerInfo> GetAll()
        {
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<ManufacturerInfo> GetAll(bool activeOnly)
        {
            // With activeOnly false this is the same as GetAll(), which also passes null.
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            // Fields come from ordinals 0 to 2, in the order the select query lists its columns.
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_Manufacturers]";
        }
    }
}
