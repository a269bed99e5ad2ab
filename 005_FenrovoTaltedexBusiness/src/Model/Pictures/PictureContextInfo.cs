/*
 * Holds the shared state of a picture session and keeps the tag rows of its pictures in step with
 * the pictures themselves. A derived class T supplies the counters, the file name pattern, the
 * tags table with its scope column and ID, and the tags that may be chosen. This base turns those
 * into file names and into the DELETE, INSERT and UPDATE statements it runs through
 * DataContext.Database. The picture size limit and the comment switch are read from
 * ApplicationContext on every access and are not stored. The context is written and read as JSON,
 * and derived classes extend that by overriding OnWriteJson and OnReadJson as a pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.IO;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Business.Model.Pictures
{
    /// <summary>
    /// Base of the picture contexts: who takes the pictures, for which customer and day, how the
    /// files are named and where the tags of each picture are kept (TagsTableName, one row per
    /// ScopeKey = ScopeID, picture number and tag). It travels between screens as JSON.
    /// </summary>
    public abstract class PictureContextInfo<T> : IPictureContextInfo, IJsonSerializable
        where T : PictureContextInfo<T>
    {
        private EmployeeInfo _employee;
        private Customer _customer;
        private DateTime _date;
        /// <summary>
        /// True by default, and written to and read from JSON with the other fields.
        /// </summary>
        private bool _allowTakePicture = true;
        /// <summary>
        /// Filled on the first use of AvailablePictureTags and never cleared.
        /// </summary>
        private List<PictureTag> _availablePictureTags;

        protected PictureContextInfo()
        {
        }

        protected PictureContextInfo(EmployeeInfo employee, Customer customer, DateTime date)
        {
            _employee = employee;
            _customer = customer;
            // Only the day is kept: a time of 14:30 on some date becomes midnight of that date.
            _date = date.Date;
        }

        #region Properties

        public EmployeeInfo Employee
        {
            get { return _employee; }
        }

        public Customer Customer
        {
            get { return _customer; }
        }

        public int CustomerID
        {
            // Gives 0 when there is no customer.
            get { return _customer?.ID ?? 0; }
        }

        public DateTime Date
        {
            get { return _date; }
        }

        public bool AllowTakePicture
        {
            get { return _allowTakePicture; }
            set { _allowTakePicture = value; }
        }

        /// <summary>
        /// The folder the picture files are stored in.
        /// </summary>
        public string FolderPath
        {
            get { return PictureManager.GetPicturesFolder(); }
        }

        public abstract byte MaxCounter { get; }

        public abstract byte CurrentCounter { get; }

        public long MaxPictureSize
        {
            get { return ApplicationContext.Current.GetSetting<long>(SettingNames.MaxPicturesSize); }
        }

        public virtual string NamePattern
        {
            get { return ProvideNamePattern(); }
        }

        public bool AllowPictureComment
        {
            get { return ApplicationContext.Current.GetSetting<bool>(SettingNames.ImageComments); }
        }

        /// <summary>
        /// Picture info is offered when a comment may be written or a tag may be chosen.
        /// </summary>
        public bool AllowPictureInfo
        {
            // Reading this can trigger the first load of AvailablePictureTags.
            get { return AllowPictureComment || AvailablePictureTags.Count > 0; }
        }

        public List<PictureTag> AvailablePictureTags
        {
            // A null from ProvideAvailablePictureTags becomes an empty list, which is cached too,
            // so the provider is asked only once per instance.
            get { return _availablePictureTags ?? (_availablePictureTags = ProvideAvailablePictureTags() ?? new List<PictureTag>()); }
        }

        protected abstract string TagsTableName { get; }

        protected abstract string ScopeKey { get; }

        protected abstract int ScopeID { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The file name of a picture: the name pattern followed by the number, e.g. pattern
        /// "{1}{2}" and number 3 give "{1}{2}3.jpg".
        /// </summary>
        public virtual string GetPictureFileName(byte number)
        {
            // FixFileName works on the whole name, pattern and number together, after ".jpg" has
            // been added.
            return FileHelper.FixFileName(string.Format("{0}{1}.jpg", NamePattern, number));
        }

        public abstract void UpdateCurrentCounter(byte value);

        /// <summary>
        /// Brings the tag rows of the picture in line with the tag IDs of its data: rows of tags no
        /// longer chosen are removed and rows of new tags are added.
        /// </summary>
        public virtual void UpdatePictureTags(PictureInfo picture)
        {
            // A picture without data counts as having no tags, so all of its stored rows are
            // deleted below.
            int[] tagIDs = picture.Data?.TagIDs ?? new int[0];
            List<int> stored = DataContext.Database.ExecuteList<int>(
                string.Format("SELECT [ImageTagID] FROM [{0}] WHERE [{1}] = @ScopeID AND [PictureNo] = @PictureNo", TagsTableName, ScopeKey),
                DataContext.Database.CreateParameter("ScopeID", DbType.Int32, ScopeID),
                DataContext.Database.CreateParameter("PictureNo", DbType.Byte, picture.Number)).ToList();

            // Works as a set difference: stored {1, 2} against chosen {2, 3} deletes the row of
            // tag 1 here and inserts tag 3 below, leaving 2 untouched. Except also drops
            // duplicates, so a tag ID listed twice is inserted only once.
            foreach (int tagID in stored.Except(tagIDs))
            {
                DataContext.Database.ExecuteNonQuery(
                    string.Format("DELETE FROM [{0}] WHERE [{1}] = @ScopeID AND [PictureNo] = @PictureNo AND [ImageTagID] = @ImageTagID", TagsTableName, ScopeKey),
                    DataContext.Database.CreateParameter("ScopeID", DbType.Int32, ScopeID),
                    DataContext.Database.CreateParameter("PictureNo", DbType.Byte, picture.Number),
                    DataContext.Database.CreateParameter("ImageTagID", DbType.Int32, tagID));
            }

            foreach (int tagID in tagIDs.Except(stored))
            {
                // Table and column names are put in with string.Format from the derived class, and
                // every value goes in as a parameter. New rows are marked _DIRTY = 1.
                DataContext.Database.ExecuteNonQuery(
                    string.Format("INSERT INTO [{0}] ([_DIRTY], [{1}], [PictureNo], [ImageTagID]) VALUES (1, @ScopeID, @PictureNo, @ImageTagID)", TagsTableName, ScopeKey),
                    DataContext.Database.CreateParameter("ScopeID", DbType.Int32, ScopeID),
                    DataContext.Database.CreateParameter("PictureNo", DbType.Byte, picture.Number),
                    DataContext.Database.CreateParameter("ImageTagID", DbType.Int32, tagID));
            }
        }

        /// <summary>
        /// Removes the tags of the deleted picture and moves the tags of the later pictures down
        /// one number, as their files were moved.
        /// </summary>
        public virtual void UpdatePicturesTagsAfterDelete(byte deletedPictureNumber)
        {
            // The delete has to come before the shift. If the shift ran first, the rows of the
            // next picture would move onto the deleted number and then be removed with it. For
            // pictures 1, 2 and 3 with number 2 deleted, the rows of 2 go and those of 3 become 2.
            DataContext.Database.ExecuteNonQuery(
                string.Format("DELETE FROM [{0}] WHERE [{1}] = @ScopeID AND [PictureNo] = @PictureNo", TagsTableName, ScopeKey),
                DataContext.Database.CreateParameter("ScopeID", DbType.Int32, ScopeID),
                DataContext.Database.CreateParameter("PictureNo", DbType.Byte, deletedPictureNumber));

            // Shifted rows are marked _DIRTY = 1, like inserted ones.
            DataContext.Database.ExecuteNonQuery(
                string.Format("UPDATE [{0}] SET [_DIRTY] = 1, [PictureNo] = [PictureNo] - 1 WHERE [{1}] = @ScopeID AND [PictureNo] > @PictureNo", TagsTableName, ScopeKey),
                DataContext.Database.CreateParameter("ScopeID", DbType.Int32, ScopeID),
                DataContext.Database.CreateParameter("PictureNo", DbType.Byte, deletedPictureNumber));
        }

        protected abstract string ProvideNamePattern();

        protected abstract List<PictureTag> ProvideAvailablePictureTags();

        #endregion

        #region JSON

        public void WriteJson(JsonTextWriter writer)
        {
            writer.WriteStartObject();
            OnWriteJson(writer);
            writer.WriteEndObject();
        }

        public void ReadJson(JsonTextReader reader)
        {
            var isEnd = false;
            string currentProperty = null;
            // Tokens before the first property name, such as StartObject, are skipped because
            // currentProperty is still null. The first EndObject the loop itself sees ends the
            // read, so an OnReadJson override must consume any nested object it starts.
            while (!isEnd && reader.Read())
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    currentProperty = reader.Value.ToString();
                }
                else if (reader.TokenType == JsonToken.EndObject)
                {
                    isEnd = true;
                }
                else if (currentProperty != null)
                {
                    // The value token is handled together with the last property name read.
                    OnReadJson(reader, currentProperty);
                }
            }
        }

        protected virtual void OnWriteJson(JsonTextWriter writer)
        {
            // These names must match the cases in OnReadJson.
            writer.WritePropertyObject("Employee", _employee);
            writer.WritePropertyObject("Customer", _customer);
            writer.WritePropertyValue("Date", _date);
            writer.WritePropertyValue("AllowTakePicture", _allowTakePicture);
        }

        protected virtual void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Names not listed here are ignored. The base fields are therefore read only when a
            // derived override forwards its other names to this method.
            switch (currentProperty)
            {
                case "Employee":
                    _employee = reader.ReadPropertyObject<EmployeeInfo>();
                    break;
                case "Customer":
                    _customer = reader.ReadPropertyObject<Customer>();
                    break;
                case "Date":
                    reader.ReadPropertyValue(ref _date);
                    break;
                case "AllowTakePicture":
                    reader.ReadPropertyValue(ref _allowTakePicture);
                    break;
            }
        }

        #endregion
    }
}
