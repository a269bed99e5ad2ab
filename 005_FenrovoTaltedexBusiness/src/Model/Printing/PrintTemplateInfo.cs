using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Printing
{
    /// <summary>
    /// Read-only print template loaded from the _PrintTemplates table: what it prints
    /// (PrintOperation), on which printer model, in which layout, how many detail rows a page has
    /// and how many copies are made. A template may also print a linked document of another type,
    /// such as the receipt of an invoice paid at once.
    /// </summary>
    public class PrintTemplateInfo : NamedBusinessObject<PrintTemplateInfo>
    {
        #region Fields

        private PrintOperation _printOperation;
        private int _printerID;
        private int _printLayoutID;
        private int _detailsNo;
        private byte _copies;
        private DocumentType _linkedDocumentType;

        #endregion

        #region Properties

        public PrintOperation PrintOperation
        {
            get { return _printOperation; }
        }

        public int PrinterID
        {
            get { return _printerID; }
        }

        public int PrintLayoutID
        {
            get { return _printLayoutID; }
        }

        /// <summary>
        /// The number of detail rows the template prints.
        /// </summary>
        public int DetailsNo
        {
            get { return _detailsNo; }
        }

        public byte Copies
        {
            get { return _copies; }
        }

        #endregion

        protected PrintTemplateInfo()
        {
        }

        #region Methods

        /// <summary>
        /// The template's lines, by line number; new instances on every call.
        /// </summary>
        public IList<PrintTemplateLineInfo> GetTemplateLines()
        {
            return PrintTemplateLineInfo.GetByPrintTemplateID(ID);
        }

        /// <summary>
        /// The type of the linked document printed with a document of the given type; Unspecified
        /// when the template prints no other document.
        /// </summary>
        public DocumentType FindLinkedDocument(DocumentType documentType)
        {
            return _linkedDocumentType != documentType ? _linkedDocumentType : DocumentType.Unspecified;
        }

        public bool HasLinkedDocument(DocumentType documentType)
        {
            return FindLinkedDocument(documentType) != DocumentType.Unspecified;
        }

        #endregion

        #region Static

        public static PrintTemplateInfo GetByID(int id)
        {
            return GetByID(id, () => new PrintTemplateInfo(), GetSelectQuery, true);
        }

        public static BindingList<PrintTemplateInfo> GetByFilter(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<PrintTemplateInfo> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new PrintTemplateInfo(), GetSelectQuery);
        }

        /// <summary>
        /// The active templates of the print operation for the printer model, by name.
        /// </summary>
        public static List<PrintTemplateInfo> GetByPrintOperation(PrintOperation printOperation, int printerID)
        {
            var result = new List<PrintTemplateInfo>();
            string query = GetSelectQuery() + " WHERE [PrintOperationID] = @printOperationID AND [PrinterID] = @printerID AND ([StatusMask] & @active) = @active ORDER BY [Name]";
            using (DbDataReader reader = DataContext.Database.ExecuteReader(query,
                DataContext.Database.CreateParameter("@printOperationID", DbType.Int32, (int)printOperation),
                DataContext.Database.CreateParameter("@printerID", DbType.Int32, printerID),
                DataContext.Database.CreateParameter("@active", DbType.Int32, (int)StatusMaskFlags.Active)))
            {
                while (reader.Read())
                {
                    var instance = new PrintTemplateInfo();
                    instance.Initialize(reader);
                    result.Add(instance);
                }
            }

            return result;
        }

        /// <summary>
        /// The stand-in for a layout that has no template for the printer: ID 0, no name, no
        /// lines, one copy.
        /// </summary>
        public static PrintTemplateInfo CreateEmptyTemplate(int printLayoutID, int printerID)
        {
            return new PrintTemplateInfo
            {
                _id = 0,
                _name = string.Empty,
                _printLayoutID = printLayoutID,
                _printerID = printerID,
                _copies = 1
            };
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_DIRTY], [ID], [Name], [PrintOperationID], [PrinterID], [PrintLayoutID], [DetailsNo], [Copies], [LinkedDocumentTypeID], [StatusMask] FROM [_PrintTemplates]";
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
            _printOperation = (PrintOperation)record.GetInt32(3);
            _printerID = record.GetInt32(4);
            _printLayoutID = record.IsDBNull(5) ? 0 : record.GetInt32(5);
            _detailsNo = record.IsDBNull(6) ? 0 : record.GetInt32(6);
            _copies = record.IsDBNull(7) ? (byte)1 : record.GetByte(7);
            _linkedDocumentType = record.IsDBNull(8) ? DocumentType.Unspecified : (DocumentType)record.GetByte(8);
            _statusMask = record.IsDBNull(9) ? StatusMaskFlags.Active : (StatusMaskFlags)record.GetByte(9);
        }
    }
}
