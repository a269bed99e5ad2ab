/*
 * Reads asset request statuses from [_RequestStatuses]. Each object carries ID, name and status
 * mask and has no save path. All lookups go to the base helpers with a factory and the select
 * query, and Initialize maps each row into the fields.
 */
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;

namespace Fenrovo.Taltedex.Business.Model.AssetManagement
{
    /// <summary>
    /// Read-only status of an asset request from [_RequestStatuses], filled by the synchronization.
    /// </summary>
    public class RequestStatusInfo : NamedBusinessObject<RequestStatusInfo>
    {
        protected RequestStatusInfo()
        {
        }

        #region Static methods

        public static RequestStatusInfo GetByID(int id)
        {
            // The factory reaches the protected constructor, which callers outside the class
            // hierarchy cannot.
            return GetByID(id, () => new RequestStatusInfo(), GetSelectQuery, true);
        }

        public static List<RequestStatusInfo> GetList(IFilterSpecification<RequestStatusInfo> filterSpecification)
        {
            return TaltedexBusinessObject<RequestStatusInfo>.GetList(filterSpecification, () => new RequestStatusInfo(), GetSelectQuery);
        }

        public static List<RequestStatusInfo> GetAll()
        {
            return GetList(null);
        }

        /// <summary>
        /// With activeOnly set, only the records whose status has the Active flag are returned.
        /// </summary>
        public static List<RequestStatusInfo> GetAll(bool activeOnly)
        {
            return GetList(activeOnly ? ActiveObjectFilter : null);
        }

        #endregion

        protected override void Initialize(IDataRecord record)
        {
            _id = record.GetInt32(0);
            _name = record.GetString(1);
            // Column 2 is read as one byte and cast to StatusMaskFlags. The ordinals match the
            // select list.
            _statusMask = (StatusMaskFlags)record.GetByte(2);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [ID], [Name], [StatusMask] FROM [_RequestStatuses]";
        }
    }
}
