/*
 * Describes one printer model and turns its stored escape code texts into the bytes sent to the
 * printer. Each Get...Bytes method parses its text anew with ParseCodes. The number format depends
 * on the HexFormatCodes flag of the same printer, so the mask must be loaded before any codes are
 * parsed. GetCharMappings looks a printer up by ID and builds a table that replaces accented
 * letters unless the printer has the Diacritic option. Rows come from one table through the base
 * GetByID, GetList and GetByFilter, and Initialize turns NULL columns into zero, empty or null
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// Read-only mobile printer model loaded from the _Printers table: its code page, the blank
    /// lines it needs before and after a document, its options and the escape codes it takes.
    /// </summary>
    public class PrinterInfo : NamedBusinessObject<PrinterInfo>
    {
        #region Fields

        private int _codePage;
        private byte _linesBefore;
        private byte _linesAfter;
        /// <summary>
        /// Holds the option flags read from the PropertiesMask column. HexFormatCodes and Diacritic
        /// are tested here.
        /// </summary>
        private PrinterProperties _propertiesMask;
        /// <summary>
        /// The code texts as stored, or null when the column is NULL; ParseCodes turns null into no
        /// bytes.
        /// </summary>
        private string _initializeCodes;
        private string _finalizeCodes;
        private string _newLineCodes;
        private string _boldSelectCodes;
        private string _boldUnselectCodes;
        private string _italicSelectCodes;
        private string _italicUnselectCodes;

        #endregion

        #region Properties

        public int CodePage
        {
            get { return _codePage; }
        }

        public byte LinesBefore
        {
            get { return _linesBefore; }
        }

        public byte LinesAfter
        {
            get { return _linesAfter; }
        }

        public PrinterProperties PropertiesMask
        {
            get { return _propertiesMask; }
        }

        #endregion

        protected PrinterInfo()
        {
        }

        #region Escape codes

        public byte[] GetInitializeBytes()
        {
            // Returns a new array on every call, so a caller may change it without touching later
            // results.
            return ParseCodes(_initializeCodes);
        }

        public byte[] GetFinalizeBytes()
        {
            return ParseCodes(_finalizeCodes);
        }

        public byte[] GetNewLineBytes()
        {
            return ParseCodes(_newLineCodes);
        }

        public byte[] GetBoldSelectBytes()
        {
            return ParseCodes(_boldSelectCodes);
        }

        public byte[] GetBoldUnselectBytes()
        {
            return ParseCodes(_boldUnselectCodes);
        }

        public byte[] GetItalicSelectBytes()
        {
            return ParseCodes(_italicSelectCodes);
        }

        public byte[] GetItalicUnselectBytes()
        {
            return ParseCodes(_italicUnselectCodes);
        }

        /// <summary>
        /// The codes are stored as a list of byte values separated by spaces, commas or
        /// semicolons: decimal ("27,64"), or hexadecimal ("1B 40") when the printer has
        /// HexFormatCodes. An empty list gives no bytes.
        /// </summary>
        private byte[] ParseCodes(string codes)
        {
            if (string.IsNullOrEmpty(codes))
            {
                return new byte[0];
            }

            // With the flag, "1B 40" gives {27, 64}. Without it, "27,64" gives the same bytes.
            bool hex = (_propertiesMask & PrinterProperties.HexFormatCodes) == PrinterProperties.HexFormatCodes;
            // Separators may be mixed and repeated: "27, 64" gives two tokens, because the empty
            // entry between the comma and the space is removed.
            string[] tokens = codes.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            byte[] bytes = new byte[tokens.Length];
            for (int i = 0; i < tokens.Length; i++)
            {
                // A token above 255, such as "300" in decimal or "1FF" in hex, throws
                // OverflowException. A token that is not a number throws FormatException. In both
                // cases the whole call fails and no partial array is returned.
                bytes[i] = hex
                    ? byte.Parse(tokens[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                    : byte.Parse(tokens[i], NumberStyles.Integer, CultureInfo.InvariantCulture);
            }

            return bytes;
        }

        /// <summary>
        /// A printer without the Diacritic option prints the accented letters as their plain
        /// letters; a printer with it (or an unknown printer) gets no mapping.
        /// </summary>
        public static IDictionary<char, char> GetCharMappings(int printerID)
        {
            var mappings = new Dictionary<char, char>();
            PrinterInfo printer = GetByID(printerID);
            // An ID with no row gets an empty mapping, the same as a printer that can print the
            // accents.
            if (printer == null || (printer.PropertiesMask & PrinterProperties.Diacritic) == PrinterProperties.Diacritic)
            {
                return mappings;
            }

            const string accented = "ăâîșşțţĂÂÎȘŞȚŢáàäéèëíìïóòöőúùüűçñÁÀÄÉÈËÍÌÏÓÒÖŐÚÙÜŰÇÑ";
            const string plain = "aaisssttAAISSTTaaaeeeiiioooouuuucnAAAEEEIIIOOOOUUUUCN";
            // Each letter of accented maps to the letter at the same position in plain, and a
            // repeated key would overwrite the earlier one. The loop runs over accented, so plain
            // must be at least as long.
            for (int i = 0; i < accented.Length; i++)
            {
                mappings[accented[i]] = plain[i];
            }

            return mappings;
        }

        #endregion

        #region Static

        public static PrinterInfo GetByID(int id)
        {
            return GetByID(id, () => new PrinterInfo(), GetSelectQuery, true);
        }

        public static List<PrinterInfo> GetAll()
        {
            return GetList(null, () => new PrinterInfo(), GetSelectQuery);
        }

        public static BindingList<PrinterInfo> GetByFilter(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<PrinterInfo> filterSpecification)
        {
            // Unlike GetAll, gives the filtered printers as a BindingList.
            return GetByFilter(filterSpecification, () => new PrinterInfo(), GetSelectQuery);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [Name], [CodePage], [LinesBefore], [LinesAfter], [PropertiesMask], [InitializeCodes], [FinalizeCodes], [NewLineCodes], [BoldSelectCodes], [BoldUnselectCodes], [ItalicSelectCodes], [ItalicUnselectCodes] FROM [_Printers]";
        }

        #endregion

        /// <summary>
        /// Column ordinals follow GetSelectQuery.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.IsDBNull(2) ? string.Empty : record.GetString(2);
            // NULL numbers become 0. A NULL mask becomes no options, which also means decimal
            // codes and no Diacritic.
            _codePage = record.IsDBNull(3) ? 0 : record.GetInt32(3);
            _linesBefore = record.IsDBNull(4) ? (byte)0 : record.GetByte(4);
            _linesAfter = record.IsDBNull(5) ? (byte)0 : record.GetByte(5);
            _propertiesMask = record.IsDBNull(6) ? 0 : (PrinterProperties)record.GetInt32(6);
            _initializeCodes = record.IsDBNull(7) ? null : record.GetString(7);
            _finalizeCodes = record.IsDBNull(8) ? null : record.GetString(8);
            _newLineCodes = record.IsDBNull(9) ? null : record.GetString(9);
            _boldSelectCodes = record.IsDBNull(10) ? null : record.GetString(10);
            _boldUnselectCodes = record.IsDBNull(11) ? null : record.GetString(11);
            _italicSelectCodes = record.IsDBNull(12) ? null : record.GetString(12);
            _italicUnselectCodes = record.IsDBNull(13) ? null : record.GetString(13);
        }
    }
}
