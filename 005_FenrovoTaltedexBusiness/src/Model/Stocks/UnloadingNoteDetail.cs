/*
 * Represents one line of an unloading note: a product, its measure unit, a quantity and a damaged
 * quantity, stored as a row of [_UnloadingNoteDetails]. Each line owns a collection of batch rows.
 * That collection is loaded lazily, cascades accept and reject, and is deep-copied when the line
 * is cloned. CreateNew builds a line from a stock item and then fills its batches through
 * UpdateBatches. SaveComplete writes the line and its batches in foreign-key order: the line first
 * when it is kept, and the batches first when it is deleted. ManagementUnitID is not stored in the
 * table and exists only in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    /// <summary>
    /// A detail is a child of an UnloadingNote, and through StockDocumentDetailBase it also acts as
    /// the line of a generic stock document.
    /// </summary>
    public class UnloadingNoteDetail : StockDocumentDetailBase<UnloadingNoteDetail>, IChildBusinessObject<UnloadingNote>, Printing.IPrintDocumentDetail

    {
        #region Private Members ------------------------------------------

        private int _unloadingNoteID;
        private int _lineNo;
        /// <summary>
        /// Stays null until Batches is first read, or until the copy constructor clones a source
        /// that already had batches.
        /// </summary>
        private UnloadingNoteDetailBatchCollection _batches;

        #endregion // Private Members --------------------------------------
        #region Constructors ---------------------------------------------

        protected UnloadingNoteDetail()
            : base()
        {
        }

        /// <summary>
        /// Copies the line's fields and deep-clones any loaded batches, so edits to the clone's
        /// batches never reach the source.
        /// </summary>
        protected UnloadingNoteDetail(UnloadingNoteDetail instance)
                : base(instance)
        {
            _unloadingNoteID = instance._unloadingNoteID;
            _lineNo = instance._lineNo;
            ManagementUnitID = instance.ManagementUnitID;
            if (instance._batches != null)
            {
                _batches = instance._batches.DeepClone();
                // Hands the cloned collection this copy as its parent instead of the source line.
                _batches.SetParent(this);
            }
        }

        #endregion // Constructors ------------------------------------------
        #region Public Properties -----------------------------------------

        public const string UnloadingNoteIDProperty = "UnloadingNoteID";
        public int UnloadingNoteID
        {
            get { return _unloadingNoteID; }
            // Outside code changes this only through the internal StockDocumentID setter or
            // through SetParent.
            protected set
            {
                // A value is stored and the change is raised only when it differs and
                // OnPropertyChanging accepts it. OnPropertyChanging receives the value by
                // reference, so it may adjust the value first.
                if (_unloadingNoteID != value &&
                    OnPropertyChanging(UnloadingNoteIDProperty, ref value))
                {
                    _unloadingNoteID = value;
                    OnPropertyChanged(UnloadingNoteIDProperty);
                }
            }
        }

        public const string LineNoProperty = "LineNo";
        public int LineNo
        {
            get { return _lineNo; }
            set
            {
                if (_lineNo != value &&
                    OnPropertyChanging(LineNoProperty, ref value))
                {
                    _lineNo = value;
                    OnPropertyChanged(LineNoProperty);
                }
            }
        }

        /// <summary>
        /// A new line starts with an empty collection. A stored line loads the batch rows whose
        /// UnloadingNoteDetailID equals its ID. The result is cached, so rows written to the
        /// database later are not reread.
        /// </summary>
        public UnloadingNoteDetailBatchCollection Batches
        {
            get
            {
                if (_batches == null)
                {
                    if (State == ObjectState.New)
                    {
                        _batches = new UnloadingNoteDetailBatchCollection(this);
                    }
                    else
                    {
                        _batches = new UnloadingNoteDetailBatchCollection(
                            this, UnloadingNoteDetailBatch.GetByStockDocumentDetailID(ID));
                    }
                }
                return _batches;
            }
        }

        /// <summary>
        /// This is not a column in the queries, so a line read by Initialize has null here. Only
        /// CreateNew and the copy constructor set it.
        /// </summary>
        public int? ManagementUnitID { get; private set; }

        #endregion // Public Properties -------------------------------------
        #region Stock Operation Properties ------------------------------

        /// <summary>
        /// Maps the generic stock-document key onto UnloadingNoteID.
        /// </summary>
        public override int StockDocumentID { get { return UnloadingNoteID; } internal set { UnloadingNoteID = value; } }

        #endregion // Stock Operation Properties ----------------------------
        #region Stock Operation Methods ---------------------------------

        public override IEnumerable<IStockBatchInfo> GetBatches()
        {
            return GetBatches(StockUnloadOptions.All);
        }

        /// <summary>
        /// The options are ignored. The returned list is a snapshot, so adding to it or removing
        /// from it leaves Batches unchanged.
        /// </summary>
        public override IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options)
        {
            return Batches.Cast<IStockBatchInfo>().ToList();
        }

        /// <summary>
        /// Any batch info that is not an UnloadingNoteDetailBatch is ignored without error.
        /// </summary>
        public override void AddBatch(IStockBatchInfo batchInfo)
        {
            var invInfo = batchInfo as UnloadingNoteDetailBatch;
            if (invInfo != null) Batches.Add(invInfo);
        }

        /// <summary>
        /// Matches by value rather than by reference: same UnloadingNoteDetailID and the same batch
        /// name, ignoring case under the current culture. Only the first match is removed.
        /// </summary>
        public override void RemoveBatch(IStockBatchInfo batchInfo)
        {
            var itemToRemove = batchInfo as UnloadingNoteDetailBatch;
            if (itemToRemove != null)
            {
                var item =
                    Batches.FirstOrDefault(
                        b =>
                        b.UnloadingNoteDetailID == itemToRemove.UnloadingNoteDetailID &&
                        string.Compare(b.Batch, itemToRemove.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);
                if (item != null) Batches.Remove(item);
            }
        }

        #endregion Stock Operation Methods -------------------------------
        #region Sub Class Requerements -------------------------------------

        /// <summary>
        /// Once the line's own state is accepted, its batches are accepted too, so the line and its
        /// batches end in the same state.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();
            Batches.AcceptChanges();
        }

        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();
            Batches.RejectChanges();
        }

        /// <summary>
        /// Uses the copy constructor, so a clone owns its own copy of the batches.
        /// </summary>
        protected override UnloadingNoteDetail CreateClone()
        {
            return new UnloadingNoteDetail(this);
        }

        #endregion // Sub Class Requerements --------------------------------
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
        /// These are the columns written on save. ManagementUnitID and IndexNo are not among them.
        /// </summary>
        protected override String[] ProvideUpdateableProperties()
        {
            return new String[] { DirtyProperty, "ID", UnloadingNoteIDProperty, LineNoProperty, ProductIDProperty, MeasureUnitIDProperty, QuantityProperty, DamagedProperty };
        }
        /// <summary>
        /// Supplies values for the two properties this class adds. Every other property is answered
        /// by the base class.
        /// </summary>
        protected override object ProvideParameterValue(string propertyName)
        {
            switch (propertyName)
            {
                case UnloadingNoteIDProperty:
                    return UnloadingNoteID;
                case LineNoProperty:
                    return LineNo;
                default:
                    return base.ProvideParameterValue(propertyName);
            }
        }
        #endregion // Query Providers -------------------------------------
        #region Property Setters ------------------------------------
        /// <summary>
        /// Neither Initialize nor the updateable list uses IndexNo, so it is never written to or
        /// read from the database.
        /// </summary>
        public int IndexNo { get; set; }
        /// <summary>
        /// Reads parent.ID at the moment of the call. A parent whose ID changes later is not
        /// followed.
        /// </summary>
        public void SetParent(UnloadingNote parent)
        {
            UnloadingNoteID = parent.ID;
        }

        #endregion Property Setters ---------------------------------
        #region Custom Methods ------------------------------------

        /// <summary>
        /// Aligns Batches with the stock item's batches that have a positive RQuantity. Known names
        /// get their quantity and damaged values updated, unknown names are added, and every other
        /// batch is removed. Example: the stock holds A with 5, B with 0 and C with 2, and Batches
        /// holds A, B and D. A is updated, C is added, and B and D are removed.
        /// </summary>
        internal void UpdateBatches(IStockItem stockItem, StockUnloadOptions options)
        {
            IList<string> processedBatches = new List<string>();

            foreach (var batch in stockItem.GetBatches(options).Where(batch => batch.RQuantity > decimal.Zero))
            {
                // Matches by exact, case-sensitive name. An existing batch keeps its expiration
                // date and HHC flag; only its quantities are refreshed.
                var invInfo = Batches.GetByName(batch.Batch);
                if (invInfo == null)
                {
                    invInfo = UnloadingNoteDetailBatch.CreateNew(batch);
                    Batches.Add(invInfo);
                }
                else
                {
                    invInfo.Quantity = batch.RQuantity;
                    invInfo.Damaged = batch.RDamaged;
                }
                processedBatches.Add(batch.Batch);
            }

            // Also clears the collection when no stock batch has a positive remaining quantity.
            Batches.RemoveAll(batch => !processedBatches.Contains(batch.Batch));
        }

        /// <summary>
        /// Groups lines by ManagementUnitID. Two nulls are equal. A null hashes to 0, the same as a
        /// unit of 0, but Equals still tells the two apart.
        /// </summary>
        public class ManagementUnitSplitCriteriaComparer : IEqualityComparer<UnloadingNoteDetail>
        {
            public bool Equals(UnloadingNoteDetail x, UnloadingNoteDetail y)
            {
                return x.ManagementUnitID == y.ManagementUnitID;
            }

            public int GetHashCode(UnloadingNoteDetail obj)
            {
                return obj.ManagementUnitID.GetValueOrDefault();
            }
        }

        #endregion
        #region Factory Methods ----------------------------------------

        /// <summary>
        /// Marks the line as new and dirty so that Save inserts it. ManagementUnitID is filled only
        /// when the stock item's Product is a ProductInfo. Batches are built last, from the same
        /// stock item and options.
        /// </summary>
        public static UnloadingNoteDetail CreateNew(IStockItem stockItem, StockUnloadOptions options)
        {
            var detail = new UnloadingNoteDetail
                             {
                                 OriginalState = ObjectState.New,
                                 Dirty = true
                             };
            detail.ProductID = stockItem.ProductID;
            var productInfo = stockItem.Product as ProductInfo;
            if (productInfo != null)
                detail.ManagementUnitID = productInfo.ManagementUnitID;
            detail.MeasureUnitID = stockItem.Product.MeasureUnitID;
            detail.Quantity = stockItem.RQuantity;
            detail.Damaged = stockItem.RDamaged;
            detail.UpdateBatches(stockItem, options);

            return detail;
        }

        public static UnloadingNoteDetail GetByID(int id)
        {
            return GetByID(id, () => new UnloadingNoteDetail(), GetSelectQuery, false);
        }

        /// <summary>
        /// Returns the lines of one note, sorted by LineNo.
        /// </summary>
        public static BindingList<UnloadingNoteDetail> GetByStockDocumentID(int stockDocumentID)
        {
            return GetByFilter(PropertyEquals(UnloadingNoteIDProperty, stockDocumentID));
        }

        public static BindingList<UnloadingNoteDetail> GetByFilter(IFilterSpecification<UnloadingNoteDetail> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                () => new UnloadingNoteDetail(),
                GetSelectQuery,
                new[] { new PropertySortDescriptor(LineNoProperty) });
        }

        /// <summary>
        /// An unchanged line is returned as it is, with no database call. Otherwise the line is
        /// saved with the counter's next value available as the key source, and a fresh object is
        /// reloaded by the returned id. That object has no cached batches and no ManagementUnitID.
        /// When no id comes back, the result is null.
        /// </summary>
        public static UnloadingNoteDetail Save(UnloadingNoteDetail instance)
        {
            if (instance.State == ObjectState.Unchanged)
                return instance;
            var id = Data.DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
            return id != null ? GetByID(id.Value) : null;
        }

        public static UnloadingNoteDetail SaveComplete(UnloadingNoteDetail instance)
        {
            // The batches are taken before Save, because Save returns a different object that
            // would lazily reload them from the database.
            var batches = instance.Batches;

            if (instance.State != ObjectState.Deleted)
            {
                // The line is saved first so that the batch rows can refer to its saved ID.
                instance = Save(instance);
                if (batches.HasChanges())
                {
                    // Batches are re-parented and written only when something in them changed.
                    batches.SetParent(instance);
                    batches.Save();
                }
                // Puts the in-memory batches onto the reloaded object, replacing the lazy load.
                instance._batches = batches;
            }
            else
            {
                //if instance be deleted save the batches first
                //because batches has a foreign key constraint to detail.
                instance.Batches.Clear();
                instance.Batches.Save();
                instance = Save(instance);
            }

            return instance;
        }

        #endregion // Factory Methods ----------------------------------------
        #region SQL Queries -------------------------------------------

        protected static string GetSelectQuery()
        {
            // The column order here must match the ordinals read in Initialize.
            return @"SELECT [LUID], [_DIRTY], [ID], [UnloadingNoteID], [LineNo], [ProductID], [MeasureUnitID], [Quantity], [Damaged] FROM [_UnloadingNoteDetails]";
        }

        protected static string GetUpdateQuery()
        {
            // Rows are located by [ID], and [ID] is also written back with the same value.
            return @"UPDATE [_UnloadingNoteDetails] SET [_DIRTY] = @Dirty, [ID] = @ID, [UnloadingNoteID] = @UnloadingNoteID, [LineNo] = @LineNo, 
                   [ProductID] = @ProductID, [MeasureUnitID] = @MeasureUnitID, [Quantity] = @Quantity, [Damaged] = @Damaged WHERE [ID] = @ID";
        }

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_UnloadingNoteDetails] ([_DIRTY], [ID], [UnloadingNoteID], [LineNo], [ProductID], [MeasureUnitID], [Quantity], [Damaged]) 
                   VALUES (@Dirty, @ID, @UnloadingNoteID, @LineNo, @ProductID, @MeasureUnitID, @Quantity, @Damaged)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_UnloadingNoteDetails] WHERE [ID] = @ID";
        }
        #endregion // SQL Queries -------------------------------------------
        #region Initialization ------------------------------------------

        /// <summary>
        /// Reads by ordinal in SELECT order, with LUID at 0. No IsDBNull checks are made, so every
        /// column must be non-null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _unloadingNoteID = record.GetInt32(3);
            _lineNo = record.GetInt32(4);
            _productID = record.GetInt32(5);
            _measureUnitID = record.GetInt32(6);
            _quantity = record.GetDecimal(7);
            _damaged = record.GetDecimal(8);
        }

        #endregion // Initialization ---------------------------------------
        #endregion // Database Access Methods ------------------------------
    }
}
