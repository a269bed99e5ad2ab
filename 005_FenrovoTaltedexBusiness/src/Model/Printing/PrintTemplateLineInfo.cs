using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// One line of a print template, from the _PrintTemplateLines table. A line with a
    /// DetailsCollection (the name of a collection property of the document, such as "Details")
    /// is repeated for every object of that collection; its ObjectDetailInfo and box-drawing items
    /// print per object, its constants and ObjectInfo items once, on the line itself.
    /// </summary>
    public class PrintTemplateLineInfo : TaltedexBusinessObject<PrintTemplateLineInfo>
    {
        #region Fields

        private int _printTemplateID;
        private int _lineNo;
        private string _detailsCollection;
        private List<PrintTemplateItemInfo> _items;

        #endregion

        #region Properties

        public int PrintTemplateID
        {
            get { return _printTemplateID; }
        }

        /// <summary>
        /// Settable, since printing moves the lines below a detail block down.
        /// </summary>
        public int LineNo
        {
            get { return _lineNo; }
            set { _lineNo = value; }
        }

        public string DetailsCollection
        {
            get { return _detailsCollection; }
        }

        private List<PrintTemplateItemInfo> Items
        {
            get { return _items ?? (_items = PrintTemplateItemInfo.GetByPrintTemplateLineID(ID)); }
        }

        #endregion

        protected PrintTemplateLineInfo()
        {
        }

        #region Items

        /// <summary>
        /// The items printed once on the line: every item of a plain line; the constants and
        /// ObjectInfo items of a detail line.
        /// </summary>
        public IList<PrintTemplateItemInfo> GetTemplateItems()
        {
            if (string.IsNullOrEmpty(_detailsCollection))
            {
                return Items.ToList();
            }

            return Items.Where(p => p.Category == PrintItemCategory.Constant || p.Category == PrintItemCategory.ObjectInfo).ToList();
        }

        /// <summary>
        /// The items printed for each object of the details collection: the ObjectDetailInfo and
        /// box-drawing items of a detail line; none for a plain line.
        /// </summary>
        public IList<PrintTemplateItemInfo> GetTemplateDetailItems()
        {
            if (string.IsNullOrEmpty(_detailsCollection))
            {
                return new List<PrintTemplateItemInfo>();
            }

            return Items.Where(p => p.Category == PrintItemCategory.ObjectDetailInfo || p.Category == PrintItemCategory.SpecialCharBox).ToList();
        }

        public bool HasConstantOrObjetInfoItem()
        {
            return Items.Any(p => p.Category == PrintItemCategory.Constant || p.Category == PrintItemCategory.ObjectInfo);
        }

        #endregion

        #region Static

        /// <summary>
        /// New instances on every call, by line number, since printing changes their LineNo.
        /// </summary>
        public static List<PrintTemplateLineInfo> GetByPrintTemplateID(int printTemplateID)
        {
            var result = new List<PrintTemplateLineInfo>();
            string query = GetSelectQuery() + " WHERE [PrintTemplateID] = @printTemplateID ORDER BY [LineNo]";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@printTemplateID", DbType.Int32, printTemplateID)))
            {
                while (reader.Read())
                {
                    var instance = new PrintTemplateLineInfo();
                    instance.Initialize(reader);
                    result.Add(instance);
                }
            }

            return result;
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [PrintTemplateID], [LineNo], [DetailsCollection] FROM [_PrintTemplateLines]";
        }

        #endregion

        /// <summary>
        /// Column ordinals follow GetSelectQuery.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _printTemplateID = record.GetInt32(2);
            _lineNo = record.GetInt32(3);
            _detailsCollection = record.IsDBNull(4) ? null : record.GetString(4);
        }
    }
}
