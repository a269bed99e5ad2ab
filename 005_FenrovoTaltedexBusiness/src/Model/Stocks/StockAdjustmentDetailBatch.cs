/*
 * Models the per-batch rows under a stock adjustment detail and writes them to
 * _StockAdjustmentDetailBatchInfo. A row has no ID of its own: StockAdjustmentDetailID plus the
 * Batch name identify it, both in the update and delete queries and in the key passed to the save
 * call. CreateNew fills a row from an IStockBatchInfo, and SetParent links it to a saved detail.
 * StockAdjustmentDetailBatchCollection saves each item through Save and finds rows by name.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    public class StockAdjustmentDetailBatch : StockDocumentDetailBatch<StockAdjustmentDetailBatch>, IChildBusinessObject<StockAdjustmentDetail>
    {
        private int _stockAdjustmentDetailID;

        public const string StockAdjustmentDetailIDProperty = "StockAdjustmentDetailID";

        protected StockAdjustmentDetailBatch()
        {
        }

        protected StockAdjustmentDetailBatch(StockAdjustmentDetailBatch instance) : 
            base(instance)
        {
            _stockAdjustmentDetailID = instance._stockAdjustmentDetailID;
        }

        public int StockAdjustmentDetailID
        {
            get { return _stockAdjustmentDetailID; }
            // Unlike the detail's document ID, this setter is public. It notifies only on a real
            // change that OnPropertyChanging accepts.
            set
            {
                if (_stockAdjustmentDetailID != value &&
                    OnPropertyChanging(StockAdjustmentDetailIDProperty, ref value))
                {
                    _stockAdjustmentDetailID = value;
                    OnPropertyChanged(StockAdjustmentDetailIDProperty);
                }
            }
        }

        public override int StockDocumentDetailID
        {
            get { return StockAdjustmentDetailID; }
            internal set { StockAdjustmentDetailID = value; }
        }

        protected override StockAdjustmentDetailBatch CreateClone()
        {
            return new StockAdjustmentDetailBatch(this);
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
        /// StockAdjustmentDetailID and Batch are written on insert. The update query uses them only
        /// in its WHERE clause and never sets them.
        /// </summary>
        protected override string[] ProvideUpdateableProperties()
        {
            return new[]
            {
                DirtyProperty, StockAdjustmentDetailIDProperty, BatchProperty,
                ExpirationDateProperty, QuantityProperty, DamagedProperty, IsHHCProperty
            };
        }

        protected override object ProvideParameterValue(string propertyName)
        {
            if (propertyName == StockAdjustmentDetailIDProperty)
                return StockAdjustmentDetailID;
            else
                return base.ProvideParameterValue(propertyName);
        }

        public void SetParent(StockAdjustmentDetail parent)
        {
            // Copies the detail's ID, so it must be called after the detail has been saved and
            // holds its stored ID, as SaveComplete does.
            StockAdjustmentDetailID = parent.ID;
        }

        /// <summary>
        /// Quantity and Damaged are differences: RQuantity 12 with Quantity 5 gives 7, and
        /// RQuantity 5 with Quantity 8 gives -3. StockAdjustmentDetailID stays 0 until SetParent
        /// runs.
        /// </summary>
        public static StockAdjustmentDetailBatch CreateNew(IStockBatchInfo stockBatchInfo)
        {
            return  new StockAdjustmentDetailBatch()
            {
                OriginalState = ObjectState.New,
                Dirty = true,
                Batch = stockBatchInfo.Batch,
                ExpirationDate = stockBatchInfo.ExpirationDate,
                Quantity = stockBatchInfo.RQuantity - stockBatchInfo.Quantity,
                Damaged = stockBatchInfo.RDamaged - stockBatchInfo.Damaged,
                IsHHC = stockBatchInfo.IsHHC
            };
        }

        public static BindingList<StockAdjustmentDetailBatch> GetByStockDocumentDetailID(int stockDocumentDetailID)
        {
            return GetByFilter(PropertyEquals(StockAdjustmentDetailIDProperty, stockDocumentDetailID));
        }

        public static BindingList<StockAdjustmentDetailBatch> GetByFilter(IFilterSpecification<StockAdjustmentDetailBatch> filterSpecification)
        {
            return GetByFilter(
                filterSpecification,
                () => new StockAdjustmentDetailBatch(),
                () => GetSelectQuery());
        }

        /// <summary>
        /// An unchanged row is returned without touching the database. Otherwise the save gets no
        /// ID generator (null) and matches the row by StockAdjustmentDetailID and Batch. A saved
        /// row returns the same instance and a deleted one returns null. The state is read before
        /// the call, so the Deleted test sees the state the save acted on.
        /// </summary>
        public static StockAdjustmentDetailBatch Save(StockAdjustmentDetailBatch instance)
        {
            var state = instance.State;
            if (state == ObjectState.Unchanged)
                return instance;

            Data.DataContext.Database.SaveBusinessObject<StockAdjustmentDetailBatch, int>(
                instance,
                null,
                StockAdjustmentDetailIDProperty, BatchProperty);
            return state != ObjectState.Deleted ? instance : null;
        }

        protected static string GetSelectQuery()
        {
            return @"SELECT [LUID], [_DIRTY], [StockAdjustmentDetailID], [Batch], [hhc], [ExpirationDate], [Quantity], [Damaged] FROM [_StockAdjustmentDetailBatchInfo]";
        }

        protected static string GetUpdateQuery()
        {
            return @"UPDATE [_StockAdjustmentDetailBatchInfo] SET [_DIRTY] = @Dirty, [hhc] = @IsHHC, [ExpirationDate] = @ExpirationDate, [Quantity] = @Quantity, [Damaged] = @Damaged WHERE [StockAdjustmentDetailID] = @StockAdjustmentDetailID AND [Batch] = @Batch";
        }

        protected static string GetInsertQuery()
        {
            return @"INSERT INTO [_StockAdjustmentDetailBatchInfo] ([_DIRTY], [StockAdjustmentDetailID], [Batch], [hhc], [ExpirationDate], [Quantity], [Damaged]) VALUES (@Dirty, @StockAdjustmentDetailID, @Batch, @IsHHC, @ExpirationDate, @Quantity, @Damaged)";
        }

        protected static string GetDeleteQuery()
        {
            return @"DELETE FROM [_StockAdjustmentDetailBatchInfo] WHERE [StockAdjustmentDetailID] = @StockAdjustmentDetailID AND [Batch] = @Batch";
        }

        /// <summary>
        /// Reads columns by position in GetSelectQuery order. Column [hhc] fills IsHHC, and a NULL
        /// ExpirationDate becomes a null DateTime?.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _stockAdjustmentDetailID = record.GetInt32(2);
            _batch = record.GetString(3);
            _isHHC = record.GetBoolean(4);
            _expirationDate = !record.IsDBNull(5) ? record.GetDateTime(5) : (DateTime?) null;
            _quantity = record.GetDecimal(6);
            _damaged = record.GetDecimal(7);
        }
    }

    /// <summary>
    /// Holds the batches of one detail. GetByName uses exact, case-sensitive equality and returns
    /// the first match or null.
    /// </summary>
    public class StockAdjustmentDetailBatchCollection : TaltedexBusinessObjectCollection<StockAdjustmentDetail, StockAdjustmentDetailBatch>,
        IDeepCloneable<StockAdjustmentDetailBatchCollection>
    {
        public StockAdjustmentDetailBatchCollection(StockAdjustmentDetail stockAdjustmentDetail) :
            base(stockAdjustmentDetail)
        {
        }

        public StockAdjustmentDetailBatchCollection(
            StockAdjustmentDetail stockAdjustmentDetail, BindingList<StockAdjustmentDetailBatch> batches):
            base(stockAdjustmentDetail, batches)
        {
        }

        protected override StockAdjustmentDetailBatch SaveItem(StockAdjustmentDetailBatch item)
        {
            return StockAdjustmentDetailBatch.Save(item);
        }

        public StockAdjustmentDetailBatch GetByName(string batch)
        {
            return this.FirstOrDefault(d => d.Batch == batch);
        }

        /// <summary>
        /// Keeps the same parent detail. StockAdjustmentDetail's copy constructor then calls
        /// SetParent to point the copy at the cloned detail.
        /// </summary>
        public StockAdjustmentDetailBatchCollection DeepClone()
        {
            return new StockAdjustmentDetailBatchCollection(
                _parent,
                InnerList.DeepClone() as BindingList<StockAdjustmentDetailBatch>);
        }
    }
}
