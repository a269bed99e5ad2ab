/*
 * Reads print layouts from one table: one by ID, or all layouts of one document type in name
 * order. It can also make an empty layout when none is wanted. Every row goes through Initialize,
 * whose ordinals must match the select text. The document type is written to and read from JSON as
 * a byte, next to the base fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// Read-only print layout loaded from the _PrintLayouts table. A layout belongs to one document
    /// type; print templates and document series point at it.
    /// </summary>
    public class PrintLayoutInfo : NamedBusinessObject<PrintLayoutInfo>
    {
        public const string DocumentTypeProperty = "DocumentType";

        private DocumentType _documentType;

        public DocumentType DocumentType
        {
            get { return _documentType; }
        }

        protected PrintLayoutInfo()
        {
        }

        #region Static

        public static PrintLayoutInfo GetByID(int id)
        {
            return GetByID(id, () => new PrintLayoutInfo(), GetSelectQuery, true);
        }

        /// <summary>
        /// Layouts of the document type, by name.
        /// </summary>
        public static List<PrintLayoutInfo> GetListByDocumentType(DocumentType documentType)
        {
            var result = new List<PrintLayoutInfo>();
            // The filter and the order are appended to the base select, so GetSelectQuery must not
            // end in its own WHERE or ORDER BY.
            string query = GetSelectQuery() + " WHERE [DocumentTypeID] = @documentTypeID ORDER BY [Name]";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@documentTypeID", DbType.Byte, Convert.ToByte(documentType))))
            {
                while (reader.Read())
                {
                    // Each row gets a new object. The using block closes the reader even if
                    // Initialize throws.
                    var instance = new PrintLayoutInfo();
                    instance.Initialize(reader);
                    result.Add(instance);
                }
            }

            return result;
        }

        /// <summary>
        /// The stand-in for a document type that has no layout: ID 0 and no name.
        /// </summary>
        public static PrintLayoutInfo CreateEmptyLayout(DocumentType documentType)
        {
            return new PrintLayoutInfo
            {
                _id = 0,
                _name = string.Empty,
                _documentType = documentType
            };
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [Name], [DocumentTypeID] FROM [_PrintLayouts]";
        }

        #endregion

        /// <summary>
        /// Column ordinals follow GetSelectQuery.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            // A NULL name reads as an empty string, the same as the empty layout.
            _name = record.IsDBNull(2) ? string.Empty : record.GetString(2);
            _documentType = (DocumentType)record.GetByte(3);
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // Written as a byte, so OnReadJson can read it back into a byte and cast it.
            writer.WritePropertyValue("_documentType", (byte)_documentType);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_documentType":
                    byte documentType = 0;
                    // A local is needed because ReadPropertyValue takes a ref to a byte, and the
                    // enum field is not a byte.
                    reader.ReadPropertyValue<byte>(ref documentType);
                    _documentType = (DocumentType)documentType;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
