/*
 * Represents a sales offer read from the [_Offers] table, where only Feedback and OfferStatusID
 * can be edited and written back. Rows are mapped by column position in Initialize, in the same
 * order as the SELECT text, while the offer's lines load lazily through Details. Setting
 * OfferStatusID re-validates through RefreshStatus, which may load those lines, and Feedback is
 * length-checked as it is assigned. SaveComplete runs the offer update, the saving of changed
 * lines and, for an offer that was new, an extra row in [_OfferFeedbacks] inside one database
 * transaction, then returns the reloaded copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Properties;


namespace Fenrovo.Taltedex.Business.Model.Offers
{
    /// <summary>
    /// The explicit IDatabaseObject members give the data layer the SQL text and the parameter
    /// values it uses to persist an offer.
    /// </summary>
    public class Offer : TaltedexBusinessObject<Offer>, IDatabaseObject
    {
        #region Properties

        private int _customerID;
        private int _contactID;
        private DateTime _offerDate;
        private DateTime _requestedOn;
        private DateTime? _changedOn;
        private DateTime _expirationDate;
        private decimal _value;
        private decimal _vatValue;
        private string _comment;
        private string _feedback;
        private int _offerStatusID;
        private string _createdBy;

        /// <summary>
        /// Holds the [Details] column read at load time and is separate from the lazily loaded
        /// _details collection, so editing lines in memory never changes it.
        /// </summary>
        private int _detailsNo;
        private OfferDetailCollection _details;

        /// <summary>
        /// These names are also used as column names in filter specifications and as parameter
        /// names in the update, so renaming one changes the SQL it maps to.
        /// </summary>
        public const string CustomerIDProperty = "CustomerID";
        public const string ContactPersonIDProperty = "ContactPersonID";
        public const string OfferDateProperty = "OfferDate";
        public const string RequestedOnProperty = "RequestedOn";
        public const string ChangedOnProperty = "ChangedOn";
        public const string ExpirationDateProperty = "ExpirationDate";
        public const string ValueProperty = "Value";
        public const string VATValueProperty = "VATValue";
        public const string CommentProperty = "Comment";
        public const string FeedbackProperty = "Feedback";
        public const string OfferStatusIDProperty = "OfferStatusID";
        public const string CreatedByProperty = "CreatedBy";

        public const int CommentMaxLength = 255;
        public const int FeedbackMaxLength = 255;

        #endregion


        #region Initialization

        protected Offer()
        {
        }


        /// <summary>
        /// Copy constructor used by CreateClone; scalar fields are copied one by one after the base
        /// class copies its own state.
        /// </summary>
        protected Offer(Offer instance)
            : base(instance)
        {
            _customerID = instance._customerID;
            _contactID = instance._contactID;
            _offerDate = instance._offerDate;
            _requestedOn = instance._requestedOn;
            _changedOn = instance._changedOn;
            _expirationDate = instance._expirationDate;
            _value = instance._value;
            _vatValue = instance._vatValue;
            _comment = instance._comment;
            _feedback = instance._feedback;
            _offerStatusID = instance._offerStatusID;
            _createdBy = instance._createdBy;
            _detailsNo = instance._detailsNo;

            // The lines are deep-cloned so edits on the clone do not reach the original; if they
            // were never loaded, the clone stays lazy and reloads them itself.
            if (instance._details != null)
                _details = instance._details.DeepClone();
        }


        public int CustomerID
        {
            get { return _customerID; }
        }


        public int ContactID
        {
            get { return _contactID; }
        }


        public DateTime OfferDate
        {
            get { return _offerDate; }
        }


        public DateTime RequestedOn
        {
            get { return _requestedOn; }
        }


        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
        }


        public decimal Value
        {
            get { return _value; }
        }


        public decimal VATValue
        {
            get { return _vatValue; }
        }


        public string Comment
        {
            get { return _comment; }
        }


        public string Feedback
        {
            get { return _feedback; }
            set
            {
                if (_feedback != value)
                {
                    _feedback = value;

                    // A value longer than FeedbackMaxLength is still stored but flags an error,
                    // e.g. 300 characters against 255 sets the length message; a valid, empty or
                    // null value clears it.
                    if (!string.IsNullOrEmpty(_feedback) && _feedback.Length > FeedbackMaxLength)
                        SetPropertyError(FeedbackProperty, string.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(FeedbackProperty), FeedbackMaxLength));
                    else
                        SetPropertyError(FeedbackProperty, string.Empty);

                    OnPropertyChanged(FeedbackProperty);
                }
            }
        }


        public int OfferStatusID
        {
            get { return _offerStatusID; }
            set
            {
                if (_offerStatusID != value)
                {
                    _offerStatusID = value;

                    // Validation runs before the change notification, so listeners already see the
                    // updated error state.
                    RefreshStatus();

                    OnPropertyChanged(OfferStatusIDProperty);
                }
            }
        }


        public string CreatedBy
        {
            get { return _createdBy; }
        }


        public DateTime? ChangedOn
        {
            get { return _changedOn; }
        }


        public int DetailsNo
        {
            get { return _detailsNo; }
        }


        public OfferDetailCollection Details
        {
            // Loaded on first access by wrapping OfferDetail.GetByOfferID(ID) in a BindingList;
            // later calls return the same collection until ResetDetails clears it.
            get { return _details ?? (_details = new OfferDetailCollection(this, new BindingList<OfferDetail>(OfferDetail.GetByOfferID(ID)))); }
        }

        /// <summary>
        /// True while the offer has not been saved yet.
        /// </summary>
        public bool IsNew
        {
            get { return State == ObjectState.New; }
        }


        #endregion


        #region Methods

        public void RefreshStatus()
        {
            // Only the Accepted status is checked: if no line has Accepted set, e.g. three lines
            // all unaccepted, Offer_AcceptError is set; any other status clears the error. Reading
            // Details here may load the lines from the database.
            if (_offerStatusID == (int)OfferStatuses.Accepted)
            {
                var somethingIsAccepted = Details.Any(d => d.Accepted);

                SetPropertyError(OfferStatusIDProperty, !somethingIsAccepted ? Resources.Offer_AcceptError : string.Empty);
            }
            else
                SetPropertyError(OfferStatusIDProperty, string.Empty);
        }


        /// <summary>
        /// Disposes and drops the loaded lines so the next Details access reloads them from the
        /// database.
        /// </summary>
        private void ResetDetails()
        {
            if (_details != null)
            {
                _details.Dispose();
                _details = null;
            }
        }

        #endregion


        #region Statics

        public static Offer GetByID(int id)
        {
            // Builds offers through the protected constructor and fills them using
            // GetSelectQuery's column layout.
            return GetByID(id, () => new Offer(), GetSelectQuery, false);
        }


        public static List<Offer> GetByCustomerID(int customerID)
        {
            return GetList(PropertyEquals(CustomerIDProperty, customerID));
        }


        /// <summary>
        /// Combines three conditions: the customer, status ID 5, and an expiration date on or after
        /// DateTime.Today, which is midnight, so offers expiring today still match.
        /// </summary>
        public static List<Offer> GetActiveByCustomer(int customerID)
        {
            return GetList(
                PropertyEquals(CustomerIDProperty, customerID)
                    .And(PropertyEquals(OfferStatusIDProperty, 5))
                    .And(PropertyGreaterOrEqualThan(ExpirationDateProperty, DateTime.Today)));
        }


        public static List<Offer> GetAll()
        {
            // Passes no filter specification to GetList.
            return GetList(null);
        }


        public static List<Offer> GetList(IFilterSpecification<Offer> filterSpecification)
        {
            return GetList(filterSpecification, () => new Offer(), GetSelectQuery);
        }


        public static Offer Save(Offer instance)
        {
            // Unchanged offers are returned as they are, with no database call.
            if (instance.State == ObjectState.Unchanged)
                return instance;

            // DbCounter.Current.GetNextValue is passed as the source for a new ID; a null result
            // means nothing was saved and the method returns null.
            var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);

            if (!id.HasValue)
                return null;

            // The returned offer is a fresh copy reread by ID, not the object passed in, so
            // callers must use the return value.
            return GetByID(id.Value);
        }


        /// <summary>
        /// Completa il salvataggio di tutto l'oggetto.
        /// </summary>
        /// <param name="instance">Istanza dell'oggetto da salvare.</param>
        /// <returns>Istanza effettivamente salvata.</returns>
        public static Offer SaveComplete(Offer instance)
        {
            try
            {
                // Everything up to CommitTransaction shares one transaction, so a failure in the
                // lines or the feedback insert also undoes the offer update.
                DataContext.Database.BeginTransaction();

                // The offer, the feedback row and any detail saves are written when the offer is
                // new or changed, or its lines changed.
                if (instance.IsNew || instance.State == ObjectState.Modified || instance.Details.HasChanges())
                {
                    //Memorizzo stato pre-salvataggio
                    var savedState = instance.State;

                    //Memorizzo prodotti
                    var savedDetails = instance.Details;

                    //Salvataggio oggetto
                    instance = Save(instance);

                    //Salvo dettagli
                    if (savedDetails.HasChanges())
                    {
                        // savedDetails is the collection captured before the save and holds the
                        // unsaved line edits; the reloaded offer would build a new one from the
                        // database, so the old collection is attached to the returned object
                        // before saving.
                        savedDetails.SetParent(instance);
                        savedDetails.Save();
                    }


                    // Clears any collection on the returned offer so its next Details access
                    // rereads the lines just written.
                    instance.ResetDetails();

                    //Se nuovo registra
                    if (savedState == ObjectState.New)
                        DataContext.Database.ExecuteNonQuery(
                                                    "INSERT INTO [_OfferFeedbacks]([_Dirty], [OfferID], [FeedbackDate], [VisitID], [Feedback], [FeedbackBy]) VALUES (@Dirty, @ID, @FeedbackDate, @VisitID, @Feedback, @FeedbackBy)",
                                                    DataContext.Database.CreateParameter(DirtyProperty, DbType.Boolean, true),
                                                    DataContext.Database.CreateParameter("ID", DbType.Int32, instance.ID),
                                                    DataContext.Database.CreateParameter("FeedbackDate", DbType.DateTime, DateTime.Now),
                                                    DataContext.Database.CreateParameter("VisitID", DbType.Int32, ApplicationContext.Current.CurrentVisit.ID),
                                                    DataContext.Database.CreateParameter(FeedbackProperty, DbType.String, instance.Feedback),
                                                    DataContext.Database.CreateParameter("FeedbackBy", DbType.Int32, ApplicationContext.Current.CurrentEmployeeInfo.ID));
                }

                // Reached also when nothing changed, committing an empty transaction.
                DataContext.Database.CommitTransaction();
            }
            catch (Exception)
            {
                // Any exception undoes the whole transaction, then throw; rethrows it with its
                // original stack trace.
                DataContext.Database.RollbackTransaction();
                throw;
            }


            return instance;
        }


        #endregion


        #region Data Mapping

        /// <summary>
        /// Ordinals 0 to 14 must follow the column order of GetSelectQuery; adding or moving a
        /// column means changing both.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _customerID = record.GetInt32(2);
            _contactID = record.GetInt32(3);
            _offerDate = record.GetDateTime(4);
            _requestedOn = record.GetDateTime(5);
            // ChangedOn is nullable, while Comment and Feedback turn NULL into an empty string, so
            // those two getters do not return null after a load.
            _changedOn = record.IsDBNull(6) ? ((DateTime?)null) : record.GetDateTime(6);
            _expirationDate = record.GetDateTime(7);
            _value = record.GetDecimal(8);
            _vatValue = record.GetDecimal(9);
            _comment = record.IsDBNull(10) ? string.Empty : record.GetString(10);
            _feedback = record.IsDBNull(11) ? string.Empty : record.GetString(11);
            _offerStatusID = record.GetInt32(12);
            _createdBy = record.GetString(13);

            // The [Details] column is read into _detailsNo, not into the lines collection.
            _detailsNo = record.GetInt32(14);
        }


        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [CustomerID], [ContactID], [OfferDate], [RequestedOn], [ChangedOn], [ExpirationDate], [Value], [VATValue], [Comment], [Feedback], [OfferStatusID], [CreatedBy], [Details] FROM [_Offers]";
        }


        private static string GetInsertQuery()
        {
            return string.Empty;
        }


        private static string GetUpdateQuery()
        {
            // Only these four columns are written, matching GetUpdateableProperties; the other
            // fields have no setters and keep their loaded values.
            return "UPDATE [_Offers] SET [_Dirty] = @Dirty, [ChangedOn] = @ChangedOn, [Feedback] = @Feedback, [OfferStatusID] = @OfferStatusID WHERE [ID] = @ID";
        }


        private static string GetDeleteQuery()
        {
            return string.Empty;
        }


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
            // Lists the names whose values GetParameterValue supplies for the @-parameters of the
            // update query.
            return new[] { DirtyProperty, ChangedOnProperty, FeedbackProperty, OfferStatusIDProperty, "ID" };
        }


        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Each updateable name maps to its property; any other name falls back to
            // base.GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case "ID": return ID;
                case ChangedOnProperty: return ChangedOn;
                case FeedbackProperty: return Feedback;
                case OfferStatusIDProperty: return OfferStatusID;

                default:
                    return base.GetPropertyValue(propertyName);
            }
        }


        #endregion


        /// <summary>
        /// Cloning goes through the copy constructor, which also deep-clones loaded lines.
        /// </summary>
        protected override Offer CreateClone()
        {
            return new Offer(this);
        }
    }
}
