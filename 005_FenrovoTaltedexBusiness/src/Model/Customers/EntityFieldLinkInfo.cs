/*
 * Reads rows from [_hhcFieldLinks] that tell where a field's list of choices comes from: the
 * source table, the key, display and sort columns, an optional filter and a record count. GetByID
 * and GetByIDs pass the base class a filter, a factory and GetSelectQuery, and the base class
 * calls Initialize for each returned row. Because of that, the query's column order and the
 * ordinals read in Initialize must stay in step.
 */
using System.Linq;
using System.Data;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    internal class EntityFieldLinkInfo : TaltedexBusinessObject<EntityFieldLinkInfo>
    {
        #region Properties definitions

        public const string FieldIDProperty = "FieldID";

        #endregion

        private int _fieldID;
        private string _tableName;
        private string _keyField;
        private string _displayField;
        private string _sortField;
        private string _filter;
        private int _recordsCount;

        #region Constructors

        private EntityFieldLinkInfo()
        { }

        #endregion

        #region Public properties

        /// <summary>
        /// ID is the field ID, so a link and the field it serves share one key, and EntityInfo
        /// matches them on that value.
        /// </summary>
        public override int ID
        {
            get { return FieldID; }
        }

        public int FieldID
        {
            get { return _fieldID; }
        }

        public string TableName
        {
            get { return _tableName; }
        }

        public string KeyField
        {
            get { return _keyField; }
        }

        public string DisplayField
        {
            get { return _displayField; }
        }

        public string SortField
        {
            get { return _sortField; }
        }

        public string Filter
        {
            get { return _filter; }
        }

        public int RecordsCount
        {
            get { return _recordsCount; }
        }

        /// <summary>
        /// More than 10 records counts as large, so 11 gives true and 10 gives false. EntityInfo
        /// copies this onto the field and uses it to choose the IsValid literal in its link query.
        /// </summary>
        public bool HasLargeData
        {
            get { return RecordsCount > 10; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null when no row has this FieldID.
        /// </summary>
        public static EntityFieldLinkInfo GetByID(int id)
        {
            return GetByFilter(PropertyEquals(FieldIDProperty, id),
                () => new EntityFieldLinkInfo(),
                () => GetSelectQuery()).FirstOrDefault();
        }

        /// <summary>
        /// ids must not be null, because ToList is called on it before the filter is built.
        /// </summary>
        public static IList<EntityFieldLinkInfo> GetByIDs(IList<int> ids)
        {
            return GetList(PropertyIn(FieldIDProperty, ids.ToList()),
                () => new EntityFieldLinkInfo(),
                () => GetSelectQuery());
        }

        #endregion

        #region Non-public methods

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [FieldID], [LinkTable], [KeyField], [DisplayField], [SortField], [Filter], [Records] FROM [_hhcFieldLinks]";
        }

        /// <summary>
        /// Ordinals 0 to 7 follow the SELECT column order. SortField and Filter may be NULL and
        /// then become null, and Records is read as a 16-bit value and widened to int.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _fieldID = record.GetInt32(1);
            _tableName = record.GetString(2);
            _keyField = record.GetString(3);
            _displayField = record.GetString(4);
            _sortField = record.IsDBNull(5) ? null : record.GetString(5);
            _filter = record.IsDBNull(6) ? null : record.GetString(6);
            _recordsCount = record.GetInt16(7);
        }

        #endregion
    }
}
