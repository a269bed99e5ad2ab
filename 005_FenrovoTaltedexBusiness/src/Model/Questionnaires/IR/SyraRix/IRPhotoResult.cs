/*
 * Holds the image-recognition result for one photo, filled from JSON. OnReadJson is called once
 * per property name and copies the scene id, content file id, creation dates, grid indexes, image
 * path and recognized products into private fields. Public getters expose these values; LineNo and
 * ColumnNo are the vertical and horizontal indexes under other names. PhotoNo is set from outside,
 * and HorizontalIndex and VerticalIndex can also be changed within the assembly.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR.SyraRix
{
    public class IRPhotoResult : TaltedexBusinessObject<IRPhotoResult>
    {
        #region Private Members

        private string _contentFileId;
        private string _sceneId;
        private long _fileCreationDate;
        private byte _horizontalIndex;
        private byte _verticalIndex;
        private string _imagePath;
        private long _sceneCreationDate;
        private List<IRProductResult> _productResults;

        #endregion

        #region Public Properties

        /// <summary>
        /// ID is recomputed from ContentFileId through HashHelper on every read, and the setter
        /// discards assignments, so ID always follows the content file id.
        /// </summary>
        public override int ID
        {
            get { return (Fenrovo.CompactFramework.Utils.HashHelper.GetHashCode(_contentFileId)); }
            set { }
        }

        public string ContentFileId
        {
            get { return (_contentFileId); }
        }

        public string SceneId
        {
            get { return (_sceneId); }
        }

        /// <summary>
        /// The key comes from SceneCreationDate rather than SceneId, so scenes with the same
        /// creation value share a key.
        /// </summary>
        public string SceneKey
        {
            get { return (SceneCreationDate.ToString()); }
        }

        public long FileCreationDate
        {
            get { return (_fileCreationDate); }
        }

        public long SceneCreationDate
        {
            get { return (_sceneCreationDate); }
        }

        internal byte HorizontalIndex
        {
            get { return (_horizontalIndex); }
            set { _horizontalIndex = value; }
        }

        internal byte VerticalIndex
        {
            get { return (_verticalIndex); }
            set { _verticalIndex = value; }
        }

        public byte LineNo
        {
            get { return (_verticalIndex); }
        }

        public byte ColumnNo
        {
            get { return (_horizontalIndex); }
        }

        public string ImagePath
        {
            get { return (_imagePath); }
        }

        public List<IRProductResult> ProductResults
        {
            get { return (_productResults); }
        }

        public byte PhotoNo
        {
            get;
            set;
        }

        /// <summary>
        /// Both indexes are 0 by default and stay 0 when the JSON omits them, so a placed photo
        /// needs at least one index of 1 or more.
        /// </summary>
        public bool IsSceneSet
        {
            get { return _horizontalIndex > 0 || _verticalIndex > 0; }
        }

        #endregion

        #region Json Implementation

        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // These locals shadow the fields of the same names, so each successful read is copied
            // with this. A failed TryReadPropertyValue leaves the field's earlier value in place.
            string _contentFileId;
            string _sceneId;
            long _sceneCreationDate;
            long _fileCreationDate;
            byte _horizontalIndex;
            byte _verticalIndex;
            string _imagePath;
            switch (currentProperty)
            {
                case "sceneId":
                    if (reader.TryReadPropertyValue(out _sceneId))
                    {
                        this._sceneId = _sceneId;
                    }
                    break;
                case "contentFileId":
                    reader.ReadPropertyValue(ref this._contentFileId);
                    break;
                case "sceneCreationDate":
                    if (reader.TryReadPropertyValue(out _sceneCreationDate))
                    {
                        this._sceneCreationDate = _sceneCreationDate;
                    }
                    break;
                case "fileCreationDate":
                    if (reader.TryReadPropertyValue(out _fileCreationDate))
                    {
                        this._fileCreationDate = _fileCreationDate;
                    }
                    break;
                case "horizontalIndex":
                    if (reader.TryReadPropertyValue(out _horizontalIndex))
                    {
                        this._horizontalIndex = _horizontalIndex;
                    }
                    break;
                case "verticalIndex":
                    if (reader.TryReadPropertyValue(out _verticalIndex))
                    {
                        this._verticalIndex = _verticalIndex;
                    }
                    break;
                case "modelsSetting":
                    // Model settings are not kept. Skip moves the reader past the whole value,
                    // including any nested objects or arrays.
                    reader.Skip();
                    break;
                case "recognizedProducts":
                    // When the value is an array, the list is rebuilt. Each object start is handed
                    // to IRProductResult.ReadJson, and the loop reads on until the closing
                    // bracket, passing over scalar entries. A null or any other non-array value
                    // clears the list and leaves ProductResults null.
                    if (reader.TokenType == JsonToken.StartArray)
                    {
                        _productResults = new List<IRProductResult>();
                        do
                        {
                            if (reader.TokenType == JsonToken.StartObject)
                            {
                                IRProductResult pr = new IRProductResult();
                                pr.ReadJson(reader);
                                _productResults.Add(pr);
                            }
                        } while (reader.Read() && reader.TokenType != JsonToken.EndArray);
                    }
                    else
                    {
                        _productResults?.Clear();
                        _productResults = null;
                        reader.Skip();
                    }
                    break;
                case "imagePath":
                    if (reader.TryReadPropertyValue(out _imagePath))
                    {
                        this._imagePath = _imagePath;
                    }
                    break;
                default:
                    // Unknown properties are skipped whole, so extra fields in the JSON do not
                    // upset the read.
                    reader.Skip();
                    break;
            }
        }

        #endregion
    }
}
