/*
 * Loads the reasons offered on uninstall requests from [_UninstallReasons] as read-only ID, name
 * and status mask. GetList is the single route to the base list helper, and GetAll passes it
 * either no filter or the base ActiveObjectFilter. GetByID goes to the base lookup, and both
 * helpers receive the select query and a factory.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only reason of an uninstall request from [_UninstallReasons], filled by the synchronization.
    /// </summary>
    public class UninstallReasonInfo : NamedBusinessObject<UninstallReasonInfo>
    {
        protected UninstallReasonInfo()
        {
        }

        #region Static methods

        public static UninstallReasonInfo GetByID(int id)
        {
            return GetByID(id, () => new UninstallReasonInfo(), GetSelectQuery, true);
        }

        public static List<UninstallReasonInfo> GetList(IFilterSpecification<UninstallReasonInfo> filterSpecification)
        {
            return TaltedexBusinessObject<UninstallReasonInfo>.GetList(filterSpecification, () => new UninstallReasonInfo(), GetSelectQuery);
        }

        public static List<UninstallReasonInfo> GetAll()
        {
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<UninstallReasonInfo> GetAll(bool activeOnly)
        {
            // False gives null, so inactive reasons are listed too.
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            // Reads by position, so [ID], [Name] and [StatusMask] must stay first, second and
            // third in the select query.
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_UninstallReasons]";
        }
    }
}
