using System;
using System.IO;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    /// <summary>
    /// One picture slot: its number, its file and thumbnail on the device (or the address it can
    /// be loaded from) and the user's data kept in a ".pd" file next to the picture.
    /// </summary>
    public class PictureInfo : NamedBusinessObject<PictureInfo>
    {
        private const string DataFileExtension = ".pd";

        private byte _number;
        private string _path;
        private string _thumbnailPath;
        private string _url;
        private long _size;
        private DateTime _takeDate;
        private bool _isSynchronized;
        private PictureData _data;

        protected PictureInfo()
        {
        }

        protected PictureInfo(PictureInfo instance)
            : base(instance)
        {
            _id = instance._id;
            _name = instance._name;
            _number = instance._number;
            _path = instance._path;
            _thumbnailPath = instance._thumbnailPath;
            _url = instance._url;
            _size = instance._size;
            _takeDate = instance._takeDate;
            _isSynchronized = instance._isSynchronized;
            _data = instance._data == null ? null : new PictureData(instance._data);
        }

        #region Properties

        public override string Name
        {
            get { return _name ?? (_name = string.Format("{0} {1}", Resources.CommonTexts_Picture, Number)); }
        }

        public byte Number
        {
            get { return _number; }
            set { _number = value; }
        }

        /// <summary>
        /// Full path of the picture file; empty when the slot has no file.
        /// </summary>
        public string Path
        {
            get { return _path ?? string.Empty; }
        }

        public string FileName
        {
            get { return string.IsNullOrEmpty(_path) ? string.Empty : System.IO.Path.GetFileName(_path); }
        }

        public string ThumbnailPath
        {
            get { return _thumbnailPath ?? string.Empty; }
        }

        /// <summary>
        /// Address the picture can be downloaded from, for pictures that are not taken on the
        /// device.
        /// </summary>
        public string Url
        {
            get { return _url; }
        }

        public long Size
        {
            get { return _size; }
        }

        public DateTime TakeDate
        {
            get { return _takeDate; }
        }

        /// <summary>
        /// True when the picture was already sent, so there is nothing left to do with it.
        /// </summary>
        public new bool IsSynchronized
        {
            get { return _isSynchronized; }
            set { _isSynchronized = value; }
        }

        public bool IsFileAvailable
        {
            get { return !string.IsNullOrEmpty(_path) && File.Exists(_path); }
        }

        /// <summary>
        /// The comment and tags of the picture, read from its data file on first use; empty data
        /// when there is none.
        /// </summary>
        public PictureData Data
        {
            get
            {
                if (_data == null)
                {
                    _data = (IsFileAvailable ? PictureData.Load(GetDataFilePath()) : null) ?? new PictureData();
                }
                return _data;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Points the slot at a file and thumbnail; with no file the slot becomes empty.
        /// </summary>
        public void SetFileInfo(FileInfo file = null, string thumbnailPath = null, string url = null)
        {
            _path = file?.FullName;
            _size = (file != null && file.Exists) ? file.Length : 0;
            _takeDate = (file != null && file.Exists) ? file.LastWriteTime : DateTime.MinValue;
            _thumbnailPath = thumbnailPath;
            if (url != null)
            {
                _url = url;
            }
            _data = null;
        }

        /// <summary>
        /// Keeps the data and writes it to the data file next to the picture.
        /// </summary>
        public void SetPictureData(PictureData data)
        {
            _data = data == null ? new PictureData() : new PictureData(data);
            if (IsFileAvailable)
            {
                _data.Save(GetDataFilePath());
            }
        }

        private string GetDataFilePath()
        {
            return System.IO.Path.ChangeExtension(_path, DataFileExtension);
        }

        public static PictureInfo CreatePictureInfo(byte number)
        {
            return new PictureInfo
            {
                _id = number,
                _number = number
            };
        }

        /// <summary>
        /// A picture known by name that is loaded from an address.
        /// </summary>
        public static PictureInfo CreatePictureInfo(string name, string url)
        {
            return new PictureInfo
            {
                _name = name,
                _url = url,
                _isSynchronized = true
            };
        }

        protected override PictureInfo CreateClone()
        {
            return new PictureInfo(this);
        }

        #endregion

        #region JSON

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("Number", _number);
            writer.WritePropertyValue("Path", _path);
            writer.WritePropertyValue("ThumbnailPath", _thumbnailPath);
            writer.WritePropertyValue("Url", _url);
            writer.WritePropertyValue("Size", _size);
            writer.WritePropertyValue("TakeDate", _takeDate);
            writer.WritePropertyValue("IsSynchronized", _isSynchronized);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "Number":
                    reader.ReadPropertyValue(ref _number);
                    break;
                case "Path":
                    reader.ReadPropertyValue(ref _path);
                    break;
                case "ThumbnailPath":
                    reader.ReadPropertyValue(ref _thumbnailPath);
                    break;
                case "Url":
                    reader.ReadPropertyValue(ref _url);
                    break;
                case "Size":
                    reader.ReadPropertyValue(ref _size);
                    break;
                case "TakeDate":
                    reader.ReadPropertyValue(ref _takeDate);
                    break;
                case "IsSynchronized":
                    reader.ReadPropertyValue(ref _isSynchronized);
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion
    }
}
