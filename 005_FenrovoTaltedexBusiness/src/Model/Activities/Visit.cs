using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Activities
{
    /// <summary>
    /// Represents the visit made to the client by MR.
    /// </summary>
    public class Visit : TaltedexBusinessObject<Visit>
    {
        private int _employeeDayID;
        private DateTime _date;
        private int _customerID;
        private Customer _customer;
        private int? _reasonID;
        private byte _pictures;
        private byte _irPictures;
        private byte? _irReasonID;
        private string _irComment;
        private string _agenda;
        private DateTime? _nextVisit;
        private VisitProperties _propertiesMask;
        private VisitTimeCollection _visitTimes;

        #region [ Properties                 ]

        /// <summary>Provides the property name of EmployeeDayID property.</summary>
        public const string EmployeeDayIDProperty = "EmployeeDayID";
        /// <summary>Provides the property name of Date property.</summary>
        public const string DateProperty = "Date";
        /// <summary>Provides the property name of CustomerID property.</summary>
        public const string CustomerIDProperty = "CustomerID";
        /// <summary>Provides the property name of ReasonID property.</summary>
        public const string ReasonIDProperty = "ReasonID";
        /// <summary>Provides the property name of Pictures property.</summary>
        public const string PicturesProperty = "Pictures";
        /// <summary>Provides the property name of IRPictures property.</summary>
        public const string IRPicturesProperty = "IRPictures";
        /// <summary>Provides the property name of IRReasonID property.</summary>
        public const string IRReasonIDProperty = "IRReasonID";
        /// <summary>Provides the property name of IRComment property.</summary>
        public const string IRCommentProperty = "IRComment";
        /// <summary>Provides the property name of Agenda property.</summary>
        public const string AgendaProperty = "Agenda";
        /// <summary>Provides the property name of NextVisit property.</summary>
        public const string NextVisitProperty = "NextVisit";
        /// <summary>Provides the property name of PropertiesMask property.</summary>
        public const string PropertiesMaskProperty = "PropertiesMask";

        /// <summary>Provides the maximum length of Agenda correct value.</summary>
        public const int AgendaMaxLength = 1000;
        /// <summary>Provides the maximum length of IRComment correct value.</summary>
        public const int IRCommentMaxLength = 255;

        /// <summary>
        /// Constructor required by Mobile Object Model Creator. Shall be protected.
        /// </summary>
        protected Visit()
        { }

        /// <summary>
        /// Gets the ID of working day EmployeeDay when visit took place.
        /// </summary>
        public int EmployeeDayID
        {
            get { return _employeeDayID; }
            set
            {
                if (_employeeDayID != value)
                {
                    _employeeDayID = value;

                    OnPropertyChanged(EmployeeDayIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets the date the MR visited the customer.
        /// </summary>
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
        /// <summary>
        /// Gets the ID of the customer the MR visited.
        /// </summary>
        public int CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    // Drops the cached Customer so it cannot disagree with the new ID; Customer
                    // reloads it on the next read.
                    _customer = null;

                    OnPropertyChanged(CustomerIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets the customer the MR visited.
        /// </summary>
        public Customer Customer
        {
            // The customer is loaded on first access and cached; setting CustomerID clears the
            // cache so the next read loads the matching customer.
            get { return _customer ?? (_customer = Customer.GetByID(CustomerID)); }
        }
        /// <summary>
        /// Gets the customer information the MR visited.
        /// </summary>
        public CustomerInfo CustomerInfo
        {
            // Not cached: every read runs a new lookup by the current CustomerID.
            get { return CustomerInfo.GetByID(CustomerID, false); }
        }
        /// <summary>
        /// Gets Purpose the MR made the visit.
        /// </summary>
        public int? ReasonID
        {
            get { return _reasonID; }
            set
            {
                if (_reasonID != value)
                {
                    _reasonID = value;

                    OnPropertyChanged(ReasonIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets the number of the pictures taken in customer by MR.
        /// </summary>
        public byte Pictures
        {
            get { return _pictures; }
            set
            {
                if (_pictures != value)
                {
                    _pictures = value;

                    OnPropertyChanged(PicturesProperty);
                }
            }
        }
        /// <summary>
        /// Gets the reason for not taking any pictures in customer by MR.
        /// </summary>
        public byte? IRReasonID
        {
            get { return _irReasonID; }
            set
            {
                if (_irReasonID != value)
                {
                    _irReasonID = value;

                    OnPropertyChanged(IRReasonIDProperty);
                }
            }
        }
        /// <summary>
        /// Gets the number of the incorrect pictures taken in customer by MR.
        /// </summary>
        public byte IRPictures
        {
            get { return _irPictures; }
            set
            {
                if (_irPictures != value)
                {
                    _irPictures = value;

                    OnPropertyChanged(IRPicturesProperty);
                }
            }
        }
        /// <summary>
        /// Gets comments about incorrect visit status (no pictures).
        /// </summary>
        public string IRComment
        {
            get { return _irComment; }
            internal set
            {
                if (_irComment != value)
                {
                    _irComment = value;

                    // An over-long comment is still stored; only a property error is set. Saving
                    // does not check this error here. An empty error string clears an earlier
                    // error.
                    if (!String.IsNullOrEmpty(_irComment) && _irComment.Length > IRCommentMaxLength)
                        SetPropertyError(IRCommentProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, TaltedexBusinessObject<Visit>.GetFriendlyName(IRCommentProperty), IRCommentMaxLength));
                    else
                        SetPropertyError(IRCommentProperty, String.Empty);

                    OnPropertyChanged(IRCommentProperty);
                }
            }
        }
        /// <summary>
        /// Gets the agenda for next visit with customer by MR.
        /// </summary>
        public string Agenda
        {
            get { return _agenda; }
            internal set
            {
                if (_agenda != value)
                {
                    _agenda = value;

                    // As with IRComment, a value longer than AgendaMaxLength (1000) is kept and
                    // only reported through the property error.
                    if (!String.IsNullOrEmpty(_agenda) && _agenda.Length > AgendaMaxLength)
                        SetPropertyError(AgendaProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, TaltedexBusinessObject<Visit>.GetFriendlyName(AgendaProperty), AgendaMaxLength));
                    else
                        SetPropertyError(AgendaProperty, String.Empty);

                    OnPropertyChanged(AgendaProperty);
                }
            }
        }
        /// <summary>
        /// Gets the time for next visit agreed by MR with customer.
        /// </summary>
        public DateTime? NextVisit
        {
            get { return _nextVisit; }
            set
            {
                if (_nextVisit != value)
                {
                    _nextVisit = value;

                    OnPropertyChanged(NextVisitProperty);
                }
            }
        }
        /// <summary>
        /// Gets the properties mask of the visit. Actually only Has visit presentations flag is represented.
        /// </summary>
        public VisitProperties PropertiesMask
        {
            get { return _propertiesMask; }
            set
            {
                if (_propertiesMask != value)
                {
                    _propertiesMask = value;

                    OnPropertyChanged(PropertiesMaskProperty);
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether the visits has any presentations made.
        /// </summary>
        public bool HasPresentations
        {
            // True only when the Presentations bit is set; other bits in the mask do not affect
            // the result.
            get { return (PropertiesMask & VisitProperties.Presentations) == VisitProperties.Presentations; }
            set
            {
                // Works on a copy and assigns it through PropertiesMask, so the change
                // notification fires only when the mask actually changes. Setting an already set
                // flag changes nothing.
                var mask = PropertiesMask;
                if (value)
                    mask |= VisitProperties.Presentations;
                else
                    mask &= ~VisitProperties.Presentations;

                PropertiesMask = mask;
            }
        }
        /// <summary>
        /// Gets the elapsed time information.
        /// </summary>
        public VisitTimeCollection VisitTimes
        {
            get
            {
                if (_visitTimes == null)
                {
                    // A new visit gets an empty collection, since there are no stored rows for it
                    // yet. A stored visit loads its times by ID. A deleted visit gets nothing, so
                    // the property stays null and callers must allow for that.
                    if (State == ObjectState.New)
                        _visitTimes = new VisitTimeCollection(this);
                    else if (State != ObjectState.Deleted)
                        _visitTimes = new VisitTimeCollection(this, VisitTime.GetByVisitID(ID));
                }

                return _visitTimes;
            }
        }

        /// <summary>
        /// Clears the cached collection and drops it, so the next VisitTimes read builds it again
        /// from storage under the current ID.
        /// </summary>
        private void ResetVisitTimes()
        {
            if (_visitTimes != null)
            {
                _visitTimes.Clear();
                _visitTimes = null;
            }
        }

        #endregion

        #region [                Json                 ]
        protected override void OnWriteJson(JsonTextWriter writer)
        {
            base.OnWriteJson(writer);

            // Each field is written under its own field name with its default value. The reader
            // below matches these exact names, so renaming one side alone loses that field when
            // the data is read back.
            writer.WritePropertyValue("_employeeDayID", _employeeDayID, default(int));
            writer.WritePropertyValue("_date", _date, new DateTime());
            writer.WritePropertyValue("_customerID", _customerID, default(int));
            writer.WritePropertyObject("_customer", _customer);
            writer.WritePropertyValue("_reasonID", _reasonID, default(int?));
            writer.WritePropertyValue("_pictures", _pictures, default(byte));
            writer.WritePropertyValue("_irPictures", _irPictures, default(byte));
            writer.WritePropertyValue("_irReasonID", _irReasonID, default(byte?));
            writer.WritePropertyValue("_irComment", _irComment, (string)null);
            writer.WritePropertyValue("_agenda", _agenda, (string)null);
            writer.WritePropertyValue("_nextVisit", _nextVisit, default(DateTime?));
            writer.WritePropertyValue("_propertiesMask", _propertiesMask, VisitProperties.None);
            // Only the collection already in memory is written; times that were never loaded are
            // not fetched for this.
            writer.WritePropertyList<VisitTime>("_visitTimes", _visitTimes);
        }

        protected override void OnReadJson(JsonTextReader reader, string currentProperty)
        {
            switch (currentProperty)
            {
                case "_employeeDayID":
                    reader.ReadPropertyValue(ref _employeeDayID);
                    break;
                case "_date":
                    reader.ReadPropertyValue(ref _date);
                    break;
                case "_customerID":
                    reader.ReadPropertyValue(ref _customerID);
                    break;
                case "_customer":
                    _customer = reader.ReadPropertyObject<Customer>();
                    break;
                case "_reasonID":
                    reader.ReadPropertyValue(ref _reasonID);
                    break;
                case "_pictures":
                    reader.ReadPropertyValue(ref _pictures);
                    break;
                case "_irPictures":
                    reader.ReadPropertyValue(ref _irPictures);
                    break;
                case "_irReasonID":
                    reader.ReadPropertyValue(ref _irReasonID);
                    break;
                case "_irComment":
                    reader.ReadPropertyValue(ref _irComment);
                    break;
                case "_agenda":
                    reader.ReadPropertyValue(ref _agenda);
                    break;
                case "_nextVisit":
                    reader.ReadPropertyValue(ref _nextVisit);
                    break;
                case "_propertiesMask":
                    reader.ReadPropertyValue(ref _propertiesMask);
                    break;
                case "_visitTimes":
                    // The list is wrapped so its owner is this visit. The cast assumes ReadList
                    // returns a BindingList.
                    _visitTimes = new VisitTimeCollection(this, (BindingList<VisitTime>)reader.ReadList<VisitTime>());
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }


        #endregion

        #region [            Factory methods          ]

        /// <summary>
        /// Creates the new instance of <see cref="Visit"/> class.
        /// </summary>
        /// <returns>New instance of <see cref="Visit"/> class.</returns>
        public static Visit CreateNew()
        {
            // Marks the object as New, so VisitTimes starts empty and Save inserts it under a
            // newly allocated ID.
            return new Visit { OriginalState = ObjectState.New };
        }

        /// <summary>
        /// Gets the instance of <see cref="Visit"/> class identified by local unique identifier.
        /// </summary>
        /// <param name="luid">Local unique ID of the instance.</param>
        /// <returns>Instance of <see cref="Visit"/> class when Local unique ID is found; otherwise null.</returns>
        public static Visit GetByLUID(int luid)
        {
            return GetByFilter(PropertyEquals(LUIDProperty, luid)).FirstOrDefault();
        }

        /// <summary>
        /// Gets the instance of <see cref="Visit"/> class identified by ID.
        /// </summary>
        /// <param name="id">ID of the instance.</param>
        /// <returns>Instance of <see cref="Visit"/> class when ID is found; otherwise null.</returns>
        public static Visit GetByID(int id)
        {
            return GetByID(id, () => { return new Visit(); }, GetSelectQuery, false);
        }

        /// <summary>
        /// Gets the instances of <see cref="Visit"/> class that comply with specification.
        /// </summary>
        /// <param name="filterSpecification">Specification the result instances shall comply with.</param>
        /// <returns>Instances of <see cref="Visit"/> class that comply with Specification.</returns>
        public static BindingList<Visit> GetByFilter(IFilterSpecification<Visit> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => { return new Visit(); }, GetSelectQuery);
        }

        /// <summary>
        /// Gets the <see cref="Visit"/> class customer visit made by MRin day identified by employeeDayID. Not more than one visit may be in day per customer.
        /// </summary>
        /// <param name="customerID">ID of the customer the visit was made.</param>
        /// <param name="employeeDayID">ID of the working day when visit was made.</param>
        /// <returns>Instance of <see cref="Visit"/> class if the visit was found; otherwise null.</returns>
        public static Visit GetCustomerVisit(int customerID, int employeeDayID)
        {
            return GetList(PropertyEquals(CustomerIDProperty, customerID).And(PropertyEquals(EmployeeDayIDProperty, employeeDayID)), () => { return new Visit(); }, GetSelectQuery).FirstOrDefault();
        }

        /// <summary>
        /// Gets a pair value of the customer IDs and related Visit.
        /// </summary>
        /// <param name="customerIDs">List of the customer IDs.</param>
        /// <param name="employeeDayID">ID of the working day when visit was made.</param>
        /// <returns>Sorted hashsed list of the customers related to customer IDs list and working day.</returns>
        public static SortedList<int, Visit> GetCustomersVisit(IList<int> customerIDs, int employeeDayID)
        {
            var visits = GetByFilter(PropertyIn(CustomerIDProperty, (System.Collections.IList)customerIDs).And(PropertyEquals(EmployeeDayIDProperty, employeeDayID)));
            var customerVisits = new SortedList<int, Visit>();

            foreach (var visit in visits)
                customerVisits.Add(visit.CustomerID, visit);

            return customerVisits;
        }

        /// <summary>
        /// Gets all instances of <see cref="Visit"/> class persisted in mobile database.
        /// </summary>
        /// <returns>Instances of <see cref="Visit"/> class that are persisted in mobile database.</returns>
        public static BindingList<Visit> GetAll()
        {
            return GetByFilter(null);
        }

        /// <summary>
        /// Saves the instance to the mobile database.
        /// </summary>
        /// <param name="instance">Reference to instance of <see cref="Visit"/> class to save.</param>
        /// <returns>Saved instance of <see cref="Visit"/> class.</returns>
        public static Visit Save(Visit instance)
        {
            if (instance == null)
                throw new ArgumentNullException("instance");

            // Nothing is written for an unchanged instance, and the same reference is returned.
            if (instance.State == ObjectState.Clean)
                return instance;

            // Ends any edit still in progress before the values are read into the parameters.
            if (instance.IsEdit)
                instance.EndEdit();

            var id = instance.ID;
            string query = null;

            if (instance.State == ObjectState.New)
            {
                // A new row takes its ID from the shared counter, not from the instance, so the ID
                // on the instance is ignored when inserting.
                id = DbCounter.Current.GetNextValue();
                query = GetInsertQuery();
            }
            else if (instance.State == ObjectState.Dirty)
            {
                query = GetUpdateQuery();
            }

            // The parameter names match the @ names in both the insert and the update query.
            // Nullable values such as ReasonID, IRReasonID and NextVisit are passed as they are.
            var parameters = new List<System.Data.Common.DbParameter>()
            {
                DataContext.Database.CreateParameter(DirtyProperty, System.Data.DbType.Boolean, instance.Dirty),
                DataContext.Database.CreateParameter("ID", System.Data.DbType.Int32, id),
                DataContext.Database.CreateParameter(EmployeeDayIDProperty, System.Data.DbType.Int32, instance.EmployeeDayID),
                DataContext.Database.CreateParameter(DateProperty, System.Data.DbType.DateTime, instance.Date),
                DataContext.Database.CreateParameter(CustomerIDProperty, System.Data.DbType.Int32, instance.CustomerID),
                DataContext.Database.CreateParameter(ReasonIDProperty, System.Data.DbType.Int32, instance.ReasonID),
                DataContext.Database.CreateParameter(PicturesProperty, System.Data.DbType.Byte, instance.Pictures),
                DataContext.Database.CreateParameter(IRPicturesProperty, System.Data.DbType.Byte, instance.IRPictures),
                DataContext.Database.CreateParameter(IRReasonIDProperty, System.Data.DbType.Byte, instance.IRReasonID),
                DataContext.Database.CreateParameter(IRCommentProperty, System.Data.DbType.String, instance.IRComment),
                DataContext.Database.CreateParameter(AgendaProperty, System.Data.DbType.String, instance.Agenda),
                DataContext.Database.CreateParameter(NextVisitProperty, System.Data.DbType.DateTime, instance.NextVisit),
                DataContext.Database.CreateParameter(PropertiesMaskProperty, System.Data.DbType.Int16, instance.PropertiesMask),
            };

            DataContext.Database.ExecuteNonQuery(query, parameters.ToArray());

            // Returns a new object read back from the database, not the instance passed in, so
            // callers must use the return value.
            instance = GetByID(id);

            return instance;
        }

        /// <summary>
        /// Saves the instance and the related visit times to the mobile database.
        /// </summary>
        /// <param name="instance">Reference to <see cref="Visit"/> instance to save.</param>
        /// <returns>Saved instance of <see cref="Visit"/> class.</returns>
        public static Visit SaveComplete(Visit instance)
        {
            // The collection must be taken before Save, because Save returns a different object.
            // Once the visit has been saved, that new object no longer holds these unsaved times.
            var visitTimes = instance.VisitTimes;
            instance = Save(instance);

            if (visitTimes.HasChanges())
            {
                // Parent has changed, so propagate the new ID.
                visitTimes.SetParent(instance);
                visitTimes.Save();
            }

            // Leaves the returned visit without cached times, so the next read loads them from
            // storage.
            instance.ResetVisitTimes();
            return instance;
        }

        public void UpdateDbIRComment(string comment)
        {
            // An empty comment clears the reason as well. A non-empty comment stores
            // IRCommentMaxLength cast to a byte as the reason.
            if (String.IsNullOrEmpty(comment))
                UpdateDbIRComment(null, comment);
            else
                UpdateDbIRComment((byte)IRCommentMaxLength, comment);
        }

        public void UpdateDbIRComment(byte? reasonID, string comment)
        {
            // Writes straight to the fields and the database, skipping the length check, the
            // change notification and the dirty tracking that the property setters provide.
            _irReasonID = reasonID;
            _irComment = comment;

            // Changes only these two columns of the row with this visit's ID. If that ID has no
            // row, nothing is changed.
            const string query = @"UPDATE _Visits SET IRReasonID = @IRReasonID, IRComment = @IRComment WHERE ID = @VisitID";

            DataContext.Database.ExecuteNonQuery(query,
                                                 DataContext.Database.CreateParameter("VisitID", System.Data.DbType.Int32,
                                                                                      _id),
                                                 DataContext.Database.CreateParameter(IRReasonIDProperty,
                                                                                      System.Data.DbType.Byte,
                                                                                      _irReasonID),
                                                 DataContext.Database.CreateParameter(IRCommentProperty,
                                                                                      System.Data.DbType.String,
                                                                                      _irComment));
        }

        #endregion

        #region [         IEntityObject methods       ]
        protected override void Initialize(System.Data.IDataRecord record)
        {
            // The column order must match GetSelectQuery exactly: position 0 is LUID and position
            // 13 is PropertiesMask.
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _employeeDayID = record.GetInt32(3);
            _date = record.GetDateTime(4);
            _customerID = record.GetInt32(5);
            _reasonID = record.IsDBNull(6) ? (int?)null : record.GetInt32(6);
            _pictures = record.GetByte(7);
            _irPictures = record.GetByte(8);
            _irReasonID = record.IsDBNull(9) ? (byte?)null : record.GetByte(9);
            _irComment = record.IsDBNull(10) ? null : record.GetString(10);
            _agenda = record.IsDBNull(11) ? null : record.GetString(11);
            _nextVisit = record.IsDBNull(12) ? (DateTime?)null : record.GetDateTime(12);
            // PropertiesMask is read as a 16-bit value, matching the Int16 parameter that Save
            // writes.
            _propertiesMask = (VisitProperties)record.GetInt16(13);
        }

        private static string GetSelectQuery()
        {
            // The order of the columns in this query fixes the positions that Initialize reads.
            return @"SELECT [LUID], [_Dirty], [ID], [EmployeeDayID], [Date], [CustomerID], [ReasonID], [Pictures], [IRPictures], [IRReasonID], [IRComment], [Agenda], [NextVisit], [PropertiesMask]
FROM [_Visits]";
        }

        private static string GetInsertQuery()
        {
            return @"INSERT INTO [_Visits]([_Dirty], [ID], [EmployeeDayID], [Date], [CustomerID], [ReasonID], [Pictures], [IRPictures], [IRReasonID], [IRComment], [Agenda], [NextVisit], [PropertiesMask])
VALUES (@Dirty, @ID, @EmployeeDayID, @Date, @CustomerID, @ReasonID, @Pictures, @IRPictures, @IRReasonID, @IRComment, @Agenda, @NextVisit, @PropertiesMask)";
        }

        private static string GetUpdateQuery()
        {
            return @"UPDATE [_Visits] SET [_Dirty] = @Dirty, [EmployeeDayID] = @EmployeeDayID, [Date] = @Date, [CustomerID] = @CustomerID, [ReasonID] = @ReasonID, [Pictures] = @Pictures, [IRPictures] = @IRPictures, [IRReasonID] = @IRReasonID, [IRComment] = @IRComment, [Agenda] = @Agenda, [NextVisit] = @NextVisit, [PropertiesMask] = @PropertiesMask
WHERE [ID] = @ID";
        }
        #endregion
    }
}
