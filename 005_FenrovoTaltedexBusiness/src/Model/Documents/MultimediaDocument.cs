/*
 * Represents a multimedia document built from a data record by CreateFromRecord. The record
 * supplies an ID, a name, a link and a properties mask. The file extension and a document type are
 * derived from the link when the record is loaded. A local file is attached later through
 * SetFileInfo, and IsDownloaded, Path and Size all report on that attached file.
 * GetProposedFileName combines the ID, name and extension into a file name.
 */
#region Usings

using System;
using System.IO;
using Fenrovo.Taltedex.Business.Data;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class MultimediaDocument : NamedBusinessObject<MultimediaDocument>
    {
        #region Fields

        private MultimediaDocumentType _documentType;
        private string _documentLink;
        private string _extension;
        /// <summary>
        /// Stays null until SetFileInfo is called, which keeps the document in the not-downloaded
        /// state.
        /// </summary>
        private FileInfo _fileInfo;
        private MultimediaPropertiesMask _propertiesMask;

        #endregion

        #region Construction

        /// <summary>
        /// Private, so instances come only from CreateFromRecord.
        /// </summary>
        private MultimediaDocument() { }

        #endregion

        #region Properties

        /// <summary>
        /// Ritorna il tipo del documento.
        /// </summary>
        public MultimediaDocumentType DocumentType
        {
            get { return _documentType; }
        }

        /// <summary>
        /// Ritorna il link al documento.
        /// </summary>
        public string DocumentLink
        {
            get { return _documentLink; }
        }

        /// <summary>
        /// Ritorna true se la risorsa è materializzata in un file.
        /// </summary>
        public bool IsDownloaded
        {
            get { return _fileInfo != null; }
        }

        /// <summary>
        /// Ritorna il percorso del file scaricato.
        /// </summary>
        public string Path
        {
            get { return _fileInfo?.FullName;}
        }

        /// <summary>
        /// Ritorna l'estensione del file.
        /// </summary>
        public string Extension
        {
            get { return _extension; }
        }

        /// <summary>
        /// Ritorna la dimensione della risorsa ovvero 0 se non sincronizzata.
        /// </summary>
        public long Size
        {
            get { return _fileInfo == null ? 0 : _fileInfo.Length; }
        }

        /// <summary>
        /// Ritorna la maschera della caratteristiche del file.
        /// </summary>
        public MultimediaPropertiesMask PropertiesMask
        {
            get { return _propertiesMask; }
        }

        #endregion

        #region Methods

        #region Get & Set methods

        /// <summary>
        /// Attaching null returns the document to the not-downloaded state, with Path null and Size
        /// 0.
        /// </summary>
        public void SetFileInfo(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        /// <summary>
        /// Ritorna il nome proposto per il file.
        /// </summary>
        public string GetProposedFileName()
        {
            // Produces "{id}_{name}.{extension}" before FixFileName runs on it. For example, ID
            // 12, name "Manual" and extension "pdf" give "12_Manual.pdf".
            return Fenrovo.CompactFramework.IO.FileHelper.FixFileName($"{_id}_{_name}.{_extension}");
        }

        #endregion

        #endregion

        #region Base class overrides

        /// <summary>
        /// Setta i campi della classe a partire da una riga del dataset.
        /// </summary>
        protected override void Initialize(System.Data.IDataRecord record)
        {            
            // The dirty flag is not read from this record.
            _id = record.GetInt32(0);
            _name = record.GetString(1);            
            _documentLink = record.GetString(2);
            _propertiesMask = (MultimediaPropertiesMask) record.GetByte(3);

            // Determina il tipo del documento
            if (!string.IsNullOrEmpty(_documentLink))
            {                
                // Takes the lowercased text after the last dot, so "report.PDF" gives "pdf". A
                // link without a dot yields the whole lowercased link.
                _extension = _documentLink.Substring(_documentLink.LastIndexOf('.') + 1).ToLower();
                // Anything longer than four characters is not treated as an extension. For
                // example, "clip.mpeg4" gives an empty extension and the Unknown type.
                if (_extension.Length > 4)
                {
                    _extension = string.Empty;
                }
                switch (_extension)
                {
                    case "pdf":
                       _documentType = MultimediaDocumentType.Pdf;
                        break;
                    case "jpg":
                    case "jpeg":
                    case "png":
                        _documentType = MultimediaDocumentType.Img;
                        break;
                    case "avi":
                    case "mov":
                    case "mp4":
                        _documentType = MultimediaDocumentType.Avi;
                        break;
                    case "doc":
                    case "docx":
                    case "txt":
                        _documentType = MultimediaDocumentType.Doc;
                        break;
                    case "ppt":
                    case "pptx":
                        _documentType = MultimediaDocumentType.Ppt;
                        break;
                    case "xls":
                    case "xlsx":
                        _documentType = MultimediaDocumentType.Xls;
                        break;
                    default:
                        _documentType = MultimediaDocumentType.Unknown;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds an instance and fills it from the record in one step.
        /// </summary>
        internal static MultimediaDocument CreateFromRecord(System.Data.IDataRecord record)
        {
            MultimediaDocument instance = new MultimediaDocument();
            instance.Initialize(record);
            return instance;
        } 

        #endregion                   
    }
}
