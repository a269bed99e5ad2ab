/*
 * Loads navigation groups for one navigation context from the _OperationGroups table, sorted by
 * Position ascending. It goes through the inherited GetList with a Context filter, a constructor
 * lambda and GetSelectQuery. Initialize maps each row by ordinal, so its indexes follow the column
 * order of the SELECT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Configuration
{
    public class NavigationGroupInfo : NamedBusinessObject<NavigationGroupInfo>
    {
        private byte _position;
        private NavigationContext _context;

        #region ctro
        
        /// <summary>
        /// Protected, so subclasses can call it.
        /// </summary>
        protected NavigationGroupInfo() { }

        #endregion

        #region properties

        public byte Position { get { return _position; } }

        public NavigationContext Context { get { return _context; } }

        #endregion
        #region factory
                
        public static List<NavigationGroupInfo> GetByContext(NavigationContext context)
        {
            return GetList(PropertyEquals("Context", Convert.ToByte(context)), () => new NavigationGroupInfo(), GetSelectQuery,
                new[] { new PropertySortDescriptor("Position", SortDirection.Asc) });
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Ordinals 0 to 4 match the SELECT: dirty flag, ID, Caption stored as the name, Position
        /// and Context. None of them is checked for DBNull.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _position = record.GetByte(3);
            _context = (NavigationContext)record.GetByte(4);
        }

        private static String GetSelectQuery() 
        { 
            return "SELECT [_Dirty], [ID], [Caption], [Position], [Context] FROM [_OperationGroups]"; 
        }

        #endregion
    }
}
