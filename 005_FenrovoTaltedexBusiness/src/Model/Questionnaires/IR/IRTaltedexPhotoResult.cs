using System.Linq;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Db;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.CompactFramework.Utils;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Business.Model.Questionnaires.IR
{
    /// <summary>
    /// One shelf photo from image recognition, read from JSON; writing adds no properties of its
    /// own.
    /// </summary>
    public class IRTaltedexPhotoResult : TaltedexBusinessObject<IRTaltedexPhotoResult>
    {
        #region FIELDS

        long _fileCreationDate;
        byte _horizontalIndex;
        byte _verticalIndex;
        string _photoPath;

        #endregion FIELDS

        #region PROPERTIES

        /// <summary>
        /// ID is a hash of the creation timestamp and the setter ignores values; photos with the
        /// same timestamp share an ID.
        /// </summary>
        public override int ID
        {
            get
            {
                return HashHelper.GetHashCode(_fileCreationDate);
            }
            set
            {

            }
        }

        public long FileCreationDate
        {
            get { return this._fileCreationDate; }
        }

        internal byte HorizontalIndex
        {
            get { return _horizontalIndex; }
            set { _horizontalIndex = value; }
        }

        internal byte VerticalIndex
        {
            get { return _verticalIndex; }
            set { _verticalIndex = value; }
        }

        /// <summary>
        /// LineNo reads the vertical index and ColumnNo the horizontal one.
        /// </summary>
        public byte LineNo
        {
            get { return _verticalIndex; }
        }

        public byte ColumnNo
        {
            get { return _horizontalIndex; }
        }

        public string PhotoPath
        {
            get { return _photoPath; }
        }

        public byte PhotoNo
        {
            get; internal set;
        }

        #endregion PROPERTIES

        #region OVERRIDES

        /// <summary>
        /// PhotoNo is copied along with the fields, though it is never read from JSON.
        /// </summary>
        protected override IRTaltedexPhotoResult CreateClone()
        {
            return new IRTaltedexPhotoResult()
            {
                _fileCreationDate = this._fileCreationDate,
                _horizontalIndex = this._horizontalIndex,
                _verticalIndex = this._verticalIndex,
                _photoPath = this._photoPath,
                PhotoNo = this.PhotoNo
            };
        }

        protected override void OnWriteJson(JsonTextWriter writer)
        {
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                // Each field accepts two property names from the incoming JSON.
                case "fileCreationDate":
                case "photoCreationDate":
                    // If the value cannot be read as the expected type, the field keeps its
                    // previous value.
                    if (reader.TryReadPropertyValue(out long fileCreationDate))
                    {
                        this._fileCreationDate = fileCreationDate;
                        break;
                    }
                    break;
                case "horizontalIndex":
                // "row" sets the horizontal index and "column" the vertical one, so "column" ends
                // up in LineNo and "row" in ColumnNo.
                case "row":
                    if (reader.TryReadPropertyValue(out byte horizontalIndex))
                    {
                        this._horizontalIndex = horizontalIndex;
                        break;
                    }
                    break;
                case "verticalIndex":
                case "column":
                    if (reader.TryReadPropertyValue(out byte verticallndex))
                    {
                        this._verticalIndex = verticallndex;
                        break;
                    }
                    break;
                case "photoPath":
                case "PhotoPath":
                    if (reader.TryReadPropertyValue(out string photoPath))
                    {
                        this._photoPath = photoPath;
                        break;
                    }
                    break;
                default:
                    // Unknown properties are skipped with their whole value, including nested
                    // objects, so the reader stays aligned on the next property.
                    reader.Skip();
                    break;
            }
        }

        #endregion OVERRIDES
    }
}
