/*
 * Models one product line of a stock adjustment and its per-batch rows, and writes both to local
 * tables. CreateNew and Update set Quantity and Damaged from an IStockItem as RQuantity minus
 * Quantity and RDamaged minus Damaged. UpdateBatches then brings the batch collection in line with
 * the item's batches, matched by name. The Batches getter loads the batch collection lazily, and
 * the collection is carried along on clone, accept, reject and save. SaveComplete writes the
 * detail first so that its ID exists, then re-parents and saves the batches; on delete the order
 * is reversed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    public class StockAdjustmentDetail : StockDocumentDetailBase<StockAdjustmentDetail>, IChildBusinessObject<StockAdjustment>
    {
        private int _stockAdjustmentID;
        /// <summary>
        /// Stays null until Batches is first read, so no batch query runs for a detail whose
        /// batches are never touched.
        /// </summary>
        private StockAdjustmentDetailBatchCollection _batches;

        public const string StockAdjustmentIDProperty = "StockAdjustmentID";

        protected StockAdjustmentDetail()
        {
        }

        /// <summary>
        /// The copy gets a new collection object from DeepClone, pointed at the copy through
        /// SetParent, rather than sharing the source's collection. A null source collection stays
        /// null and loads lazily later.
        /// </summary>
        protected StockAdjustmentDetail(StockAdjustmentDetail instance) :
            base(instance)
        { 
            _stockAdjustmentID = instance._stockAdjustmentID;
            if (instance._batches != null)
            { 
                _batches = instance._batches.DeepClone();
                _batches.SetParent(this); 
            }
        }

        public int StockAdjustmentID
        {
            get { return _stockAdjustmentID; }
            protected set
            {
                // Assigns and raises PropertyChanged only when the value differs and
                // OnPropertyChanging accepts it. The handler receives value by ref and may replace
                // it before it is stored.
                if (_stockAdjustmentID != value &&
                    OnPropertyChanging(StockAdjustmentIDProperty, ref value))
                {
                    _stockAdjustmentID = value;
                    OnPropertyChanged(StockAdjustmentIDProperty);
                }
            }
        }

        public StockAdjustmentDetailBatchCollection Batches
        {
            get
            {
                // A New detail has no stored rows, so it starts with an empty collection. Any
                // other state loads the batch rows whose StockAdjustmentDetailID equals this
                // detail's ID. The result is cached for later reads.
                if (_batches == null)
                {
                    if (State == ObjectState.New)
                        _batches = new StockAdjustmentDetailBatchCollection(this);
                    else
                        _batches = new StockAdjustmentDetailBatchCollection(
                            this, StockAdjustmentDetailBatch.GetByStockDocumentDetailID(ID));
                }
                return _batches;
            }
        }

        public override int StockDocumentID
        {
            get { return StockAdjustmentID; }
            internal set { StockAdjustmentID = value; }
        }

        public override IEnumerable<IStockBatchInfo> GetBatches()
        {
            return GetBatches(StockUnloadOptions.All);
        }

        /// <summary>
        /// The options argument is not used; all batches are returned whatever is requested.
        /// </summary>
        public override IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options)
        {
            return Batches;
        }

        /// <summary>
        /// Only StockAdjustmentDetailBatch instances are added; any other IStockBatchInfo is
        /// ignored without error.
        /// </summary>
        public override void AddBatch(IStockBatchInfo batchInfo)
        {
            var stockAdjustmentBatch = batchInfo as StockAdjustmentDetailBatch;
            if (stockAdjustmentBatch != null)
                Batches.Add(stockAdjustmentBatch);
        }

        public override void RemoveBatch(IStockBatchInfo batchInfo)
        {
            var stockAdjustmentBatch = batchInfo as StockAdjustmentDetailBatch;
            if (stockAdjustmentBatch != null)
            {
                // A match needs the same detail ID and a batch name equal under a case-insensitive
                // current-culture comparison, so "a1" matches "A1". Only the first match is
                // removed.
                var existingBatch = Batches.FirstOrDefault(b =>
                    b.StockAdjustmentDetailID == stockAdjustmentBatch.StockAdjustmentDetailID &&
                    string.Compare(b.Batch, stockAdjustmentBatch.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);
                if (existingBatch != null)
                    Batches.Remove(existingBatch);
            }
        }

        /// <summary>
        /// Reading Batches here loads them from the database if they are not loaded yet, so
        /// accepting changes on a stored detail can run a batch query.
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

        protected override StockAdjustmentDetail CreateClone()
        {
            return new StockAdjustmentDetail(this);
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

        protected override string[] ProvideUpdateableProperties()
        {
            return new[]
            {
                DirtyProperty, "ID", StockAdjustmentIDProperty, ProductIDProperty,
                MeasureUnitIDProperty, QuantityProperty, DamagedProperty
            };
        }

        /// <summary>
        /// StockAdjustmentID is answered here; every other name falls through to the base lookup.
        /// </summary>
        protected override object ProvideParameterValue(string propertyName)
        {
            if (propertyName == StockAdjustmentIDProperty)
                return StockAdjustmentID;
            else
                return base.ProvideParameterValue(propertyName);
        }

        public void SetParent(StockAdjustment parent)
        {
            StockAdjustmentID = parent.ID;
        }

        /// <summary>
        /// Adds a new row for each name not yet present, recomputes Quantity and Damaged for names
        /// already present, and then removes any batch the item did not list. Example: Batches
        /// holds A and B; the item lists B with RQuantity 10 and Quantity 7, and C. B's Quantity
        /// becomes 3, C is added and A is removed. ExpirationDate and IsHHC of existing batches are
        /// left unchanged.
        /// </summary>
        internal void UpdateBatches(IStockItem stockItem)
        {
            IList<string> processedBatches = new List<string>();
            foreach (IStockBatchInfo batchInfo in stockItem.GetBatches())
            {
                // GetByName compares exactly, so names that differ only in case count as different
                // batches here, unlike in RemoveBatch.
                var existingBatch = Batches.GetByName(batchInfo.Batch);
                if (existingBatch == null)
                {
                    existingBatch = StockAdjustmentDetailBatch.CreateNew(batchInfo);
                    Batches.Add(existingBatch);
                }
                else
                {
                    existingBatch.Quantity = batchInfo.RQuantity - batchInfo.Quantity;
                    existingBatch.Damaged = batchInfo.RDamaged - batchInfo.Damaged;
                }

                processedBatches.Add(batchInfo.Batch);
            }
            // Runs after the loop, so batches added above are kept, because their names are in
            // processedBatches.
            Batches.RemoveAll(batch => !processedBatches.Contains(batch.Batch));
        }

        public static StockAdjustmentDetail CreateNew(IStockItem stockItem)
        {
            // StockAdjustmentID stays 0 here, and the new batches' StockAdjustmentDetailID also
            // stays 0, until SetParent and SaveComplete set them.
            var detail = new StockAdjustmentDetail()
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                ProductID = stockItem.ProductID,
                MeasureUnitID = stockItem.Product.MeasureUnitID,
                Quantity = stockItem.RQuantity - stockItem.Quantity,
                Damaged = stockItem.RDamaged - stockItem.Damaged
            };
            detail.UpdateBatches(stockItem);
            return detail;
        }

        /// <summary>
        /// Changes the given detail in place and returns the same object.
        /// </summary>
        public static StockAdjustmentDetail Update(StockAdjustmentDetail detail, IStockItem stockItem)
        {
            detail.Quantity = stockItem.RQuantity - stockItem.Quantity;
            detail.Damaged = stockItem.RDamaged - stockItem.Damaged;
            detail.UpdateBatches(stockItem);
            return detail;
        }

        public static StockAdjustmentDetail GetByID(int id)
        {
            return GetByID(
                id,
                () => new StockAdjustmentDetail(),
                () => GetSelectQuery());
        }

        public static BindingList<StockAdjustmentDetail> GetByStockDocumentID(int stockDocumentID)
        {
            return GetByFilter(PropertyEquals(StockAdjustmentIDProperty, stockDocumentID));
        }

        public static BindingList<StockAdjustmentDetail> GetByFilter(IFilterSpecification<StockAdjustmentDetail> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                () => new StockAdjustmentDetail(),
                () => GetSelectQuery());
        }

        /// <summary>
        /// An unchanged instance is returned as it is. Otherwise the save may draw a new ID from
        /// DbCounter and the row is read back by ID, so the caller gets a fresh object, not the one
        /// passed in. A null ID from the save yields null.
        /// </summary>
        public static StockAdjustmentDetail Save(StockAdjustmentDetail instance)
        {
            if (instance.State == ObjectState.Unchanged)
                return instance;

            var id = Data.DataContext.Database.SaveBusinessObject(
                instance,
                DbCounter.Current.GetNextValue);
            return id != null ? GetByID(id.Value) : null;
        }

        public static StockAdjustmentDetail SaveComplete(StockAdjustmentDetail instance)
        {
            // Captured before Save so that the in-memory collection, rather than a fresh load from
            // the database, ends up on the returned object at the end of this branch.
            var batches = instance.Batches;
            if (instance.State != ObjectState.Deleted)
            {
                instance = Save(instance);
                if (batches.HasChanges())
                {
                    // Runs after the detail is saved, so the batches receive its stored ID before
                    // their own rows are written.
                    batches.SetParent(instance);
                    batches.Save();
                }
                instance._batches = batches;
            }
            else
            {
                // For a deleted detail the batch rows are cleared and saved first, and only then
                // is the detail row itself deleted.
                instance.Batches.Clear();
                instance.Batches.Save();
                instance = Save(instance);
            }
            return instance;
        }

        protected static string GetSelectQuery()
        {
            return @"SELECT [LUID], [_DIRTY], [ID], [StockAdjustmentID], [ProductID], [MeasureUnitID], [Quantity], [Damaged] FROM [_StockAdjustmentDetails]";
        }

        protected static string GetUpdateQuery()
        {
            return @"UPDATE [_StockAdjustmentDetails] SET [_DIRTY] = @Dirty, [ID] = @ID, [StockAdjustmentID] = @StockAdjustmentID,
                   [ProductID] = @ProductID, [MeasureUnitID] = @MeasureUnitID, [Quantity] = @Quantity, [Damaged] = @Damaged WHERE [ID] = @ID";
        }

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_StockAdjustmentDetails] ([_DIRTY], [ID], [StockAdjustmentID], [ProductID], [MeasureUnitID], [Quantity], [Damaged]) 
                   VALUES (@Dirty, @ID, @StockAdjustmentID, @ProductID, @MeasureUnitID, @Quantity, @Damaged)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_StockAdjustmentDetails] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Reads columns by position, so the order must match GetSelectQuery: LUID, _DIRTY, ID,
        /// StockAdjustmentID, ProductID, MeasureUnitID, Quantity, Damaged.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _stockAdjustmentID = record.GetInt32(3);
            _productID = record.GetInt32(4);
            _measureUnitID = record.GetInt32(5);
            _quantity = record.GetDecimal(6);
            _damaged = record.GetDecimal(7);
        }
    }

    /// <summary>
    /// Holds the details of one stock adjustment. Each item is saved through SaveComplete, so its
    /// batches are written along with it.
    /// </summary>
    public class StockAdjustmentDetailCollection : TaltedexBusinessObjectCollection<StockAdjustment, StockAdjustmentDetail>,
        IDeepCloneable<StockAdjustmentDetailCollection>
    {
        public StockAdjustmentDetailCollection(StockAdjustment stockAdjustment) :
            base(stockAdjustment)
        {
        }

        public StockAdjustmentDetailCollection(
            StockAdjustment stockAdjustment, BindingList<StockAdjustmentDetail> details) :
            base(stockAdjustment, details)
        {
        }

        protected override StockAdjustmentDetail SaveItem(StockAdjustmentDetail item)
        {
            return StockAdjustmentDetail.SaveComplete(item);
        }

        public StockAdjustmentDetail GetByProductID(int productID)
        {
            // Returns the first detail for the product, or null when there is none.
            return this.FirstOrDefault(d => d.ProductID == productID);
        }

        /// <summary>
        /// The clone keeps the same parent adjustment; only the detail list is cloned.
        /// </summary>
        public StockAdjustmentDetailCollection DeepClone()
        {
            return new StockAdjustmentDetailCollection(
                _parent,
                InnerList.DeepClone() as BindingList<StockAdjustmentDetail>);
        }
    }
}
