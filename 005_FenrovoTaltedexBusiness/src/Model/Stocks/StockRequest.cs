/*
 * Models a stock request header that keeps its date in the base Date field and holds a lazily
 * loaded collection of request lines, and maps it to the _StockRequests table. SaveComplete
 * persists a request together with its lines, optionally inside a database transaction. It saves
 * the header, gives a first-time request a TransactionID equal to its own ID, and then writes
 * changed lines stamped with the saved header as parent. Update keeps one line per product in step
 * with a stock item's requested quantity, and GenerateFrom builds a new unsaved header from an
 * existing one.
 */
namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;

    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.BusinessObjects;
    using Fenrovo.CompactFramework.ComponentModel;
    using Fenrovo.Taltedex.Business.Data;
    using Fenrovo.Taltedex.Business.Model.Common;
    using Fenrovo.Taltedex.Business.Properties;

    #region StockRequest class declaration

    public class StockRequest : StockDocumentBase<StockRequest>
    {
        private string _linkID;
        private int? _transactionID;
        private int _managementUnitID;
        private StockRequestDetailCollection _details;

        #region Property names

        public const string TransactionIDProperty = "TransactionID";
        public const string LinkIDProperty = "LinkID";
        public const string RequestDateProperty = "RequestDate";
        public const string ManagementUnitIDProperty = "ManagementUnitID";

        #endregion

        #region Validation lengths

        /// <summary>
        /// The longest LinkID accepted without a property error. Longer values are still stored,
        /// but they are flagged with an error.
        /// </summary>
        public const int LinkIDMaxLength = 25;

        #endregion

        #region Constructors

        protected StockRequest()
        {
        }

        #endregion

        #region TransactionID
        
        public int? TransactionID
        {
            get { return _transactionID; }
            set
            {
                if (_transactionID != value)
                {
                    if (OnPropertyChanging(StockRequest.TransactionIDProperty, ref value))
                    {
                        _transactionID = value;
                        OnPropertyChanged(StockRequest.TransactionIDProperty);
                    }
                }
            }
        }
        
        #endregion

        #region LinkID

        public string LinkID
        {
            get { return _linkID; }
            set
            {
                if (_linkID != value)
                {
                    // A local copy is passed by reference so OnPropertyChanging can adjust it; the
                    // adjusted value is the one stored and validated.
                    var newValue = value;
                    if (OnPropertyChanging(LinkIDProperty, ref newValue))
                    {
                        _linkID = newValue;

                        // A 26-character value is stored but sets a length error built from the
                        // resource message, the friendly property name and 25. A null, empty or
                        // 25-character value clears the error with an empty string.
                        if (!String.IsNullOrEmpty(_linkID) && _linkID.Length > LinkIDMaxLength)
                        {
                            SetPropertyError(LinkIDProperty, String.Format(Resources.BusinessObject_InvalidPropertyLength, GetFriendlyName(StockRequest.LinkIDProperty), LinkIDMaxLength));
                        }
                        else
                        {
                            SetPropertyError(StockRequest.LinkIDProperty, String.Empty);
                        }

                        OnPropertyChanged(LinkIDProperty);
                    }
                }
            }
        }

        #endregion

        #region RequestDate

        public DateTime RequestDate
        {
            // RequestDate is another name for the base Date, so both read and write the same
            // value.
            get { return base.Date; }
            set { base.Date = value; }
        }

        #endregion

        #region ManagementUnitID

        public int ManagementUnitID
        {
            get { return _managementUnitID; }
            set
            {
                if (_managementUnitID != value)
                {
                    if (OnPropertyChanging(ManagementUnitIDProperty, ref value))
                    {
                        _managementUnitID = value;
                        OnPropertyChanged(ManagementUnitIDProperty);
                    }
                }
            }
        }

        #endregion

        #region IStockDocument

        public override StockDocumentTypes DocumentType
        {
            get
            {
                return StockDocumentTypes.StockRequest;
            }
        }

        public override string DocumentSeries
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// A request carries no status: reads always return None and writes are ignored.
        /// </summary>
        public override DocumentStatus Status
        {
            get
            {
                return DocumentStatus.None;
            }
            set
            {
                // N/A
            }
        }

        #endregion

        #region Details
        public StockRequestDetailCollection Details
        {
            get
            {
                // A request in Created state starts with an empty line collection and runs no
                // query; any other request loads its lines by its own ID on first access.
                return _details ?? (_details = this.State == ObjectState.Created
                    ? new StockRequestDetailCollection(this)
                    : new StockRequestDetailCollection(this, StockRequestDetail.GetByStockRequestID(this.ID)));
            }
        }
        #endregion

        #region Static methods

        public static StockRequest CreateNew()
        {
            return new StockRequest
            {
                OriginalState = ObjectState.Created,
                Dirty = true,
            };
        }

        public static StockRequest GetByID(int id)
        {
            return TaltedexBusinessObject<StockRequest>.GetByID(id, () => new StockRequest(), StockRequest.GetSelectQuery);
        }

        public static BindingList<StockRequest> GetByFilter(IFilterSpecification<StockRequest> filterSpecification)
        {
            return TaltedexBusinessObject<StockRequest>.GetByFilter(filterSpecification, () => new StockRequest(), StockRequest.GetSelectQuery);
        }

        public static BindingList<StockRequest> GetAll()
        {
            return TaltedexBusinessObject<StockRequest>.GetByFilter(null, () => new StockRequest(), StockRequest.GetSelectQuery);
        }

        public static StockRequest Save(StockRequest instance)
        {
            if (instance.State == ObjectState.Undefined)
            {
                return instance;
            }

            // The ID comes from DbCounter when the save needs a new one. The returned object is
            // reloaded by ID, so it is a new instance with no details loaded, and a null ID yields
            // null.
            var id = DataContext.Database.SaveBusinessObject(instance, () => DbCounter.Current.GetNextValue());
            if (id == null)
            {
                return null;
            }

            return StockRequest.GetByID(id.Value);
        }

        public static StockRequest SaveComplete(StockRequest instance, bool inTransaction)
        {
            // Whatever the outcome, the database's cached commands are cleared in the finally
            // block. A transaction is begun and committed here only when inTransaction is true.
            try
            {
                if (inTransaction)
                {
                    DataContext.Database.BeginTransaction();
                }

                if (instance.State != ObjectState.Deleted)
                {
                    // Lines are captured before Save because the reloaded header that Save returns
                    // has none loaded; they are reattached after the save.
                    var details = instance.Details;

                    instance = Save(instance);
                    // A request saved without a TransactionID takes its own ID as one. A request
                    // built by GenerateFrom, which copies the source's TransactionID, keeps the
                    // source's value instead.
                    if (instance.TransactionID == null)
                    {
                        instance.TransactionID = instance.ID;
                        // The captured lines are detached first so that accepting the header
                        // leaves their pending edits in place.
                        instance._details = null;
                        instance.AcceptChanges();

                        // Because AcceptChanges has just marked the object unchanged, the new
                        // TransactionID is written to the header row with this separate UPDATE.
                        DataContext.Database.ExecuteNonQuery(
                            @"UPDATE [_StockRequests] SET [TransactionID] = @TransactionID WHERE [ID] = @ID",
                            DataContext.Database.CreateParameter(StockRequest.TransactionIDProperty, DbType.Int32, instance.TransactionID),
                            DataContext.Database.CreateParameter("ID", DbType.Int32, instance.ID));
                    }

                    // Lines are written only when they changed, after taking the saved header as
                    // parent.
                    if (details.HasChanges())
                    {
                        details.SetParent(instance);
                        details.Save();
                    }

                    instance._details = details;
                }
                else
                {
                    // For a deleted request, the lines are cleared and saved before the header is
                    // saved, so line rows are handled before the header row they refer to is
                    // removed.
                    instance.Details.Clear();
                    instance.Details.Save();

                    instance = Save(instance);
                }

                if (inTransaction)
                {
                    DataContext.Database.CommitTransaction();
                }
            }
            catch (System.Exception)
            {
                // On any exception, a transaction begun here is rolled back and the exception is
                // rethrown unchanged.
                if (inTransaction)
                {
                    DataContext.Database.RollbackTransaction();
                }
                throw;
            }
            finally
            {
                DataContext.Database.ClearCachedCommands();
            }

            return instance;
        }

        #endregion

        #region Read operations

        private static string GetSelectQuery()
        {
            return @"SELECT [LUID], [_DIRTY], [ID], [TransactionID], [LinkID], [RequestDate], [EmployeeDayID], [ManagementUnitID] FROM [_StockRequests]";
        }

        private static string GetUpdateQuery()
        {
            return @"UPDATE [_StockRequests] SET [_DIRTY] = @Dirty, [TransactionID] = @TransactionID, [LinkID] = @LinkID, [RequestDate] = @RequestDate, [EmployeeDayID] = @EmployeeDayID, [ManagementUnitID] = @ManagementUnitID WHERE [ID] = @ID";
        }

        private static string GetInsertQuery()
        {
            return @"INSERT INTO [_StockRequests] ([_DIRTY], [ID], [TransactionID], [LinkID], [RequestDate], [EmployeeDayID], [ManagementUnitID]) VALUES (@Dirty, @ID, @TransactionID, @LinkID, @RequestDate, @EmployeeDayID, @ManagementUnitID)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_StockRequests] WHERE [ID] = @ID";
        }

        #endregion

        #region State management

        /// <summary>
        /// Only lines already loaded are checked; an unloaded collection counts as unchanged and is
        /// not fetched.
        /// </summary>
        public bool HasChanges()
        {
            return this.State != ObjectState.Undefined
                || (_details != null && _details.HasChanges());
        }

        #endregion

        #region Public methods

        public void Update(IStockItem stockItem)
        {
            Guard.ArgumentNull(stockItem, "stockItem");

            // Worked cases: an existing line is removed when RQuantity is 0 and set to 5 or -2
            // when RQuantity is 5 or -2. With no existing line, 5 adds a new line, while 0 or a
            // negative amount adds nothing.
            var qty = stockItem.RQuantity;
            var detail = this.Details.GetByProductID(stockItem.ProductID);
            if (detail != null)
            {
                if (qty == Decimal.Zero)
                {
                    this.Details.Remove(detail);
                }
                else
                {
                    detail.Quantity = qty;
                }
            }
            else
            {
                if (qty > Decimal.Zero)
                {
                    var otherContainer = StockRequestDetail.CreateNew(stockItem);
                    this.Details.Add(otherContainer);
                }
            }
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Positional reads follow GetSelectQuery's column order; a NULL TransactionID or LinkID
        /// maps to null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _transactionID = record.IsDBNull(3) ? default(int?) : record.GetInt32(3);
            _linkID = record.IsDBNull(4) ? null : record.GetString(4);
            _date = record.GetDateTime(5);
            _employeeDayID = record.GetInt32(6);
            _managementUnitID = record.GetInt32(7);
        }

        public override IEnumerable<IStockDocumentDetail> GetDetails()
        {
            return this.Details;
        }

        #region AcceptChanges / RejectChanges

        /// <summary>
        /// Accepting or rejecting changes carries through to the lines, and reading Details here
        /// loads them if they were not loaded yet.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();

            this.Details.AcceptChanges();
        }

        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();

            this.Details.RejectChanges();
        }

        #endregion

        #region Queries

        protected override string ProvideSelectQuery()
        {
            return StockRequest.GetSelectQuery();
        }

        protected override string ProvideUpdateQuery()
        {
            return StockRequest.GetUpdateQuery();
        }

        protected override string ProvideInsertQuery()
        {
            return StockRequest.GetInsertQuery();
        }

        protected override string ProvideDeleteQuery()
        {
            return StockRequest.GetDeleteQuery();
        }

        protected override string[] ProvideUpdateableProperties()
        {
            return new string[] 
                {
                    StockRequest.DirtyProperty,
                    "ID",
                    StockRequest.TransactionIDProperty,
                    StockRequest.LinkIDProperty, 
                    StockRequest.RequestDateProperty, 
                    StockRequest.EmployeeDayIDProperty,
                    StockRequest.ManagementUnitIDProperty,
                };
        }

        /// <summary>
        /// Supplies values for the names listed above; any other name, such as the dirty flag, is
        /// resolved by the base class.
        /// </summary>
        protected override object ProvideParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case "ID":
                    return this.ID;

                case StockRequest.TransactionIDProperty:
                    return this.TransactionID;

                case StockRequest.LinkIDProperty:
                    return this.LinkID;

                case StockRequest.RequestDateProperty:
                    return this.RequestDate;

                case StockRequest.EmployeeDayIDProperty:
                    return this.EmployeeDayID;

                case StockRequest.ManagementUnitIDProperty:
                    return this.ManagementUnitID;

                default:
                    return base.ProvideParameterValue(propertyName);
            }
        }

        #endregion

        #endregion

        #region GenerateFrom

        /// <summary>
        /// Builds an unsaved request for the given management unit from an existing one. Link,
        /// transaction ID and employee day are copied, and the date is moved forward by
        /// delayedSeconds, so 90 gives a date 90 seconds after the source's. Lines are not copied.
        /// </summary>
        public static StockRequest GenerateFrom(StockRequest instance, Int32 managementUnitID, Int32 delayedSeconds)
        {
            var document = StockRequest.CreateNew();

            document.LinkID = instance.LinkID;
            document.TransactionID = instance.TransactionID;
            document.Date = instance.Date.AddSeconds(delayedSeconds);
            document.EmployeeDayID = instance.EmployeeDayID;
            document.ManagementUnitID = managementUnitID;
            // Status always reads None on a request and its setter ignores the value, so this
            // assignment leaves the new document unchanged.
            document.Status = instance.Status;

            return document;
        }

        #endregion
    }

    #endregion
}
