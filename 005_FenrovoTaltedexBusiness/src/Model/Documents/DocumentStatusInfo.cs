/*
 * Represents a document status read from the _DocumentStatuses table, with an ID, a name and a
 * short code. A single status is fetched by ID, either directly or by converting a DocumentStatus
 * value to its integer. GetAll instead reads every row straight from a reader into a BindingList.
 * The Code setter checks the length limit, but Initialize writes the field directly, so loaded
 * values skip that check.
 */
#region Usings

using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class DocumentStatusInfo : NamedBusinessObject<DocumentStatusInfo>
    {
        #region Constants

        public const string CodeProperty = "Code";

        /// <summary>
        /// Longest code accepted without a property error.
        /// </summary>
        public const int CodeMaxLength = 3;

        #endregion

        #region Fields

        private string _code;

        #endregion

        #region Construction

        protected DocumentStatusInfo() { }

        #endregion

        #region Properties

        public string Code
        {
            get { return _code; }
            // A code longer than three characters records a length error on Code. Any other value,
            // including null or empty, clears the error by setting it to an empty string. The
            // change notification is raised in both cases.
            protected set
            {
                if (_code != value)
                {
                    _code = value;
                    if (!string.IsNullOrEmpty(_code) && _code.Length > CodeMaxLength)
                    {
                        SetPropertyError(CodeProperty,
                            string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(CodeProperty),
                                CodeMaxLength));
                    }
                    else
                    {
                        SetPropertyError(CodeProperty, string.Empty);
                    }

                    OnPropertyChanged(CodeProperty);
                }
            }
        }

        #endregion

        #region Methods

        #region Get & Set methods

        public static DocumentStatusInfo GetByStatus(DocumentStatus status)
        {
            // The status enum's integer value is used as the row ID.
            return GetByID(Convert.ToInt32(status));
        }

        /// <summary>
        /// Ritorna lo stato del documento a partire dal suo identificativo.
        /// </summary>
        public static DocumentStatusInfo GetByID(int id)
        {
            return GetByID(id, () => new DocumentStatusInfo(), GetSelectQuery, true);
        }

        public static BindingList<DocumentStatusInfo> GetAll()
        {
            BindingList<DocumentStatusInfo> list = new BindingList<DocumentStatusInfo>();
            // Reads every row, one new instance per row, and closes the reader when the loop ends.
            using (IDataReader reader = DataContext.Database.ExecuteReader(GetSelectQuery()))
            {
                while (reader.Read())
                {
                    DocumentStatusInfo item = new DocumentStatusInfo();
                    item.Initialize(reader);
                    list.Add(item);
                }
            }

            return list;
        }

        #endregion

        #endregion

        #region Base class overrides

        /// <summary>
        /// Setta i campi della classe a partire da una riga del dataset.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            // The ID column is read as a byte.
            _id = record.GetByte(1);
            _name = record.GetString(2);
            _code = record.GetString(3);
        }

        #endregion

        #region SQL

        private static string GetSelectQuery()
        {
            return @"SELECT [_Dirty], [ID], [Name], [Code] FROM [_DocumentStatuses]";
        }

        #endregion
    }
}
