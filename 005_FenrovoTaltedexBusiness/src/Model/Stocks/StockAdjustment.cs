/*
 * A stock document for the _StockAdjustments table. The base class runs the SQL texts given by the
 * Provide methods, and Initialize fills the fields from a row in the same column order. Detail
 * lines load lazily: a new document starts empty, and a stored one loads its lines by ID.
 * Update(IStockItem) keeps at most one line per product and adds, changes or removes it from the
 * differences between RQuantity and Quantity, between RDamaged and Damaged, and in the batches.
 * SaveComplete writes the header and the lines together, optionally inside its own transaction.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

#endregion

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    public class StockAdjustment : StockDocumentBase<StockAdjustment>
    {
        #region private fields

        private String _comment;
        /// <summary>
        /// Null until Details is first read or a clone copies it. HasChanges checks for null here
        /// so that it does not trigger a load.
        /// </summary>
        private StockAdjustmentDetailCollection _details;

        #region references

        /// <summary>
        /// Not among the updateable properties or the SQL columns, so it is held only in memory.
        /// </summary>
        private Int32 _managementUnitID;

        #endregion

        #endregion

        #region public fields

        #region references

        public const string ManagementUnitIDProperty = "ManagementUnitID";

        #endregion

        #endregion

        #region protected constructors

        protected StockAdjustment()
            : base()
        {
        }
        protected StockAdjustment(StockAdjustment instance)
            : base(instance)
        {
            _comment = instance._comment;
            _managementUnitID = instance._managementUnitID;

            if (instance._details != null)
            {
                // Deep-cloned and re-parented, so the clone's lines point to the clone and not to
                // the source document.
                _details = instance._details.DeepClone();
                _details.SetParent(this);
            }
        }

        #endregion

        #region public properties

        public override StockDocumentTypes DocumentType
        {
            get { return StockDocumentTypes.StockAdjustment; }
        }
        public String Comment
        {
            get { return _comment; }
            set
            {
                // OnPropertyChanging can veto the change or replace the value through ref, and the
                // checks below apply to the possibly replaced value.
                if (_comment != value && OnPropertyChanging(CommentProperty, ref value))
                {
                    _comment = value;
                    // Comment is required: null or empty records the mandatory error, and 256 or
                    // more characters records the length error.
                    if (string.IsNullOrEmpty(_comment))
                        SetPropertyError(CommentProperty,
                                         String.Format(Business.Properties.Resources.BusinessObject_MandatoryProperty,
                                                       GetFriendlyName(CommentProperty)));
                    else if (_comment.Length > 255)
                        SetPropertyError(CommentProperty,
                                         String.Format(Business.Properties.Resources.BusinessObject_InvalidPropertyLength,
                                                       GetFriendlyName(CommentProperty), 255));
                    else SetPropertyError(CommentProperty, String.Empty);
                    OnPropertyChanged(CommentProperty);
                }
            }
        }
        public StockAdjustmentDetailCollection Details
        {
            get
            {
                if (_details == null)
                {
                    // A new document has no stored lines, so no query runs. Any other state loads
                    // the lines by this document's ID.
                    if (State == ObjectState.New)
                    {
                        _details = new StockAdjustmentDetailCollection(this);
                    }
                    else
                    {
                        _details = new StockAdjustmentDetailCollection(this,
                                                                       StockAdjustmentDetail.GetByStockDocumentID(ID));
                    }
                }
                return _details;
            }
        }
        /// <summary>
        /// An adjustment has no series, and its status is always None; the status setter discards
        /// any value.
        /// </summary>
        public override string DocumentSeries
        {
            get { return null; }
        }
        public override DocumentStatus Status
        {
            get { return DocumentStatus.None; }
            set { ;}
        }
        public int ManagementUnitID
        {
            get { return _managementUnitID; }
            set
            {
                if (_managementUnitID != value && OnPropertyChanging(ManagementUnitIDProperty, ref value))
                {
                    _managementUnitID = value;
                    OnPropertyChanged(ManagementUnitIDProperty);
                }
            }
        }

        #endregion

        /// <summary>
        /// Reading Details here may load the lines from the database.
        /// </summary>
        public override IEnumerable<IStockDocumentDetail> GetDetails()
        {
            return Details;
        }

        #region protected methods

        /// <summary>
        /// Accepting or rejecting changes covers the lines too, which loads them if they have not
        /// been loaded yet.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();
            Details.AcceptChanges();
        }
        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();
            Details.RejectChanges();
        }
        protected override StockAdjustment CreateClone()
        {
            return new StockAdjustment(this);
        }
        protected override string ProvideSelectQuery()
        {
            return GetSelectQuery();
        }
        protected override string ProvideUpdateQuery()
        {
            return GetUpdateQuery();
        }
        protected override string ProvideInsertQuery()
        {
            return GetInsertQuery();
        }
        protected override string ProvideDeleteQuery()
        {
            return GetDeleteQuery();
        }
        /// <summary>
        /// These names become the @ parameters of the insert and update queries. Comment is
        /// answered here, and the rest by the base class.
        /// </summary>
        protected override string[] ProvideUpdateableProperties()
        {
            return new string[] { DirtyProperty, "ID", DateProperty, EmployeeDayIDProperty, CommentProperty };
        }
        protected override object ProvideParameterValue(string propertyName)
        {
            if (propertyName == CommentProperty)
            {
                return Comment;
            }
            return base.ProvideParameterValue(propertyName);
        }

        #endregion

        #region public static methods

        /// <summary>
        /// Marking the document New and dirty makes Save insert it rather than update it.
        /// </summary>
        public static StockAdjustment CreateNew()
        {
            return new StockAdjustment { OriginalState = ObjectState.New, Dirty = true };
        }
        public static StockAdjustment GetByID(Int32 id)
        {
            return GetByID(
                id,
                () => { return new StockAdjustment(); },
                ()=> { return GetSelectQuery(); },
                false);
        }
        /// <summary>
        /// A null filter, as GetAll passes, reads every row.
        /// </summary>
        public static BindingList<StockAdjustment> GetByFilter(IFilterSpecification<StockAdjustment> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                () => { return new StockAdjustment(); },
                ()=> { return GetSelectQuery(); });
        }
        public static BindingList<StockAdjustment> GetAll()
        {
            return GetByFilter(
                null,
                () => { return new StockAdjustment(); },
                ()=> { return GetSelectQuery(); });
        }
        /// <summary>
        /// An unchanged instance comes back as it is, with no database call. Otherwise the save
        /// takes new IDs from DbCounter and returns a freshly read copy, or null if no ID came
        /// back, so callers must use the returned object.
        /// </summary>
        public static StockAdjustment Save(StockAdjustment instance)
        {
            if (instance.State == ObjectState.Unchanged)
            {
                return instance;
            }
            Int32? id = DataContext.Database.SaveBusinessObject(
                instance,
                 ()=> { return DbCounter.Current.GetNextValue(); });
            return id == null ? null : GetByID(id.Value);
        }
        public static StockAdjustment SaveComplete(StockAdjustment instance, Boolean inTransaction)
        {
            try
            {
                if (inTransaction) DataContext.Database.BeginTransaction();

                if (instance.State != ObjectState.Deleted)
                {
                    // Taken before Save because Save returns a re-read object without these
                    // in-memory lines.
                    var details = instance.Details;

                    instance = Save(instance);

                    if (details.HasChanges())
                    {
                        // Points the lines at the saved header, which may have just received its
                        // ID.
                        details.SetParent(instance);
                        details.Save();
                    }

                    // Puts the collection back so the caller sees the lines without reloading
                    // them.
                    instance._details = details;
                }
                else
                {
                    // The detail rows are cleared and saved before the header itself is deleted.
                    instance.Details.Clear();
                    instance.Details.Save();
                    instance = Save(instance);
                }

                // A transaction is opened and committed here only when inTransaction is true;
                // otherwise the caller's transaction, if any, applies.
                if (inTransaction) DataContext.Database.CommitTransaction();

                return instance;
            }
            catch (Exception)
            {
                if (inTransaction) DataContext.Database.RollbackTransaction();
                // Rolls back when this method opened the transaction, then rethrows the original
                // exception.
                throw;
            }
            finally
            {
                // Runs on success and on failure alike.
                DataContext.Database.ClearCachedCommands();
            }
        }
        #endregion

        #region protected static methods

        protected static string GetSelectQuery()
        {
            // The column order must match the ordinals read in Initialize.
            return "SELECT [LUID], [_DIRTY], [ID], [Date], [EmployeeDayID], [Comment] FROM [_StockAdjustments]";
        }
        protected static string GetUpdateQuery()
        {
            return "UPDATE [_StockAdjustments] SET [_DIRTY] = @Dirty, [Date] = @Date, [EmployeeDayID] = @EmployeeDayID, [Comment] = @Comment WHERE [ID] = @ID";
        }
        protected static string GetInsertQuery()
        {
            return "INSERT INTO [_StockAdjustments] ([_DIRTY], [ID], [Date], [EmployeeDayID], [Comment]) VALUES (@Dirty, @ID, @Date, @EmployeeDayID, @Comment)";
        }
        protected static string GetDeleteQuery()
        {
            return "DELETE FROM [_StockAdjustments] WHERE [ID] = @ID";
        }

        #endregion

        #region protected methods

        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _date = record.GetDateTime(3);
            _employeeDayID = record.IsDBNull(4) ? (Int32?)null : record.GetInt32(4);
            // EmployeeDayID and Comment may be NULL in the table and become null here.
            _comment = record.IsDBNull(5) ? null : record.GetString(5);
        }

        #endregion

        #region public methods

        public Boolean HasChanges()
        {
            // Lines that were never loaded are not loaded just to answer this.
            return State != ObjectState.Unchanged || (_details != null && _details.HasChanges());
        }
        public void Update(IStockItem stockItem)
        {
            Guard.ArgumentNull(stockItem, "stockItem");

            // For example, RQuantity 10 and Quantity 8 give a difference of 2, so the product
            // needs a line.
            Decimal quantityDifference = stockItem.RQuantity - stockItem.Quantity;
            Decimal damageDifference = stockItem.RDamaged - stockItem.Damaged;

            var detail = Details.GetByProductID(stockItem.ProductID);

            if (detail != null)
            {
                // An existing line is removed only when neither its quantity, its damage nor its
                // batches differ any more.
                if (quantityDifference == Decimal.Zero && damageDifference == Decimal.Zero && !stockItem.GetBatches().Any(b => b.Quantity != b.RQuantity || b.Damaged != b.RDamaged))
                {
                    // The product now matches on quantity, damage and every batch, so its line is
                    // no longer needed.
                    Details.Remove(detail);
                }
                else
                {
                    detail = StockAdjustmentDetail.Update(detail, stockItem);
                }
            }
            else if (quantityDifference != Decimal.Zero || damageDifference != Decimal.Zero || stockItem.GetBatches().Any(b => b.Quantity != b.RQuantity || b.Damaged != b.RDamaged))
            {
                var newDetail = StockAdjustmentDetail.CreateNew(stockItem);
                Details.Add(newDetail);
            }
        }

        #endregion
    }
}
