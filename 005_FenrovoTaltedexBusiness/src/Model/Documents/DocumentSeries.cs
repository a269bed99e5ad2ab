/*
 * Models a document numbering series loaded from the _DocumentSeries table. Each series has a
 * document type, an optional prefix and suffix, a start and end number kept as strings, and a
 * counter of numbers already used. The next number is the start number plus the counter,
 * zero-padded to the width of the start number and joined to the prefix and suffix with dots.
 * GetBySeries works the other way: it splits a typed series string into prefix, number and suffix,
 * then looks among the series of one document type for one whose parts and range fit. Only the
 * dirty flag and the counter are written back, through Save, which then reloads the row.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class DocumentSeries : TaltedexBusinessObject<DocumentSeries>, IDatabaseObject
    {
        #region Constants

        /// <summary>
        /// Property names used both for change notifications and as the property side of filter
        /// specifications.
        /// </summary>
        public const string DocumentTypeProperty = "DocumentType";
        public const string PrefixProperty = "Prefix";
        public const string StartNumberProperty = "StartNumber";
        public const string EndNumberProperty = "EndNumber";
        public const string SuffixProperty = "Suffix";
        public const string PrintLayoutIDProperty = "PrintLayoutID";
        public const string CounterProperty = "Counter";

        /// <summary>
        /// Joins prefix, number and suffix when a series string is built, and splits it again when
        /// one is parsed.
        /// </summary>
        public const char Separator = '.';

        #endregion

        #region Fields

        private DocumentType _documentType;
        private string _prefix;
        /// <summary>
        /// Kept as text because its length fixes the zero-padded width of every formatted number,
        /// while its numeric value is the base that Counter is added to.
        /// </summary>
        private string _startNumber;
        private string _endNumber;
        private string _suffix;
        private int? _printLayoutID;
        private int _counter;

        #endregion

        #region Construction

        protected DocumentSeries() { }

        #endregion

        #region Properties

        public DocumentType DocumentType
        {
            get { return _documentType; }
        }

        public string Prefix
        {
            get { return _prefix; }
        }

        public string StartNumber
        {
            get { return _startNumber; }
        }

        public string EndNumber
        {
            get { return _endNumber; }
        }

        public string Suffix
        {
            get { return _suffix; }
        }

        public int? PrintLayoutID
        {
            get { return _printLayoutID; }
        }

        public int Counter
        {
            get { return _counter; }
            set
            {
                if (_counter != value)
                {
                    _counter = value;
                    OnPropertyChanged(CounterProperty);
                }
            }
        }

        /// <summary>
        /// Start number plus counter: with StartNumber "0001" and Counter 4 this gives 5.
        /// </summary>
        public int CurrentNumber
        {
            get
            {
                return GetNumber(StartNumber) + Counter;
            }
        }

        public string FormattedCurrentNumber
        {
            get { return FormatNumber(CurrentNumber); }
        }

        /// <summary>
        /// True once the current number has passed the end number: with StartNumber "0001",
        /// EndNumber "0010" and Counter 10, CurrentNumber is 11, which is greater than 10.
        /// </summary>
        public bool IsConsumed
        {
            get { return CurrentNumber > Convert.ToInt32(TypeHelper.ConvertValue(EndNumber, typeof(int))); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Pads with zeros to the width of StartNumber, so 5 with StartNumber "0001" becomes
        /// "0005". A number wider than StartNumber is left as it is and not cut.
        /// </summary>
        private string FormatNumber(int number)
        {
            return Convert.ToString(number).PadLeft(StartNumber.Length, '0');
        }

        /// <summary>
        /// Builds the series text for the given number, or for CurrentNumber when none is passed.
        /// For example, prefix "A", suffix "B" and number 5 give "A.0005.B".
        /// </summary>
        public string GetProposedSeries(int? number = null)
        {
            return GetProposedSeries(Prefix, FormatNumber(number ?? CurrentNumber), Suffix);
        }

        /// <summary>
        /// Returns the number part of a series string, but only if GetBySeries finds a matching
        /// series; otherwise it returns an empty string. The first token is taken when there is no
        /// separator or the matched series has no prefix, as in "0005.B". Otherwise the second
        /// token is taken, as in "A.0005".
        /// </summary>
        public static string DeduceNumberPart(string series, DocumentType documentType)
        {
            DocumentSeries seriesItem = GetBySeries(series, documentType);
            if (seriesItem != null)
            {
                string[] tokens = series.Split(Separator);
                if (tokens.Length == 1 || string.IsNullOrEmpty(seriesItem.Prefix))
                    return tokens[0];
                return tokens[1];
            }

            return string.Empty;
        }

        /// <summary>
        /// Splits a series string into three slots: prefix, number and suffix. It returns the slot
        /// at the part's integer value minus one, so values 1 to 3 select those slots. An empty
        /// string or Unspecified returns the input unchanged.
        /// </summary>
        private static string GetPart(string series, DocumentSeriesPart part)
        {
            if (string.IsNullOrEmpty(series) || part == DocumentSeriesPart.Unspecified)
                return series;

            string[] parts = new string[3];
            string[] tokens = series.Split(Separator);
            switch (tokens.Length)
            {
                case 1:
                    // A single token goes to the number slot if it parses as an integer, otherwise
                    // to the prefix slot. So "ABC" leaves the number slot null.
                    parts[int.TryParse(tokens[0], out _) ? 1 : 0] = tokens[0].Trim();
                    break;
                case 2:
                    // With two tokens, a numeric first token is read as number.suffix ("0005.B"),
                    // otherwise as prefix.number ("A.0005").
                    int isNumber = int.TryParse(tokens[0], out _) ? 1 : 0;
                    parts[isNumber] = tokens[0].Trim();
                    parts[isNumber + 1] = tokens[1].Trim();
                    break;
                default:
                    // Three or more tokens fill the slots in order, and any tokens after the third
                    // are ignored.
                    for (int i = 0; i < parts.Length; i++)
                    {
                        parts[i] = tokens[i].Trim();
                    }
                    break;
            }

            // A part value above 3 has no slot and yields null.
            if (parts.Length < Convert.ToInt32(part))
                return null;

            return parts[Convert.ToInt32(part) - 1];
        }

        public static int GetNumber(string number)
        {
            return Convert.ToInt32(TypeHelper.ConvertValue(number, typeof(int)));
        }

        /// <summary>
        /// Sets the counter so that CurrentNumber equals the given number: with StartNumber "0001"
        /// and number 7, the counter becomes 6. It writes the field directly, so no Counter change
        /// notification is raised.
        /// </summary>
        public void UpdateCurrentNumber(int number)
        {
            _counter = number - GetNumber(_startNumber);
        }

        /// <summary>
        /// The separator is added only next to a non-empty prefix or suffix. So no prefix, number
        /// "0005" and suffix "B" give "0005.B".
        /// </summary>
        private static string GetProposedSeries(string prefix, string number, string suffix)
        {
            string series = string.Empty;
            if (!string.IsNullOrEmpty(prefix))
                series = prefix + Separator;

            series += number;

            if (!string.IsNullOrEmpty(suffix))
                series = series + Separator + suffix;

            return series;
        }

        /// <summary>
        /// The enum value is converted to a byte to match the DocumentTypeID column.
        /// </summary>
        public static IFilterSpecification<DocumentSeries> GetDocumentTypeFilter(DocumentType documentType)
        {
            return PropertyEquals(DocumentTypeProperty, "DocumentTypeID", Convert.ToByte(documentType));
        }

        public static DocumentSeries GetByID(int id)
        {
            return GetByID(id, () => new DocumentSeries(), GetSelectQuery, false);
        }

        public static List<DocumentSeries> GetList(IFilterSpecification<DocumentSeries> filterSpecification)
        {
            return GetList(filterSpecification, () => new DocumentSeries(), GetSelectQuery);
        }

        /// <summary>
        /// Returns the first series of the document type whose prefix, suffix, number width and
        /// start to end range all fit the given text, or null if none fits or the text is empty.
        /// </summary>
        public static DocumentSeries GetBySeries(string series, DocumentType documentType)
        {
            if (string.IsNullOrEmpty(series))
                return null;

            string[] tokens = series.Split(Separator);
            // Two numeric tokens such as "12.0005" could be prefix.number or number.suffix, so
            // both readings are tried, prefix first. Note that prefix holds the first token parsed
            // as an integer and suffix holds the second.
            if (tokens.Length == 2 && int.TryParse(tokens[0], out int prefix) && int.TryParse(tokens[1], out int suffix))
            {
                // Prefix reading: only series with no suffix whose start number has as many digits
                // as the second token are considered. The prefix must match exactly after
                // trimming, and the second token's value must lie within the series range.
                foreach (DocumentSeries documentSeries in GetList(GetDocumentTypeFilter(documentType)
                    .And(PropertyContains(PrefixProperty, tokens[0].Trim())))
                    .Where(documentSeries => tokens[1].Trim().Length == documentSeries.StartNumber.Length &&
                                             string.IsNullOrEmpty(documentSeries.Suffix)))
                {
                    if (documentSeries.Prefix.Trim() == tokens[0].Trim() &&
                        suffix >= GetNumber(documentSeries.StartNumber) && suffix <= GetNumber(documentSeries.EndNumber))
                    {
                        return documentSeries;
                    }
                }

                // Suffix reading: the same checks with the tokens swapped. The series must have no
                // prefix, and the first token's value must lie within its range.
                foreach (DocumentSeries documentSeries in GetList(GetDocumentTypeFilter(documentType)
                    .And(PropertyContains(SuffixProperty, tokens[1].Trim())))
                    .Where(documentSeries => tokens[0].Trim().Length == documentSeries.StartNumber.Length &&
                                             string.IsNullOrEmpty(documentSeries.Prefix)))
                {
                    if (documentSeries.Suffix.Trim() == tokens[1].Trim() &&
                        prefix >= GetNumber(documentSeries.StartNumber) && prefix <= GetNumber(documentSeries.EndNumber))
                    {
                        return documentSeries;
                    }
                }
            }
            else
            {
                // Narrows the database query by the prefix and suffix parsed from the text, when
                // present, before the exact checks below.
                IFilterSpecification<DocumentSeries> filter = GetDocumentTypeFilter(documentType);
                if (!string.IsNullOrEmpty(GetPart(series, DocumentSeriesPart.Prefix)))
                    filter = filter.And(PropertyContains(PrefixProperty, GetPart(series, DocumentSeriesPart.Prefix)));

                if (!string.IsNullOrEmpty(GetPart(series, DocumentSeriesPart.Suffix)))
                    filter = filter.And(PropertyContains(SuffixProperty, GetPart(series, DocumentSeriesPart.Suffix)));

                List<DocumentSeries> dl = GetList(filter);
                string currentNumberPart = GetPart(series, DocumentSeriesPart.Number);
                // Text with no number slot, such as a single non-numeric token, cannot match any
                // series.
                if (currentNumberPart == null)
                    return null;

                // The number part must have as many characters as the series start number, so "5"
                // never matches a series starting at "0001".
                foreach (DocumentSeries documentSeries in dl.Where(documentSeries => currentNumberPart.Length == documentSeries.StartNumber.Length ))
                {
                    // A series that has a prefix or suffix is skipped when the text lacks that
                    // part. Where both the text and the series have the part, the next two checks
                    // require it to match exactly after trimming.
                    if (!string.IsNullOrEmpty(GetPart(series, DocumentSeriesPart.Prefix)) ||
                        string.IsNullOrEmpty(documentSeries.Prefix))
                    {
                        if (!string.IsNullOrEmpty(GetPart(series, DocumentSeriesPart.Suffix)) ||
                            string.IsNullOrEmpty(documentSeries.Suffix))
                        {
                            if (string.IsNullOrEmpty(GetPart(series, DocumentSeriesPart.Prefix)) ||
                                string.IsNullOrEmpty(documentSeries.Prefix) ||
                                GetPart(series, DocumentSeriesPart.Prefix) == documentSeries.Prefix.Trim())
                            {
                                if (string.IsNullOrEmpty(GetPart(series, DocumentSeriesPart.Suffix)) ||
                                    string.IsNullOrEmpty(documentSeries.Suffix) ||
                                    GetPart(series, DocumentSeriesPart.Suffix) == documentSeries.Suffix.Trim())
                                {
                                    // The number must lie between start and end inclusive. For
                                    // example, "A.0050" fits a series with prefix "A" running from
                                    // "0001" to "0100".
                                    int number = GetNumber(currentNumberPart);
                                    if (number >= GetNumber(documentSeries.StartNumber) &&
                                        number <= GetNumber(documentSeries.EndNumber))
                                    {
                                        return documentSeries;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the series of a document type, optionally limited to one print layout, whose
        /// current number has not yet passed the end number.
        /// </summary>
        public static IList<DocumentSeries> GetNotConsumed(DocumentType documentType, int? printLayoutID)
        {
            IFilterSpecification<DocumentSeries> filter = GetDocumentTypeFilter(documentType);
            if (printLayoutID != null)
                filter = filter.And(PropertyEquals(PrintLayoutIDProperty, printLayoutID));

            // The consumed check is computed from Counter, so it runs in memory on the loaded list
            // rather than in the query.
            return GetList(filter).Where(d => d.IsConsumed == false).ToList();
        }

        #region Save method

        /// <summary>
        /// Salva la serie documenti.
        /// </summary>
        public static DocumentSeries Save(DocumentSeries instance)
        {
            // An unchanged instance is returned as is, without touching the database.
            if (instance.State == ObjectState.Unchanged)
            {
                return instance;
            }

            int? id = DatabaseExtensions.SaveBusinessObject<DocumentSeries>(DataContext.Database, instance);
           
            // A null id from the save is passed on as a null result.
            if (id == null)
                return null;

            // Reloads the saved row so the caller gets the values as stored.
            return GetByID(id.Value);
        }        

        #endregion

        #endregion

        #region SQL

        private static string GetSelectQuery()
        {
            // The column order must match the indexes read in Initialize. Prefix and suffix are
            // trimmed here, at load time.
            return @"SELECT [_Dirty], [ID], [DocumentTypeID], LTRIM(RTRIM([Prefix])), [StartNumber], [EndNumber], LTRIM(RTRIM([Suffix])), [PrintLayoutID], [Counter] FROM [_DocumentSeries]";
        }

        private static string GetUpdateQuery()
        {
            // Only the dirty flag and the counter are ever updated; every other column is
            // read-only for this class.
            return @"UPDATE [_DocumentSeries] SET [_Dirty] = @Dirty, [Counter] = @Counter WHERE [ID] = @ID";
        }

        #endregion

        #region Base class overrides

        /// <summary>
        /// Setta i campi della classe a partire da una riga del dataset.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            // Prefix, suffix and print layout may be null. Start number, end number and counter
            // are read as non-null values.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _documentType = (DocumentType)record.GetByte(2);
            _prefix = record.IsDBNull(3) ? null : record.GetString(3);
            _startNumber = record.GetString(4);
            _endNumber = record.GetString(5);
            _suffix = record.IsDBNull(6) ? null : record.GetString(6);
            _printLayoutID = record.IsDBNull(7) ? (int?)null : record.GetInt32(7);
            _counter = record.GetInt32(8);
        }

        #region IDatabaseObject implementation

        /// <summary>
        /// Returning null for delete and insert leaves this class with only select and update
        /// queries.
        /// </summary>
        string IDatabaseObject.GetDeleteQuery()
        {
            return null;
        }

        string IDatabaseObject.GetInsertQuery()
        {
            return null;
        }

        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }

        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        /// <summary>
        /// Lists the parameters the update query needs, each resolved by GetParameterValue.
        /// </summary>
        string[] IDatabaseObject.GetUpdateableProperties()
        {
            return new[] { "ID", DirtyProperty, CounterProperty};
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case CounterProperty:
                    return Counter;
                case "ID":
                    return ID;
                default:
                    // Any other name falls back to the base class lookup.
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion

        #endregion
    }
}
