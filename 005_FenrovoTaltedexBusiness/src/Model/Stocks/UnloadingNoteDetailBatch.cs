/*
 * Represents one batch of an unloading note line: the batch name, its expiration date, its
 * quantities and an HHC flag, stored as a row of [_UnloadingNoteDetailBatchInfo]. A row has no ID
 * of its own. It is keyed by the pair UnloadingNoteDetailID and Batch, which is what the update
 * and delete WHERE clauses and Save's key list use. CreateNew copies remaining quantities from
 * stock batch info, and SetParent links a batch to a detail by copying the detail's ID. Unlike the
 * detail's Save, Save here returns the same object after writing, or null once the row is deleted.
 */
using System;
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    public class UnloadingNoteDetailBatch : StockDocumentDetailBatch<UnloadingNoteDetailBatch>, IChildBusinessObject<UnloadingNoteDetail>
    {
        #region Private Members ------------------------------------------

        /// <summary>
        /// Together with the batch name, this identifies the row.
        /// </summary>
        private int _unloadingNoteDetailID;

        #endregion // Private Members --------------------------------------
        #region Constructors ---------------------------------------------

        protected UnloadingNoteDetailBatch()
            : base()
        {
        }

        /// <summary>
        /// The base copy constructor copies the shared batch fields. Only the parent link is copied
        /// here.
        /// </summary>
        protected UnloadingNoteDetailBatch(UnloadingNoteDetailBatch instance)
            : base(instance)
        {
            _unloadingNoteDetailID = instance._unloadingNoteDetailID;
        }

        #endregion // Constructors ------------------------------------------
        #region Public Properties -----------------------------------------

        public const String UnloadingNoteDetailIDProperty = "UnloadingNoteDetailID";
        public int UnloadingNoteDetailID
        {
            get { return _unloadingNoteDetailID; }
            set
            {
                // As with the detail's keys, only a differing value that OnPropertyChanging
                // accepts is stored and raised.
                if (_unloadingNoteDetailID != value &&
                    OnPropertyChanging(UnloadingNoteDetailIDProperty, ref value))
                {
                    _unloadingNoteDetailID = value;
                    OnPropertyChanged(UnloadingNoteDetailIDProperty);
                }
            }
        }

        #endregion // Public Properties -------------------------------------
        #region Stock Operation Properties ------------------------------

        /// <summary>
        /// Maps the generic stock-detail key onto UnloadingNoteDetailID.
        /// </summary>
        public override int StockDocumentDetailID
        {
            get { return UnloadingNoteDetailID; }
            internal set { UnloadingNoteDetailID = value; }
        }

        #endregion // Stock Operation Properties ----------------------------
        #region Sub Class Requirements ------------------------------------

        protected override UnloadingNoteDetailBatch CreateClone()
        {
            return new UnloadingNoteDetailBatch(this);
        }

        #endregion // Sub Class Requirements --------------------------------
        #region Database Access Methods ----------------------------------

        #region Query Providers ----------------------------------------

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
        /// There is no ID column. The parent link and Batch are listed because they are written on
        /// insert and serve as parameters for the WHERE clauses.
        /// </summary>
        protected override String[] ProvideUpdateableProperties()
        {
            return new[] { DirtyProperty, UnloadingNoteDetailIDProperty, BatchProperty, ExpirationDateProperty, QuantityProperty, DamagedProperty, IsHHCProperty };
        }

        protected override object ProvideParameterValue(string propertyName)
        {
            if (propertyName == UnloadingNoteDetailIDProperty)
                return UnloadingNoteDetailID;
            return base.ProvideParameterValue(propertyName);
        }

        #endregion // Query Providers -------------------------------------
        #region Utility Methods ---------------------------------------

        /// <summary>
        /// Reads the detail's ID at call time, so a new detail must already have its ID.
        /// </summary>
        public void SetParent(UnloadingNoteDetail parent)
        {
            UnloadingNoteDetailID = parent.ID;
        }

        /// <summary>
        /// The remaining quantities of the stock batch, RQuantity and RDamaged, become this batch's
        /// Quantity and Damaged. Marking the batch new and dirty makes Save insert it.
        /// </summary>
        public static UnloadingNoteDetailBatch CreateNew(IStockBatchInfo stockBatchInfo)
        {
            return new UnloadingNoteDetailBatch
                       {
                           OriginalState = ObjectState.New,
                           Dirty = true,
                           Batch = stockBatchInfo.Batch,
                           ExpirationDate = stockBatchInfo.ExpirationDate,
                           Quantity = stockBatchInfo.RQuantity,
                           Damaged = stockBatchInfo.RDamaged,
                           IsHHC = stockBatchInfo.IsHHC
                       };
        }

        #endregion // Utility Methods ---------------------------------------
        #region Factory Methods ----------------------------------------

        public static BindingList<UnloadingNoteDetailBatch> GetByStockDocumentDetailID(int stockDocumentDetailID)
        {
            // Returns every batch row of one detail, in no set order.
            return GetByFilter(PropertyEquals(UnloadingNoteDetailIDProperty, stockDocumentDetailID));
        }

        public static BindingList<UnloadingNoteDetailBatch> GetByFilter(IFilterSpecification<UnloadingNoteDetailBatch> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                () => new UnloadingNoteDetailBatch(),
                GetSelectQuery);
        }

        public static UnloadingNoteDetailBatch Save(UnloadingNoteDetailBatch instance)
        {
            // The state is captured before saving so that the return value reflects what the save
            // acted on.
            var objectState = instance.State;
            if (objectState == ObjectState.Unchanged) return instance;
            // No key generator is passed. The row is identified by UnloadingNoteDetailID and
            // Batch, the pair used by the update and delete WHERE clauses.
            Data.DataContext.Database.SaveBusinessObject<UnloadingNoteDetailBatch, int>(
                instance,
                null,
                new[] { UnloadingNoteDetailIDProperty, BatchProperty });
            // Inserted or updated batches are returned as the same object. A deleted batch yields
            // null.
            return objectState != ObjectState.Deleted ? instance : null;
        }

        #endregion // Factory Methods ----------------------------------------
        #region SQL Queries -------------------------------------------

        protected static string GetSelectQuery()
        {
            return @"SELECT [LUID], [_DIRTY], [UnloadingNoteDetailID], [Batch], [hhc], [ExpirationDate], [Quantity], [Damaged] FROM [_UnloadingNoteDetailBatchInfo]";
        }

        protected static string GetUpdateQuery()
        {
            // The key pair is only matched in the WHERE clause and never written, so an existing
            // row cannot move to another detail or batch name through an update.
            return @"UPDATE [_UnloadingNoteDetailBatchInfo] SET [_DIRTY] = @Dirty, [hhc] = @IsHHC, [ExpirationDate] = @ExpirationDate, [Quantity] = @Quantity, [Damaged] = @Damaged WHERE [UnloadingNoteDetailID] = @UnloadingNoteDetailID AND [Batch] = @Batch";
        }   

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_UnloadingNoteDetailBatchInfo] ([_DIRTY], [UnloadingNoteDetailID], [Batch], [hhc], [ExpirationDate], [Quantity], [Damaged]) VALUES (@Dirty, @UnloadingNoteDetailID, @Batch, @IsHHC, @ExpirationDate, @Quantity, @Damaged)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_UnloadingNoteDetailBatchInfo] WHERE [UnloadingNoteDetailID] = @UnloadingNoteDetailID AND [Batch] = @Batch";
        }

        #endregion // SQL Queries -------------------------------------------
        #region Initialization ------------------------------------------

        /// <summary>
        /// Reads by ordinal in SELECT order. ExpirationDate is the only column checked for NULL and
        /// becomes a null DateTime? when empty.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _unloadingNoteDetailID = record.GetInt32(2);
            _batch = record.GetString(3);
            _isHHC = record.GetBoolean(4);
            _expirationDate = record.IsDBNull(5) ? default(DateTime?) : record.GetDateTime(5);
            _quantity = record.GetDecimal(6);
            _damaged = record.GetDecimal(7);
        }

        #endregion // Initialization ---------------------------------------
        #endregion // Database Access Methods ------------------------------
    }
}
