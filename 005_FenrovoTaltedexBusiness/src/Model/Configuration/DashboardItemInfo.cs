/*
 * Reads dashboard item definitions for one navigation context from the _DashboardItems table as
 * read-only objects. GetByContext hands a Context filter, a constructor lambda, GetSelectQuery and
 * an ascending Position sort to the inherited GetList. Initialize then maps each row by column
 * position, so the SELECT column order and the ordinals in Initialize must change together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Configuration
{
    public class DashboardItemInfo : NamedBusinessObject<DashboardItemInfo>
    {
        private NavigationContext _context;
        private String _caption, _description, _action;
        private byte _position;
        private bool _isNavigationItem;

        #region ctro

        private DashboardItemInfo() { }

        #endregion

        #region properties

        public NavigationContext Context { get { return _context; } }

        public String Caption { get { return _caption; } }

        public String Description { get { return _description; } }

        public String Action { get { return _action; } }

        public byte Position { get { return _position; } }

        public bool IsNavigationItem { get { return _isNavigationItem; } }

        #endregion
        #region factory

        /// <summary>
        /// Returns the items for the given context in ascending Position order. The enum is
        /// converted to byte because the Context column is read back with GetByte.
        /// </summary>
        public static List<DashboardItemInfo> GetByContext(NavigationContext context)
        {
            return GetList(PropertyEquals("Context", Convert.ToByte(context)), () => new DashboardItemInfo(), GetSelectQuery,
                new[] { new PropertySortDescriptor("Position", SortDirection.Asc) });
        }

        #endregion

        #region Mapping

        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _context = (NavigationContext)record.GetByte(1);
            _name = record.GetString(2);
            _caption = record.GetString(3);
            _description = record.IsDBNull(4) ? null : record.GetString(4);
            _action = record.IsDBNull(5) ? null : record.GetString(5);
            _position = record.GetByte(6);
            // IsNavigationItem is true exactly when the IsCustom column is false.
            _isNavigationItem = !record.GetBoolean(7);
        }

        private static String GetSelectQuery()
        {
            return "SELECT [_Dirty], [Context], [Code], [Caption], [Description], [Action], [Position], [IsCustom] FROM [_DashboardItems]";
        }

        #endregion
    }
}
