/*
 * Models stock note lines and the batches recorded under each line, and maps both to the
 * _StockNoteDetails and _StockNoteDetailBatchInfo tables through select, insert, update and delete
 * queries and column-ordered Initialize readers. A StockNoteDetail loads its batch collection
 * lazily on first access. StockNoteDetailCollection saves each line through SaveComplete, which
 * writes the line first and then writes its changed batches after stamping them with the saved
 * line's ID. Batch rows have no ID of their own and are keyed by the owning line's ID together
 * with the batch name. Accept, reject and clone on a line carry through to its batches.
 */
namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;

    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.BusinessObjects;
    using Fenrovo.CompactFramework.Collections;
    using Fenrovo.CompactFramework.ComponentModel;
    using Fenrovo.Taltedex.Business.Data;

    #region StockNoteDetailBatchCollection sub-class

    /// <summary>
    /// Holds the batches of one stock note line, with that line as the parent; the parent is kept
    /// when the collection is deep-cloned.
    /// </summary>
    public class StockNoteDetailBatchCollection
        : TaltedexBusinessObjectCollection<StockNoteDetail, StockNoteDetailBatch>, IDeepCloneable<StockNoteDetailBatchCollection>
    {
        #region Constructors

        public StockNoteDetailBatchCollection(StockNoteDetail stockNoteDetail)
            : base(stockNoteDetail)
        {
        }

        public StockNoteDetailBatchCollection(StockNoteDetail stockNoteDetail, BindingList<StockNoteDetailBatch> batches)
            : base(stockNoteDetail, batches)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the first batch whose name equals the argument under ordinal, case-sensitive
        /// string equality, or null when none matches. RemoveBatch on the line ignores case
        /// instead, so "LOT7" and "lot7" count as one batch there but as two here.
        /// </summary>
        public StockNoteDetailBatch GetByName(string batch)
        {
            return this.FirstOrDefault(d => d.Batch == batch);
        }

        public StockNoteDetailBatchCollection DeepClone()
        {
            // The clone keeps the same parent line, so a caller that places it under another line
            // must re-parent it, as the StockNoteDetail copy constructor does.
            return new StockNoteDetailBatchCollection(_parent, InnerList.DeepClone() as BindingList<StockNoteDetailBatch>);
        }

        #endregion

        #region Protected methods

        protected override StockNoteDetailBatch SaveItem(StockNoteDetailBatch item)
        {
            // Each batch is written on its own through the static Save, which returns null for a
            // deleted batch and the same object otherwise.
            return StockNoteDetailBatch.Save(item);
        }

        #endregion
    }

    #endregion

    #region StockNoteDetailBatch class declaration

    /// <summary>
    /// One batch of a stock note line, holding a batch name, HHC flag, optional expiration date and
    /// quantity. In storage it is identified by StockNoteDetailID and Batch together.
    /// </summary>
    public class StockNoteDetailBatch : Model.Stocks.StockDocumentDetailBatch<StockNoteDetailBatch>, IChildBusinessObject<StockNoteDetail>
    {
        private int _stockNoteDetailID;

        #region Property names

        public const string StockNoteDetailIDProperty = "StockNoteDetailID";

        #endregion

        #region Constructors

        protected StockNoteDetailBatch()
        {
        }

        protected StockNoteDetailBatch(StockNoteDetailBatch instance)
            : base(instance)
        {
            // Copies the owning line's ID, so the clone points at the same line until SetParent
            // changes it.
            _stockNoteDetailID = instance._stockNoteDetailID;
        }

        #endregion

        #region StockNoteDetailID

        public int StockNoteDetailID
        {
            get { return _stockNoteDetailID; }
            set
            {
                if (_stockNoteDetailID != value)
                {
                    // OnPropertyChanging takes the value by reference and may alter or veto it;
                    // the field and the change notification are updated only when it returns true.
                    if (OnPropertyChanging(StockNoteDetailIDProperty, ref value))
                    {
                        _stockNoteDetailID = value;
                        OnPropertyChanged(StockNoteDetailIDProperty);
                    }
                }
            }
        }

        #endregion

        #region StockDocumentDetailID

        /// <summary>
        /// Maps the base class's generic document-detail ID onto StockNoteDetailID, so code working
        /// through the base type reads and writes the same field.
        /// </summary>
        public override int StockDocumentDetailID
        {
            get { return StockNoteDetailID; }
            internal set { StockNoteDetailID = value; }
        }

        #endregion

        #region Protected methods

        #region Clone

        protected override StockNoteDetailBatch CreateClone()
        {
            return new StockNoteDetailBatch(this);
        }

        #endregion

        #region Queries

        protected override string ProvideSelectQuery()
        {
            return GetSelectQuery();
        }

        protected override string ProvideUpdateQuery()
        {
            return StockNoteDetailBatch.GetUpdateQuery();
        }

        protected override string ProvideInsertQuery()
        {
            return StockNoteDetailBatch.GetInsertQuery();
        }

        protected override string ProvideDeleteQuery()
        {
            return StockNoteDetailBatch.GetDeleteQuery();
        }

        /// <summary>
        /// Property names matching the @-parameters of the batch queries; StockNoteDetailID is
        /// resolved in ProvideParameterValue below and the rest by the base class.
        /// </summary>
        protected override string[] ProvideUpdateableProperties()
        {
            return new string[]
                {
                    StockNoteDetailBatch.DirtyProperty,
                    StockNoteDetailBatch.StockNoteDetailIDProperty,
                    StockNoteDetailBatch.BatchProperty,
                    StockNoteDetailBatch.ExpirationDateProperty,
                    StockNoteDetailBatch.QuantityProperty,
                    StockNoteDetailBatch.IsHHCProperty,
                };
        }

        protected override object ProvideParameterValue(string propertyName)
        {
            // This is the only property the class adds to the parameter lookup; every other name
            // goes to the base implementation.
            if (propertyName == StockNoteDetailBatch.StockNoteDetailIDProperty)
            {
                return StockNoteDetailID;
            }

            return base.ProvideParameterValue(propertyName);
        }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Copies parent.ID into StockNoteDetailID, which is half of the batch row's key. The
        /// result is meaningful only once the parent has been saved and holds its final ID.
        /// </summary>
        public void SetParent(StockNoteDetail parent)
        {
            StockNoteDetailID = parent.ID;
        }

        #endregion

        #region Static methods

        public static BindingList<StockNoteDetailBatch> GetByStockDocumentDetailID(int stockDocumentDetailID)
        {
            // Loads every batch whose StockNoteDetailID equals the given line ID.
            return StockNoteDetailBatch.GetByFilter(StockNoteDetailBatch.PropertyEquals(StockNoteDetailIDProperty, stockDocumentDetailID));
        }

        public static BindingList<StockNoteDetailBatch> GetByFilter(IFilterSpecification<StockNoteDetailBatch> filterSpecification)
        {
            return TaltedexBusinessObject<StockNoteDetailBatch>.GetByFilter(filterSpecification, () => new StockNoteDetailBatch(), StockNoteDetailBatch.GetSelectQuery);
        }

        /// <summary>
        /// Unlike the line's Save, this returns the same object rather than reloading it. A batch
        /// in Undefined state comes back untouched with no database work, and a deleted batch
        /// yields null.
        /// </summary>
        public static StockNoteDetailBatch Save(StockNoteDetailBatch instance)
        {
            // The state is read before the database call, so the null-for-deleted decision below
            // uses the state the batch had when it was passed in.
            var state = instance.State;
            if (state == ObjectState.Undefined)
            {
                return instance;
            }

            // No ID generator is passed because batches have no ID of their own. StockNoteDetailID
            // and Batch are named as the key properties, matching the WHERE clauses of the update
            // and delete queries.
            DataContext.Database.SaveBusinessObject<StockNoteDetailBatch, int>(instance, null, new[] { StockNoteDetailBatch.StockNoteDetailIDProperty, StockNoteDetailBatch.BatchProperty });

            return state == ObjectState.Deleted ? null : instance;
        }

        #endregion

        #region Read operations

        protected static string GetSelectQuery()
        {
            return @"SELECT [StockNoteDetailID], [Batch], [hhc], [ExpirationDate], [Quantity] FROM [_StockNoteDetailBatchInfo]";
        }

        protected static string GetUpdateQuery()
        {
            return @"UPDATE [_StockNoteDetailBatchInfo] SET [hhc] = @IsHHC, [ExpirationDate] = @ExpirationDate, [Quantity] = @Quantity WHERE [StockNoteDetailID] = @StockNoteDetailID AND [Batch] = @Batch";
        }

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_StockNoteDetailBatchInfo] ([StockNoteDetailID], [Batch], [hhc], [ExpirationDate], [Quantity]) VALUES (@StockNoteDetailID, @Batch, @IsHHC, @ExpirationDate, @Quantity)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_StockNoteDetailBatchInfo] WHERE [StockNoteDetailID] = @StockNoteDetailID AND [Batch] = @Batch";
        }

        /// <summary>
        /// Columns are read by position, so this order must match GetSelectQuery: line ID, batch
        /// name, hhc, expiration date, quantity. A NULL expiration date becomes a null DateTime?.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _stockNoteDetailID = record.GetInt32(0);
            _batch = record.GetString(1);
            _isHHC = record.GetBoolean(2);
            _expirationDate = record.IsDBNull(3) ? default(DateTime?) : record.GetDateTime(3);
            _quantity = record.GetDecimal(4);
        }

        #endregion
    }

    #endregion

    #region StockNoteDetailCollection sub-class

    /// <summary>
    /// Holds the lines of one stock note, with the note as the parent.
    /// </summary>
    public class StockNoteDetailCollection
        : TaltedexBusinessObjectCollection<StockNote, StockNoteDetail>, IDeepCloneable<StockNoteDetailCollection>
    {
        #region Constructors

        public StockNoteDetailCollection(StockNote stockNote)
            : base(stockNote)
        {
        }

        public StockNoteDetailCollection(StockNote stockNote, BindingList<StockNoteDetail> details)
            : base(stockNote, details)
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the first line with the given product ID, or null when the note has no line for
        /// that product.
        /// </summary>
        public StockNoteDetail GetByProductID(int productID)
        {
            return this.FirstOrDefault(d => d.ProductID == productID);
        }

        public StockNoteDetailCollection DeepClone()
        {
            return new StockNoteDetailCollection(_parent, InnerList.DeepClone() as BindingList<StockNoteDetail>);
        }

        #endregion

        #region Protected methods

        protected override StockNoteDetail SaveItem(StockNoteDetail item)
        {
            // Saving goes through SaveComplete, so saving a note's line collection also writes
            // each line's batch changes.
            return StockNoteDetail.SaveComplete(item);
        }

        #endregion
    }

    #endregion

    #region StockNoteDetail class declaration

    /// <summary>
    /// One product line of a stock note, holding a product ID and quantity plus a lazily loaded
    /// batch collection.
    /// </summary>
    public class StockNoteDetail : Model.Stocks.StockDocumentDetailBase<StockNoteDetail>, IChildBusinessObject<StockNote>
    {
        private int _stockNoteID;
        /// <summary>
        /// Stays null until Batches is first read; the copy constructor and SaveComplete also set
        /// it.
        /// </summary>
        private StockNoteDetailBatchCollection _batches;

        #region Property names

        public const string StockNoteIDProperty = "StockNoteID";

        #endregion

        #region Constructors

        protected StockNoteDetail()
        {
        }

        protected StockNoteDetail(StockNoteDetail instance)
            : base(instance)
        {
            _stockNoteID = instance._stockNoteID;

            // Batches are cloned only if the source had already loaded them; otherwise the clone
            // loads its own on first access. The cloned collection is re-parented to the clone
            // rather than to the source line.
            if (instance._batches != null)
            {
                _batches = instance._batches.DeepClone();
                _batches.SetParent(this);
            }
        }

        #endregion

        #region StockNoteID

        public int StockNoteID
        {
            get { return _stockNoteID; }
            protected set
            {
                if (_stockNoteID != value)
                {
                    if (OnPropertyChanging(StockNoteIDProperty, ref value))
                    {
                        _stockNoteID = value;
                        OnPropertyChanged(StockNoteIDProperty);
                    }
                }
            }
        }

        #endregion

        #region MeasureUnitID

        /// <summary>
        /// The unit is always taken from the product. The setter stores into the base property,
        /// which this getter never reads.
        /// </summary>
        public override int MeasureUnitID
        {
            get { return Product.MeasureUnitID; }
            protected set { base.MeasureUnitID = value; }
        }

        #endregion

        #region Batches

        public StockNoteDetailBatchCollection Batches
        {
            get
            {
                // A line in Created state has no stored batches, so it gets an empty collection
                // without a query; any other line loads its batches by its ID.
                if (_batches == null)
                {
                    _batches = State == ObjectState.Created
                        ? new StockNoteDetailBatchCollection(this)
                        : new StockNoteDetailBatchCollection(this, Fenrovo.Taltedex.Business.Model.Stocks.StockNoteDetailBatch.GetByStockDocumentDetailID(ID));
                }

                return _batches;
            }
        }

        #endregion

        #region StockDocumentID

        public override int StockDocumentID
        {
            get { return StockNoteID; }
            internal set { StockNoteID = value; }
        }

        #endregion

        #region GetBatches

        public override IEnumerable<IStockBatchInfo> GetBatches()
        {
            return GetBatches(StockUnloadOptions.All);
        }

        /// <summary>
        /// The options argument is not consulted and every batch of the line is returned; the
        /// parameterless overload passes StockUnloadOptions.All.
        /// </summary>
        public override IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options)
        {
            return Batches;
        }

        public override void AddBatch(IStockBatchInfo batchInfo)
        {
            // Only StockNoteDetailBatch instances are added; any other IStockBatchInfo is ignored
            // without error.
            var instance = batchInfo as StockNoteDetailBatch;
            if (instance != null)
            {
                Batches.Add(instance);
            }
        }

        public override void RemoveBatch(IStockBatchInfo batchInfo)
        {
            var instance = batchInfo as StockNoteDetailBatch;
            if (instance != null)
            {
                // Matches on line ID and on batch name ignoring case under the current culture, so
                // passing a batch named "lot7" removes a stored "LOT7". Only the first match is
                // removed.
                var batchInstance = Batches.FirstOrDefault(b => b.StockNoteDetailID == instance.StockNoteDetailID && String.Compare(b.Batch, instance.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);
                if (batchInstance != null)
                {
                    Batches.Remove(batchInstance);
                }
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Reading Batches here loads them from the database if they were not loaded yet, so
        /// accepting changes on a line can run a query.
        /// </summary>
        protected override void OnAcceptChanges()
        {
            base.OnAcceptChanges();

            Batches.AcceptChanges();
        }

        /// <summary>
        /// Rejecting changes carries through to the batches in the same way and can also trigger
        /// the lazy load.
        /// </summary>
        protected override void OnRejectChanges()
        {
            base.OnRejectChanges();

            Batches.RejectChanges();
        }

        #region Clone

        protected override StockNoteDetail CreateClone()
        {
            return new StockNoteDetail(this);
        }

        #endregion

        #region Queries

        protected override string ProvideSelectQuery()
        {
            return StockNoteDetail.GetSelectQuery();
        }

        protected override string ProvideUpdateQuery()
        {
            return StockNoteDetail.GetUpdateQuery();
        }

        protected override string ProvideInsertQuery()
        {
            return StockNoteDetail.GetInsertQuery();
        }

        protected override string ProvideDeleteQuery()
        {
            return StockNoteDetail.GetDeleteQuery();
        }

        /// <summary>
        /// Property names matching the @-parameters of the line's insert and update queries.
        /// </summary>
        protected override string[] ProvideUpdateableProperties()
        {
            return new string[]
                {
                    StockNoteDetail.DirtyProperty, 
                    "ID", 
                    StockNoteDetail.StockNoteIDProperty, 
                    StockNoteDetail.ProductIDProperty, 
                    StockNoteDetail.QuantityProperty,
                };
        }

        protected override object ProvideParameterValue(string propertyName)
        {
            if (propertyName == StockNoteDetail.StockNoteIDProperty)
            {
                return StockNoteID;
            }

            return base.ProvideParameterValue(propertyName);
        }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Copies the note's ID into StockNoteID. Because that setter is protected, this is the
        /// public way to attach a line to a note.
        /// </summary>
        public void SetParent(StockNote parent)
        {
            StockNoteID = parent.ID;
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Flags the new line as created and dirty before any row exists for it.
        /// </summary>
        public static StockNoteDetail CreateNew()
        {
            return new StockNoteDetail
                {
                    OriginalState = ObjectState.Created,
                    Dirty = true,
                };
        }

        public static StockNoteDetail GetByID(int id)
        {
            return TaltedexBusinessObject<StockNoteDetail>.GetByID(id, () => new StockNoteDetail(), StockNoteDetail.GetSelectQuery);
        }

        public static BindingList<StockNoteDetail> GetByStockDocumentID(int stockDocumentID)
        {
            return StockNoteDetail.GetByFilter(StockNoteDetail.PropertyEquals(StockNoteDetail.StockNoteIDProperty, stockDocumentID));
        }

        public static BindingList<StockNoteDetail> GetByFilter(IFilterSpecification<StockNoteDetail> filterSpecification)
        {
            return TaltedexBusinessObject<StockNoteDetail>.GetByFilter(filterSpecification, () => new StockNoteDetail(), StockNoteDetail.GetSelectQuery);
        }

        /// <summary>
        /// A line in Undefined state needs no write and comes back as passed. Otherwise the
        /// database layer saves it, drawing an ID from DbCounter when one is needed, and the stored
        /// row is reloaded by that ID. The result is therefore a fresh instance with no batches
        /// loaded, and a null ID from the save yields null.
        /// </summary>
        public static StockNoteDetail Save(StockNoteDetail instance)
        {
            if (instance.State == ObjectState.Undefined)
            {
                return instance;
            }

            var id = DataContext.Database.SaveBusinessObject(instance, () => DbCounter.Current.GetNextValue());
            if (id == null)
            {
                return null;
            }

            return StockNoteDetail.GetByID(id.Value);
        }

        public static StockNoteDetail SaveComplete(StockNoteDetail instance)
        {
            // The batch collection is captured before Save, because Save returns a newly loaded
            // instance whose batches are not loaded. The captured collection is reattached to that
            // instance at the end.
            var batches = instance.Batches;
            if (instance.State == ObjectState.Deleted)
            {
                // For a deleted line, the batches are cleared and saved before the line itself, so
                // the batch rows are handled before the line row they refer to is removed.
                instance.Batches.Clear();
                instance.Batches.Save();
                instance = Save(instance);
            }
            else
            {
                instance = Save(instance);

                // Batches are written only when something changed. They are first given the saved
                // line as parent, so that batches of a new line carry the ID it was just assigned.
                if (batches.HasChanges())
                {
                    batches.SetParent(instance);
                    batches.Save();
                }

                instance._batches = batches;
            }

            return instance;
        }

        #endregion

        #region Read operations

        protected static string GetSelectQuery()
        {
            return @"SELECT [LUID], [_DIRTY], [ID], [StockNoteID], [ProductID], [Quantity] FROM [_StockNoteDetails]";
        }

        protected static string GetUpdateQuery()
        {
            return @"UPDATE [_StockNoteDetails] SET [_DIRTY] = @Dirty, [ID] = @ID, [StockNoteID] = @StockNoteID, [ProductID] = @ProductID, [Quantity] = @Quantity WHERE [ID] = @ID";
        }

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_StockNoteDetails] ([_DIRTY], [ID], [StockNoteID], [ProductID], [Quantity]) VALUES (@Dirty, @ID, @StockNoteID, @ProductID, @Quantity)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_StockNoteDetails] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Positional reads follow GetSelectQuery's column order: LUID, _DIRTY, ID, StockNoteID,
        /// ProductID, Quantity.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _stockNoteID = record.GetInt32(3);
            _productID = record.GetInt32(4);
            _quantity = record.GetDecimal(5);
        }

        #endregion
    }

    #endregion
}
