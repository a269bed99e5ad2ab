/*
 * Loads fridge categories as named objects. Each static getter hands the base class a factory and
 * the select query, and the base class builds each object through Initialize, which reads the
 * three columns by position.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only fridge category from [_FridgeCategories], filled by the synchronization.
    /// </summary>
    public class FridgeCategoryInfo : NamedBusinessObject<FridgeCategoryInfo>
    {
        /// <summary>
        /// Instances are created only through the factory lambdas in the static getters.
        /// </summary>
        protected FridgeCategoryInfo()
        {
        }

        #region Static methods

        public static FridgeCategoryInfo GetByID(int id)
        {
            return GetByID(id, () => new FridgeCategoryInfo(), GetSelectQuery, true);
        }

        public static List<FridgeCategoryInfo> GetList(IFilterSpecification<FridgeCategoryInfo> filterSpecification)
        {
            return TaltedexBusinessObject<FridgeCategoryInfo>.GetList(filterSpecification, () => new FridgeCategoryInfo(), GetSelectQuery);
        }

        public static List<FridgeCategoryInfo> GetAll()
        {
            // A null filter returns every category, including inactive ones.
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<FridgeCategoryInfo> GetAll(bool activeOnly)
        {
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            // The column positions follow GetSelectQuery. The status mask is stored as a byte and
            // cast to the flags.
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_FridgeCategories]";
        }
    }
}
