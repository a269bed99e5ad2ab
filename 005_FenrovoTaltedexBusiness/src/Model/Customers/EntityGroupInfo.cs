/*
 * Loads display groups, each with an ID, a Position and a Caption, from [_hhcGroups] for a given
 * set of IDs. GetByIDs passes the base class a filter, a factory and the query, and Initialize
 * fills each object from a returned row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    public class EntityGroupInfo : NamedBusinessObject<EntityGroupInfo>
    {
        #region Private fields

		private int _position;
        
        #endregion
        
        #region Constructors

        protected EntityGroupInfo()
        { }

        #endregion

        #region Public properties

        public int Position
        {
            get { return _position; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// ids must not be null. EntityInfo.Groups calls this with the distinct group IDs of its
        /// fields.
        /// </summary>
        public static List<EntityGroupInfo> GetByIDs(IList<int> ids)
        {
            return GetList(PropertyIn("ID", ids.ToList()), () => new EntityGroupInfo(), () => GetSelectQuery());
        }

        #endregion

        #region Non-public methods

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Position], [Caption] FROM [_hhcGroups]";
        }

        /// <summary>
        /// Ordinals follow GetSelectQuery's column order. Caption fills the inherited name, and
        /// Position is read as a 16-bit value.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _position = record.GetInt16(2);
            _name = record.GetString(3);
        }

        #endregion
    }
}
