/*
 * Contact holds one person attached to a customer: its fields, length checks on the text fields,
 * JSON round-tripping of those fields, and the mapping to the [_Contacts] table. Each setter
 * stores a new value only when it differs from the current one, runs any length check, and then
 * raises a change notice. Reading goes through GetByID or GetByFilter with GetSelectQuery, and
 * Initialize reads that query's columns by position. Writing goes through Save, which hands the
 * object to DatabaseExtensions.SaveBusinessObject and then reloads it by the returned ID. The
 * IDatabaseObject members supply the queries, the property list and the parameter values that the
 * shared database code works from.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Customers
{
    /// <summary>
    /// Initialize, the copy constructor and OnReadJson write the fields directly and bypass the
    /// setters, so those paths raise no change notices and set no length errors.
    /// </summary>
    public class Contact : NamedBusinessObject<Contact>, IChildBusinessObject<Customer>, IEntityBO, IDatabaseObject
    {
        #region Internal data

        #region Variables

        /// <summary>
        /// ID of the owning Customer. 0 is the unset value, and OnWriteJson leaves it out.
        /// </summary>
        private int _customerID;
        /// <summary>
        /// One-based place of the contact in its ContactCollection, which renumbers it in
        /// OnListChanged. Because the type is byte, the largest position is 255.
        /// </summary>
        private byte _position;
        private string _jobTitle;
        private string _phone;
        private string _email;
        private string _address;
        /// <summary>
        /// Null means no date; Initialize turns a DB NULL into null, and OnWriteJson leaves null
        /// out.
        /// </summary>
        private DateTime? _dateOfBirth;
        private string _comments;
        private string _otherInfo;

        #endregion

        #region Properties

        /// <summary>
        /// These names go to OnPropertyChanged and SetPropertyError. They are also the keys that
        /// GetUpdateableProperties lists and GetParameterValue switches on, so renaming one affects
        /// both uses.
        /// </summary>
        public const string CustomerIDProperty = "CustomerID";
        public const string PositionProperty = "Position";
        public const string JobTitleProperty = "JobTitle";
        public const string PhoneProperty = "Phone";
        public const string EmailProperty = "Email";
        public const string AddressProperty = "Address";
        public const string DateOfBirthProperty = "DateOfBirth";
        public const string CommentsProperty = "Comments";
        public const string OtherInfoProperty = "OtherInfo";

        #endregion

        #region Field Lengths

        /// <summary>
        /// Maximum length of the Name property value from the database
        /// </summary>
        public const int NameMaxLength = 50;

        /// <summary>
        /// Maximum length of the JobTitle property value from the database
        /// </summary>
        public const int JobTitleMaxLength = 50;

        /// <summary>
        /// Maximum length of the Phone property value from the database
        /// </summary>
        public const int PhoneMaxLength = 15;

        /// <summary>
        /// Maximum length of the Email property value from the database
        /// </summary>
        public const int EmailMaxLength = 255;

        /// <summary>
        /// Maximum length of the Address property value from the database
        /// </summary>
        public const int AddressMaxLength = 255;

        /// <summary>
        /// Maximum length of the Comments property value from the database
        /// </summary>
        public const int CommentsMaxLength = 100;

        /// <summary>
        /// Maximum length of the OtherInfo property value from the database
        /// </summary>
        public const int OtherInfoMaxLength = 100;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Inits a new <see cref="Contact"/> instance.
        /// </summary>
        protected Contact()
            : base()
        {
            // Left empty.
        }

        /// <summary>
        /// Inits a new <see cref="Contact"/> instance.
        /// </summary>
        /// <param name="instance">The instance to clone.</param>
        protected Contact(Contact instance)
            : base(instance)
        {
            // Copies every field of this class, plus the inherited _name, after the base copy
            // constructor has run. CreateClone relies on this, so a field added to the class must
            // also be copied here or clones will lack it.
            _customerID = instance._customerID;
            _name = instance._name;
            _position = instance._position;
            _jobTitle = instance._jobTitle;
            _phone = instance._phone;
            _email = instance._email;
            _address = instance._address;
            _dateOfBirth = instance._dateOfBirth;
            _comments = instance._comments;
            _otherInfo = instance._otherInfo;
        }

        #endregion

        #region Public interface

        #region Properties

        /// <summary>
        /// The parent identifier.
        /// </summary>
        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                // Only a real change is stored and announced; assigning the current value raises
                // no notice.
                if (_customerID != value)
                {
                    _customerID = value;
                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }

        /// <summary>
        /// The order.
        /// </summary>
        public byte Position
        {
            get { return _position; }
            set
            {
                if (_position != value)
                {
                    _position = value;
                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        /// <summary>
        /// The job title.
        /// </summary>
        public string JobTitle
        {
            get { return _jobTitle; }
            set
            {
                if (_jobTitle != value)
                {
                    _jobTitle = value;

                    // The check runs after the value is stored, so an over-long title is kept but
                    // flagged. For example, a 51-character title gets the InvalidPropertyLength
                    // message with the friendly name and 50. A null, empty or shorter title calls
                    // SetPropertyError with string.Empty instead.
                    if ((!string.IsNullOrEmpty(_jobTitle)) &&
                        (_jobTitle.Length > JobTitleMaxLength))
                        SetPropertyError(JobTitleProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(JobTitleProperty), JobTitleMaxLength));
                    else
                        SetPropertyError(JobTitleProperty, string.Empty);

                    // The notice is raised after SetPropertyError, so the error for this value is
                    // already recorded when the notice goes out.
                    OnPropertyChanged(JobTitleProperty);
                }
            }
        }

        /// <summary>
        /// The phone number.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;

                    // Same pattern as JobTitle with a limit of 15: "0123456789012345" (16
                    // characters) is flagged, while a 15-character number is not.
                    if ((!string.IsNullOrEmpty(_phone)) &&
                        (_phone.Length > PhoneMaxLength))
                        SetPropertyError(PhoneProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(PhoneProperty), PhoneMaxLength));
                    else
                        SetPropertyError(PhoneProperty, string.Empty);

                    OnPropertyChanged(PhoneProperty);
                }
            }
        }

        /// <summary>
        /// The email.
        /// </summary>
        public string Email
        {
            get { return _email; }
            set
            {
                if (_email != value)
                {
                    _email = value;

                    // Same length check, with the limit of 255 characters.
                    if ((!string.IsNullOrEmpty(_email)) &&
                        (_email.Length > EmailMaxLength))
                        SetPropertyError(EmailProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(EmailProperty), EmailMaxLength));
                    else
                        SetPropertyError(EmailProperty, string.Empty);

                    OnPropertyChanged(EmailProperty);
                }
            }
        }

        /// <summary>
        /// The address.
        /// </summary>
        public string Address
        {
            get { return _address; }
            set
            {
                if (_address != value)
                {
                    _address = value;

                    // Same length check, with the limit of 255 characters.
                    if ((!string.IsNullOrEmpty(_address)) &&
                        (_address.Length > AddressMaxLength))
                        SetPropertyError(AddressProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(AddressProperty), AddressMaxLength));
                    else
                        SetPropertyError(AddressProperty, string.Empty);

                    OnPropertyChanged(AddressProperty);
                }
            }
        }

        /// <summary>
        /// The date of birth.
        /// </summary>
        public DateTime? DateOfBirth
        {
            get { return _dateOfBirth; }
            set
            {
                // The lifted != on DateTime? counts null against a date as a change and two nulls
                // as equal.
                if (_dateOfBirth != value)
                {
                    _dateOfBirth = value;
                    OnPropertyChanged(DateOfBirthProperty);
                }
            }
        }

        /// <summary>
        /// Comments.
        /// </summary>
        public string Comments
        {
            get { return _comments; }
            set
            {
                if (_comments != value)
                {
                    _comments = value;

                    // Same length check, with the limit of 100 characters.
                    if ((!string.IsNullOrEmpty(_comments)) &&
                        (_comments.Length > CommentsMaxLength))
                        SetPropertyError(CommentsProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(CommentsProperty), CommentsMaxLength));
                    else
                        SetPropertyError(CommentsProperty, string.Empty);

                    OnPropertyChanged(CommentsProperty);
                }
            }
        }

        /// <summary>
        /// The other info.
        /// </summary>
        public string OtherInfo
        {
            get { return _otherInfo; }
            set
            {
                if (_otherInfo != value)
                {
                    _otherInfo = value;

                    // Same length check, with the limit of 100 characters.
                    if ((!string.IsNullOrEmpty(_otherInfo)) &&
                        (_otherInfo.Length > OtherInfoMaxLength))
                        SetPropertyError(OtherInfoProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength,
                            GetFriendlyName(OtherInfoProperty), OtherInfoMaxLength));
                    else
                        SetPropertyError(OtherInfoProperty, string.Empty);

                    OnPropertyChanged(OtherInfoProperty);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the information about this contact.
        /// </summary>
        public string GetInfo()
        {
            // For example, Name "Sales desk" and Phone "555-0100" give "Sales desk (555-0100)". A
            // null or empty phone returns only the name. ContactCollection.GetContactInfo joins
            // these strings.
            if (!string.IsNullOrEmpty(Phone))
                return string.Format("{0} ({1})", Name, Phone);
            else
                return Name;
        }

        #endregion

        #endregion

        #region Overridden methods

        /// <summary>
        /// Override used for cloning; it returns a field-by-field copy made by the copy
        /// constructor.
        /// </summary>
        protected override Contact CreateClone()
        {
            return new Contact(this);
        }

        #endregion

        #region IEntityBO Members

        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        public Model.EntityType EntityType
        {
            get { return Model.EntityType.Contact; }
        }

        /// <summary>
        /// Returns true if the object is new.
        /// </summary>
        public bool IsNew
        {
            // New means not yet synchronized, so this follows IsSynchronized rather than State.
            get { return !IsSynchronized; }
        }

        /// <summary>
        /// Returns true if the object has changes.
        /// </summary>
        public bool HasChanges()
        {
            // Every state except Unchanged counts, so Added and Deleted objects both report
            // changes.
            return State != ObjectState.Unchanged;
        }

        #endregion

        #region IChildBusinessObject<Customer> Members

        /// <summary>
        /// Sets the parent of this object.
        /// </summary>
        public void SetParent(Customer parent)
        {
            // Only the parent's ID is copied into CustomerID, through the setter, so a change
            // raises a notice; no reference to the Customer is kept.
            CustomerID = parent.ID;
        }

        #endregion

        #region IChildBusinessObject Members

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // The non-generic interface call casts with as and forwards to the typed overload.
            SetParent(parent as Customer);
        }

        #endregion

        #region Serialization

        protected override void OnWriteJson(JsonTextWriter writer)
        {
            // Base fields are written first, then this class's fields, each under its field name;
            // OnReadJson matches on the same names to read them back.
            base.OnWriteJson(writer);

            // Write properties for non default values only.
            writer.WritePropertyValue("_customerID", _customerID, 0);
            writer.WritePropertyValue("_position", _position, (byte)0);
            writer.WritePropertyValue("_jobTitle", _jobTitle, (string)null);
            writer.WritePropertyValue("_phone", _phone, (string)null);
            writer.WritePropertyValue("_email", _email, (string)null);
            writer.WritePropertyValue("_address", _address, (string)null);
            // default(DateTime?) is null, so a missing date of birth is left out.
            writer.WritePropertyValue("_dateOfBirth", _dateOfBirth, default(DateTime?));
            writer.WritePropertyValue("_comments", _comments, (string)null);
            writer.WritePropertyValue("_otherInfo", _otherInfo, (string)null);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            // Names not listed here, such as those written by base.OnWriteJson, go to the base
            // class. A name that differed from OnWriteJson's would reach the base instead of the
            // field.
            switch (currentProperty)
            {
                case "_customerID": reader.ReadPropertyValue(ref _customerID); break;
                case "_position": reader.ReadPropertyValue(ref _position); break;
                case "_jobTitle": reader.ReadPropertyValue(ref _jobTitle); break;
                case "_phone": reader.ReadPropertyValue(ref _phone); break;
                case "_email": reader.ReadPropertyValue(ref _email); break;
                case "_address": reader.ReadPropertyValue(ref _address); break;
                case "_dateOfBirth": reader.ReadPropertyValue(ref _dateOfBirth); break;
                case "_comments": reader.ReadPropertyValue(ref _comments); break;
                case "_otherInfo": reader.ReadPropertyValue(ref _otherInfo); break;
                default: base.OnReadJson(reader, currentProperty); break;
            }
        }

        #endregion

        #region Factory

        /// <summary>
        /// Creates a new <see cref="Contact"/> instance.
        /// </summary>
        public static Contact CreateNew()
        {
            // GetByID and GetByFilter create bare instances that Initialize then fills. A contact
            // from here instead starts with OriginalState New and Dirty true.
            return new Contact()
            {
                OriginalState = ObjectState.New,
                Dirty = true
            };
        }

        #endregion

        #region DB mapping

        /// <summary>
        /// Selects a <see cref="Contact"/> from the database according to <paramref name="id"/>.
        /// </summary>
        public static Contact GetByID(int id)
        {
            // The lambda supplies an empty instance for the base loader to fill through
            // Initialize, and GetSelectQuery supplies the SELECT it runs.
            return GetByID(id, () => new Contact(), GetSelectQuery, false);
        }

        /// <summary>
        /// Selects all <see cref="Contact"/> objects which satisfy the conditions specified in <paramref name="filterSpecification"/>.
        /// </summary>
        public static BindingList<Contact> GetByFilter(Fenrovo.CompactFramework.ComponentModel.IFilterSpecification<Contact> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new Contact(), GetSelectQuery);
        }

        /// <summary>
        /// Selects all <see cref="Contact"/> objects which are children for a given <see cref="Customer"/>.
        /// </summary>
        public static BindingList<Contact> GetByCustomer(int customerID)
        {
            // Builds an equality filter on CustomerID and reuses GetByFilter, so only contacts
            // whose CustomerID equals customerID come back.
            return GetByFilter(PropertyEquals(CustomerIDProperty, customerID));
        }

        /// <summary>
        /// Saves the <paramref name="instance"/> to the database.
        /// </summary>
        /// <returns>The saved instance.</returns>
        public static Contact Save(Contact instance)
        {
            // Don't attempt to save unchanged instances.
            if (instance.State == ObjectState.Unchanged)
                return instance;

            // A new contact's ID is only the contacts screen's temporary number (ContactsPresenter
            // counts them up from 0); the database counter gives it its own.
            if (instance.State == ObjectState.Added)
                instance.ID = 0;

            // Save the instance.
            int? savedID = DatabaseExtensions.SaveBusinessObject(DataContext.Database, instance, DbCounter.Current.GetNextValue);
            // A null ID from the save call is passed on as a null result.
            if (savedID == null)
                return null;

            // The result is a fresh instance reloaded by the saved ID, not the object passed in,
            // so callers need the return value; ContactCollection.SaveItem returns it.
            return GetByID(savedID.Value);
        }

        #region Query generation

        private static string GetSelectQuery()
        {
            // Initialize reads this result by position, so the column order is binding: _Dirty is
            // 0, ID is 1, Name is 2, CustomerID is 3, and so on to OtherInfo at 11.
            return
               "SELECT [_Dirty], [ID], [Name], [CustomerID], [Position], [JobTitle], [Phone], [Email], [Address], [DateOfBirth], [Comments], [OtherInfo] FROM [_Contacts]";
        }

        private static string GetInsertQuery()
        {
            // The INSERT lists the same columns in the same order as the SELECT, ID included, so
            // the row is written with the ID the object holds at that point.
            return
                "INSERT INTO [_Contacts]([_Dirty], [ID], [Name], [CustomerID], [Position], [JobTitle], [Phone], [Email], [Address], [DateOfBirth], [Comments], [OtherInfo]) VALUES (@Dirty, @ID, @Name, @CustomerID, @Position, @JobTitle, @Phone, @Email, @Address, @DateOfBirth, @Comments, @OtherInfo)";
        }

        private static string GetUpdateQuery()
        {
            // ID appears only in the WHERE clause, so an update never changes a row's key.
            return
                "UPDATE [_Contacts] SET [_Dirty] = @Dirty, [Name] = @Name, [CustomerID] = @CustomerID, [Position] = @Position, [JobTitle] = @JobTitle, [Phone] = @Phone, [Email] = @Email, [Address] = @Address, [DateOfBirth] = @DateOfBirth, [Comments] = @Comments, [OtherInfo] = @OtherInfo WHERE [ID] = @ID";
        }

        private static string GetDeleteQuery()
        {
            return @"DELETE FROM [_Contacts] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Initializes the object from the specified data record.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            // Ordinals follow GetSelectQuery's column list. Dirty, ID, Name, CustomerID and
            // Position are read without a null check; the remaining columns turn DB NULL into
            // null.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _name = record.GetString(2);
            _customerID = record.GetInt32(3);
            _position = record.GetByte(4);
            _jobTitle = record.IsDBNull(5) ? null : record.GetString(5);
            _phone = record.IsDBNull(6) ? null : record.GetString(6);
            _email = record.IsDBNull(7) ? null : record.GetString(7);
            _address = record.IsDBNull(8) ? null : record.GetString(8);
            _dateOfBirth = record.IsDBNull(9) ? (DateTime?)null : record.GetDateTime(9);
            _comments = record.IsDBNull(10) ? null : record.GetString(10);
            _otherInfo = record.IsDBNull(11) ? null : record.GetString(11);
        }


        /// <summary>
        /// These explicit implementations expose the private query builders to code that handles
        /// the object as an IDatabaseObject.
        /// </summary>
        string IDatabaseObject.GetDeleteQuery()
        {
            return GetDeleteQuery();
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
            // The order matches the INSERT column list, and each entry is a key that
            // GetParameterValue accepts.
            return new string[]
            {
                DirtyProperty,
                "ID",
                NameProperty,
                CustomerIDProperty,
                PositionProperty,
                JobTitleProperty,
                PhoneProperty,
                EmailProperty,
                AddressProperty,
                DateOfBirthProperty,
                CommentsProperty,
                OtherInfoProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                // ID has no named constant in this class, so it is matched by the literal "ID".
                case "ID": return ID;

                case NameProperty: return Name;
                case CustomerIDProperty: return CustomerID;
                case PositionProperty: return Position;
                case JobTitleProperty: return JobTitle;
                case PhoneProperty: return Phone;
                case EmailProperty: return Email;
                case AddressProperty: return Address;
                // DateOfBirth is returned boxed, and a nullable without a value boxes to null, so
                // a missing date arrives as null.
                case DateOfBirthProperty: return DateOfBirth;
                case CommentsProperty: return Comments;
                case OtherInfoProperty: return OtherInfo;

                // Any other name falls back to GetPropertyValue.
                default: return GetPropertyValue(propertyName);
            }
        }

        #endregion

        #endregion
    }
}
