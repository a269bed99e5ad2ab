/*
 * Reads fridge subcategories from [_FridgeSubcategories] as ID, name and status mask, with no way
 * to save them. GetByID, GetList and the GetAll overloads all pass the base helpers a factory and
 * the select query. Initialize maps one row into the fields.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only fridge subcategory from [_FridgeSubcategories], filled by the synchronization.
    /// </summary>
    public class FridgeSubcategoryInfo : NamedBusinessObject<FridgeSubcategoryInfo>
    {
        protected FridgeSubcategoryInfo()
        {
        }

        #region Static methods

        public static FridgeSubcategoryInfo GetByID(int id)
        {
            return GetByID(id, () => new FridgeSubcategoryInfo(), GetSelectQuery, true);
        }

        public static List<FridgeSubcategoryInfo> GetList(IFilterSpecification<FridgeSubcategoryInfo> filterSpecification)
        {
            return TaltedexBusinessObject<FridgeSubcategoryInfo>.GetList(filterSpecification, () => new FridgeSubcategoryInfo(), GetSelectQuery);
        }

        public static List<FridgeSubcategoryInfo> GetAll()
        {
            // A null filter returns every row, the same result as GetAll(false).
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<FridgeSubcategoryInfo> GetAll(bool activeOnly)
        {
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            // Reads by ordinal, so the column order here and in the select query must agree. The
            // byte is cast straight to StatusMaskFlags.
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_FridgeSubcategories]";
        }
    }
}
