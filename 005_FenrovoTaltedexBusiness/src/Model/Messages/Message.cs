/*
 * Internal message between two users with a subject, content, optional context, priority, date,
 * read and deleted flags, stored in the _Messages table. Property setters validate the mandatory
 * receiver, subject and content, and raise change notifications. Changing a user ID drops the
 * cached UserInfo, so Sender and Receiver reload it lazily. The same field set is repeated in the
 * copy constructor, the JSON writer and reader, Initialize, the SQL texts and the parameter
 * mapping, so a new column must be added to all of them. CreateNew starts a message; Save writes
 * it and returns a freshly loaded copy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.Utils.Extensions;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Pictures;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Messages
{
	
	#region Business Object

    public class Message : TaltedexBusinessObject<Message>, IDatabaseObject
    {
        #region Fields

		private int _userID;
		private int _toUserID;
		private String _subject;
		private String _content;
		private Boolean _highPriority;
		private DateTime _date;
		private Boolean _readStatus;
		private Boolean _deleted;
		private String _context;
		/// <summary>
		/// Lazily loaded caches for Sender and Receiver. They are not copied by the copy
		/// constructor, so a clone reloads them on first access.
		/// </summary>
		private UserInfo _sender;
		private UserInfo _receiver;

        #endregion

        #region Constructors

        protected Message() { }

        /// <summary>
        /// Copies only the stored fields. The cached sender and receiver stay null in the copy.
        /// </summary>
        protected Message(Message instance)
            : base(instance)
        {
            this._userID = instance._userID;
            this._toUserID = instance._toUserID;
            this._subject = instance._subject;
            this._content = instance._content;
            this._context = instance._context;
            this._highPriority = instance._highPriority;
            this._date = instance._date;
            this._readStatus = instance._readStatus;
            this._deleted = instance._deleted;
        }

        #endregion

        #region Public Properties

		public const String UserIDProperty = "UserID";

		public int UserID
		{
			get { return _userID; }
			set
			{
				if (_userID != value)
				{
					_userID = value;
					OnPropertyChanged(UserIDProperty);
					// Clears the cached sender so the next Sender read loads the user for the new
					// ID.
					_sender = null;
				}
			}
		}

		public const String ToUserIDProperty = "ToUserID";

		public int ToUserID
		{
			get { return _toUserID; }
			set
			{
				if (_toUserID != value)
				{
					_toUserID = value;
					// Both 0 and Int32.MinValue count as no receiver. The error text uses the
					// friendly name of Receiver, not ToUserID, because that is what the user
					// picks.
					SetPropertyError(ToUserIDProperty, _toUserID == Int32.MinValue || _toUserID == 0 ? String.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(ReceiverProperty)) : String.Empty);
					OnPropertyChanged(ToUserIDProperty);
					_receiver = null;
				}
			}
		}

		public const String SubjectProperty = "Subject";
		public const int SubjectMaxLength = 50;

		public String Subject
		{
			get { return _subject; }
			set
			{
				if (!String.IsNullOrEmpty(value) && value.Length > SubjectMaxLength)
				{
					// Truncation happens before the comparison below. For example, a 60-character
					// value is stored as its first 50 characters, and if those equal the current
					// subject no change is raised.
					value = value.Substring(0, SubjectMaxLength);
				}
				if (_subject != value)
				{
					_subject = value;
					SetPropertyError(SubjectProperty, String.IsNullOrEmpty(_subject) ? String.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(SubjectProperty)) : String.Empty);
					OnPropertyChanged(SubjectProperty);
				}
			}
		}

		public const String ContentProperty = "Content";
		public const Int32 ContentMaxLength = 1000;

		public String Content
		{
			get { return _content; }
			set
			{
				if (_content != value)
				{
					_content = value;
					// Unlike Subject, content is not cut here. Text over 1000 characters is kept
					// but marked with a length error.
					if (String.IsNullOrEmpty(_content))
					{
						SetPropertyError(ContentProperty, String.Format(Resources.BusinessObject_MandatoryProperty, GetFriendlyName(ContentProperty)));
					}
					else if (_content.Length > ContentMaxLength)
					{
						SetPropertyError(ContentProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(ContentProperty), ContentMaxLength));
					}
					else
					{
						SetPropertyError(ContentProperty, String.Empty);
					}
					OnPropertyChanged(ContentProperty);
				}
			}
		}

		public const String ContextProperty = "Context";

		public String Context
		{
			get { return _context; }
			set
			{
				if (_context != value)
				{
					_context = value;
					OnPropertyChanged(ContextProperty);
				}
			}
		}

		public const String HighPriorityProperty = "HighPriority";

		public Boolean HighPriority
		{
			get { return _highPriority; }
			set
			{
				if (_highPriority != value)
				{
					_highPriority = value;
					OnPropertyChanged(HighPriorityProperty);
				}
			}
		}

		public const String DateProperty = "Date";

		public DateTime Date
		{
			get { return _date; }
			set
			{
				if (_date != value)
				{
					_date = value;
					OnPropertyChanged(DateProperty);
				}
			}
		}

		public const String ReadStatusProperty = "ReadStatus";

		public Boolean ReadStatus
		{
			get { return _readStatus; }
			set
			{
				if (_readStatus != value)
				{
					_readStatus = value;
					OnPropertyChanged(ReadStatusProperty);
				}
			}
		}

		public const String DeletedProperty = "Deleted";

		public Boolean Deleted
		{
			get { return _deleted; }
			set
			{
				if (_deleted != value)
				{
					_deleted = value;
					OnPropertyChanged(DeletedProperty);
				}
			}
		}

        #endregion

        #region Navigation Properties

        public const String SenderProperty = "Sender";

        public UserInfo Sender
        {
            // Loads once from the current UserID and reuses the result until UserID changes.
            get { return _sender ?? (_sender = UserInfo.GetByID(UserID)); }
            set
            {
                // Writes _userID directly instead of using the UserID setter, which would null the
                // sender just stored. No UserID change is raised. A null value only clears the
                // cache and leaves the ID as is.
                _sender = value;
                if (_sender != null)
                {
                    _userID = _sender.ID;
                }
            }
        }

        public const String ReceiverProperty = "Receiver";

        public UserInfo Receiver
        {
            get { return _receiver ?? (_receiver = UserInfo.GetByID(ToUserID)); }
            set
            {
                // Unlike Sender, the ID goes through the ToUserID setter, so the mandatory-receiver
                // error and the change notification are updated here.
                if (value != null)
                {
                    // This must run before _receiver is assigned, because the ToUserID setter
                    // clears _receiver when the ID changes.
                    ToUserID = value.ID;
                }
                _receiver = value;
            }
        }

        #endregion

        #region Picture Methods

        public PictureInfo CreatePictureInfo(String locationURL)
        {
            PictureInfo pictureInfo = PictureInfo.CreatePictureInfo(ID.ToString(), locationURL);
            // The same folder and message{ID}.jpg name appear in GetPictureStorage and
            // CreateIRPictureSetInfo, so all three point at one file per message. File details are
            // attached only when that file already exists.
            String fileName = Path.Combine(PictureManager.GetPicturesFolder(false), "Messages", String.Format("message{0}.jpg", ID));
            if (File.Exists(fileName))
            {
                pictureInfo.SetFileInfo(new FileInfo(fileName), null, null);
            }
            return pictureInfo;
        }

        public MediaStorageOptions GetPictureStorage()
        {
            return new MediaStorageOptions()
            {
                Directory = Path.Combine(PictureManager.GetPicturesFolder(false), "Messages"),
                Name = String.Format("message{0}.jpg", ID)
            };
        }

        #endregion

        #region IR Picture Methods

        public IRPictureSetInfo CreateIRPictureSetInfo(String locationURL)
        {
            String fileName = Path.Combine(PictureManager.GetPicturesFolder(false), "Messages", String.Format("message{0}.jpg", ID));
            return IRPictureSetInfo.CreateIRPictureSetInfo(Resources.CommonTexts_Picture, locationURL, fileName);
        }

        #endregion

        #region Clone

        protected override Message CreateClone()
        {
            return new Message(this);
        }

        #endregion

        #region Json

        /// <summary>
        /// Names written here must match the cases in OnReadJson, which fills the fields directly
        /// and so bypasses the setters, their validation and their notifications.
        /// </summary>
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);
            writer.WritePropertyValue("_userID", this._userID);
            writer.WritePropertyValue("_toUserID", this._toUserID);
            writer.WritePropertyValue("_subject", this._subject);
            writer.WritePropertyValue("_content", this._content);
            writer.WritePropertyValue("_context", this._context);
            writer.WritePropertyValue("_highPriority", this._highPriority);
            writer.WritePropertyValue("_date", this._date);
            writer.WritePropertyValue("_readStatus", this._readStatus);
            writer.WritePropertyValue("_deleted", this._deleted);
        }

        protected override void OnReadJson(JsonTextReader reader, String currentProperty)
        {
            switch (currentProperty)
            {
                case "_userID":
                    reader.ReadPropertyValue(ref this._userID);
                    break;
                case "_toUserID":
                    reader.ReadPropertyValue(ref this._toUserID);
                    break;
                case "_subject":
                    reader.ReadPropertyValue(ref this._subject);
                    break;
                case "_content":
                    reader.ReadPropertyValue(ref this._content);
                    break;
                case "_context":
                    reader.ReadPropertyValue(ref this._context);
                    break;
                case "_highPriority":
                    reader.ReadPropertyValue(ref this._highPriority);
                    break;
                case "_date":
                    reader.ReadPropertyValue(ref this._date);
                    break;
                case "_readStatus":
                    reader.ReadPropertyValue(ref this._readStatus);
                    break;
                case "_deleted":
                    reader.ReadPropertyValue(ref this._deleted);
                    break;
                default:
                    // Names not handled here, such as those written by the base, go back to the
                    // base reader.
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }

        #endregion

        #region Creation Methods

        public new static Message CreateNew()
        {
            // Creare notifica vuota
            Message message = new Message();
            // Marks the message as new and dirty, so Save treats it as an insert.
            message.OriginalState = ObjectState.New;
            message.Dirty = true;
            message._date = DateTime.Now;
            message._context = null;
            // Goes through the setter on purpose. The field starts at 0, so setting Int32.MinValue
            // counts as a change and records the mandatory-receiver error. A new message stays
            // invalid until a receiver is chosen.
            message.ToUserID = Int32.MinValue;
            return message;
        }

        #endregion

        #region Retrieve Methods

        public new static Message GetByID(int id)
        {
            return GetByID(id, () => new Message(), GetSelectQuery, true);
        }

        public static List<Message> GetByFilter(IFilterSpecification<Message> filterSpecification)
        {
            // Results are sorted by Date descending, so the newest messages come first.
            return GetList(filterSpecification, () => new Message(), GetSelectQuery, new[] { new PropertySortDescriptor(DateProperty, SortDirection.Descending) });
        }

        #endregion

        #region Save Methods

        public static Message Save(Message instance)
        {
            if (instance == null) throw new ArgumentNullException("instance");
            // A message in Undefined state is returned as is, without touching the database.
            if (instance.State == ObjectState.Undefined) return instance;
            // DbCounter's GetNextValue is passed as a method group for the database layer to call.
            // A null result means no ID came back, and Save then returns null.
            int? id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
            // Returns a new instance reloaded by ID, not the argument, so callers must keep using
            // the returned object.
            return id != null ? GetByID(id.Value) : null;
        }

        #endregion

        #region Query Commands

        /// <summary>
        /// Positions 0–10 follow the column order of GetSelectQuery. Only Context may be DB NULL.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _userID = record.GetInt32(2);
            _toUserID = record.GetInt32(3);
            _subject = record.GetString(4);
            _content = record.GetString(5);
            _context = record.IsDBNull(6) ? null : record.GetString(6);
            _highPriority = record.GetBoolean(7);
            _date = record.GetDateTime(8);
            _readStatus = record.GetBoolean(9);
            _deleted = record.GetBoolean(10);
        }

        private static String GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [UserID], [ToUserID], [Subject], [Content], [Context], [HighPriority], [Date], [ReadStatus], [Deleted] FROM [_Messages]";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_Messages]([_Dirty], [ID], [UserID], [ToUserID], [Subject], [Content], [Context], [HighPriority], [Date], [ReadStatus], [Deleted]) " +
                   "VALUES (@Dirty, @ID, @UserID, @ToUserID, @Subject, @Content, @Context, @HighPriority, @Date, @ReadStatus, @Deleted)";
        }

        private static String GetUpdateQuery()
        {
            // Every stored column except ID is rewritten, and the row is found by ID.
            return "UPDATE [_Messages] SET [_Dirty] = @Dirty, [UserID] = @UserID, [ToUserID] = @ToUserID, [Subject] = @Subject, [Content] = @Content, [Context] = @Context, [HighPriority] = @HighPriority, [Date] = @Date, [ReadStatus] = @ReadStatus, [Deleted] = @Deleted WHERE [ID] = @ID";
        }

        string IDatabaseObject.GetDeleteQuery()
        {
            return null;
        }
        
        string IDatabaseObject.GetInsertQuery()
        {
            return GetInsertQuery();
        }
        
        string IDatabaseObject.GetSelectQuery()
        {
            return GetSelectQuery();
        }
        
        string IDatabaseObject.GetUpdateQuery()
        {
            return GetUpdateQuery();
        }

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // These names are the properties the database layer asks GetParameterValue for. "ID"
            // is a literal because the class declares no constant for it.
            return new[] { DirtyProperty, "ID", UserIDProperty, ToUserIDProperty, SubjectProperty, ContentProperty, ContextProperty, HighPriorityProperty, DateProperty, ReadStatusProperty, DeletedProperty };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case "ID":
                    return ID;
                case UserIDProperty:
                    return UserID;
                case ToUserIDProperty:
                    return ToUserID;
                case SubjectProperty:
                    return Subject;
                case ContentProperty:
                    // Content is the only value changed on the way out, passed through ToCRLF with
                    // ContentMaxLength.
                    return Content.ToCRLF(ContentMaxLength);
                case ContextProperty:
                    return Context;
                case HighPriorityProperty:
                    return HighPriority;
                case DateProperty:
                    return Date;
                case ReadStatusProperty:
                    return ReadStatus;
                case DeletedProperty:
                    return Deleted;
                default:
                    // Any other name falls back to the base lookup by property name.
                    return GetPropertyValue(propertyName);
            }
        }

        #endregion
    }

	#endregion
}
