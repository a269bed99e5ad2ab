using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// One item of a print template line, from the _PrintTemplateItems table. Item holds the text
    /// of a constant, the characters of a box-drawing item, or "Object.Property" for an item that
    /// prints a value of the document (ObjectInfo) or of a detail (ObjectDetailInfo).
    /// </summary>
    public class PrintTemplateItemInfo : TaltedexBusinessObject<PrintTemplateItemInfo>
    {
        #region Fields

        private int _printTemplateLineID;
        private PrintItemCategory _category;
        private string _item;
        private int _columnNo;
        private int _length;
        private int _startFrom;
        private PrintItemAlign _itemAlign;
        private bool _styleBold;
        private bool _styleItalic;
        private string _type;
        private string _format;

        #endregion

        #region Properties

        public int PrintTemplateLineID
        {
            get { return _printTemplateLineID; }
        }

        public PrintItemCategory Category
        {
            get { return _category; }
        }

        public string Item
        {
            get { return _item; }
        }

        public int ColumnNo
        {
            get { return _columnNo; }
        }

        public int Length
        {
            get { return _length; }
        }

        public int StartFrom
        {
            get { return _startFrom; }
        }

        public PrintItemAlign ItemAlign
        {
            get { return _itemAlign; }
        }

        public bool StyleBold
        {
            get { return _styleBold; }
        }

        public bool StyleItalic
        {
            get { return _styleItalic; }
        }

        /// <summary>
        /// The kind of value printed: "S"/"s" text, "t" date and time, "P"/"p" period, "D"/"d"
        /// decimal, "L"/"l" integer, "B" byte, "b" yes/no.
        /// </summary>
        public string Type
        {
            get { return _type; }
        }

        public string Format
        {
            get { return _format; }
        }

        /// <summary>
        /// The object part of "Object.Property"; the whole item when it has no dot.
        /// </summary>
        public string ValueObjectName
        {
            get
            {
                if (string.IsNullOrEmpty(_item))
                {
                    return string.Empty;
                }

                int dot = _item.IndexOf('.');
                return dot < 0 ? _item : _item.Substring(0, dot);
            }
        }

        /// <summary>
        /// The property part of "Object.Property"; empty when the item has no dot.
        /// </summary>
        public string ValueProperyName
        {
            get
            {
                if (string.IsNullOrEmpty(_item))
                {
                    return string.Empty;
                }

                int dot = _item.IndexOf('.');
                return dot < 0 ? string.Empty : _item.Substring(dot + 1);
            }
        }

        #endregion

        protected PrintTemplateItemInfo()
        {
        }

        #region Formats

        /// <summary>
        /// The .NET date and time format of a "t" or "P" item; the short date when none is set.
        /// </summary>
        public string GetDateTimeFormat()
        {
            return string.IsNullOrEmpty(_format) ? "d" : _format;
        }

        /// <summary>
        /// Reads the format of a "D" item: an optional kind letter (N number, C currency, P
        /// percent), the number of decimals (2 when missing) and, for a percent, a trailing "%"
        /// when the percent sign is printed. "C2" is a currency with 2 decimals, "P1%" a percent
        /// with 1 decimal and its sign, "P1" the same value as a plain number (12.5).
        /// </summary>
        public void ParseDecimalFormat(out int decimalPlaces, out bool isCurrency, out bool isPercent, out bool isMetric)
        {
            decimalPlaces = 2;
            isCurrency = false;
            isPercent = false;
            isMetric = false;

            string format = (_format ?? string.Empty).Trim();
            if (format.Length == 0)
            {
                return;
            }

            int index = 0;
            char kind = char.ToUpperInvariant(format[0]);
            if (kind == 'C' || kind == 'P' || kind == 'N')
            {
                isCurrency = kind == 'C';
                isPercent = kind == 'P';
                index = 1;
            }

            if (format.EndsWith("%", StringComparison.Ordinal))
            {
                isMetric = true;
                format = format.Substring(0, format.Length - 1);
            }

            int places;
            if (index < format.Length && int.TryParse(format.Substring(index), NumberStyles.Integer, CultureInfo.InvariantCulture, out places))
            {
                decimalPlaces = places;
            }
        }

        #endregion

        #region Static

        public static PrintTemplateItemInfo GetByID(int id)
        {
            return GetByID(id, () => new PrintTemplateItemInfo(), GetSelectQuery);
        }

        /// <summary>
        /// The items of one template line, by column.
        /// </summary>
        public static List<PrintTemplateItemInfo> GetByPrintTemplateLineID(int printTemplateLineID)
        {
            var result = new List<PrintTemplateItemInfo>();
            string query = GetSelectQuery() + " WHERE [PrintTemplateLineID] = @printTemplateLineID ORDER BY [ColumnNo]";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@printTemplateLineID", DbType.Int32, printTemplateLineID)))
            {
                while (reader.Read())
                {
                    var instance = new PrintTemplateItemInfo();
                    instance.Initialize(reader);
                    result.Add(instance);
                }
            }

            return result;
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [PrintTemplateLineID], [Category], [Item], [ColumnNo], [Length], [StartFrom], [Align], [Bold], [Italic], [Type], [Format] FROM [_PrintTemplateItems]";
        }

        #endregion

        /// <summary>
        /// Column ordinals follow GetSelectQuery.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _printTemplateLineID = record.GetInt32(2);
            _category = (PrintItemCategory)record.GetByte(3);
            _item = record.IsDBNull(4) ? string.Empty : record.GetString(4);
            _columnNo = record.IsDBNull(5) ? 0 : record.GetInt32(5);
            _length = record.IsDBNull(6) ? 0 : record.GetInt32(6);
            _startFrom = record.IsDBNull(7) ? 0 : record.GetInt32(7);
            _itemAlign = record.IsDBNull(8) ? PrintItemAlign.Left : (PrintItemAlign)record.GetByte(8);
            _styleBold = !record.IsDBNull(9) && record.GetBoolean(9);
            _styleItalic = !record.IsDBNull(10) && record.GetBoolean(10);
            _type = record.IsDBNull(11) ? string.Empty : record.GetString(11);
            _format = record.IsDBNull(12) ? string.Empty : record.GetString(12);
        }
    }
}
