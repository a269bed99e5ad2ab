/*
 * Maps rows of the [_StockRequestDetails] table to stock request line objects and groups them
 * under a parent StockRequest. Loading passes a factory and GetSelectQuery to the base loaders,
 * and Initialize fills each new object from the record by column position. Saving goes through
 * DataContext.Database.SaveBusinessObject, with the Provide* overrides supplying SQL text,
 * property names and parameter values, and then reloads the row by its ID.
 * StockRequestDetailCollection saves its items through the same Save method and can look up a line
 * by product.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;


namespace Fenrovo.Taltedex.Business.Model.Stocks
{
    [Serializable]
    public class StockRequestDetail : StockDocumentDetailBase<StockRequestDetail>, IChildBusinessObject<StockRequest>
    {
        private int _stockRequestID;

        public const string StockRequestIDProperty = "StockRequestID";


        /// <summary>
        /// Protected so that instances come only from CreateNew or from the loader factories, which
        /// pass () =&gt; new StockRequestDetail().
        /// </summary>
        protected StockRequestDetail() { }

        public int StockRequestID
        {
            get { return _stockRequestID; }
            set
            {
                // The equality check means assigning the current value raises no changing or
                // changed notification.
                if (_stockRequestID != value)
                {
                    // The value is passed by ref, so OnPropertyChanging may replace it before it
                    // is stored; when it returns false, the field and the notifications are both
                    // skipped.
                    if (OnPropertyChanging(StockRequestIDProperty, ref value))
                    {
                        _stockRequestID = value;
                        OnPropertyChanged(StockRequestIDProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Makes StockRequestID serve as the generic document ID, so writes through StockDocumentID
        /// also go through the StockRequestID setter and its notifications.
        /// </summary>
        public override int StockDocumentID
        {
            get { return this.StockRequestID; }
            internal set { this.StockRequestID = value; }
        }

        /// <summary>
        /// Requires Product to be a ProductInfo, because the as cast is dereferenced directly.
        /// </summary>
        public int? ManagementUnitID { get { return (Product as ProductInfo).ManagementUnitID; } }


        public static StockRequestDetail CreateNew()
        {
            // Marked NewUnsaved and dirty, so Save does not take its early return for
            // OriginalNotModified objects.
            return new StockRequestDetail
            {
                OriginalState = ObjectState.NewUnsaved,
                Dirty = true
            };
        }

        public static StockRequestDetail CreateNew(
            IStockItem stockItem)
        {
            // Copies the product, the unit taken from the item's product, and the item's RQuantity
            // and RDamaged values into a new unsaved line.
            return new StockRequestDetail
            {
                OriginalState = ObjectState.NewUnsaved,
                Dirty = true,
                ProductID = stockItem.ProductID,
                MeasureUnitID = stockItem.Product.MeasureUnitID,
                Quantity = stockItem.RQuantity,
                Damaged = stockItem.RDamaged
            };
        }

        public static StockRequestDetail GetByID(int id)
        {
            // Passes the factory and GetSelectQuery to the base loader, which builds the instance
            // and fills it through Initialize.
            return GetByID(id, () => new StockRequestDetail(), GetSelectQuery);
        }

        /// <summary>
        /// Gets a collection of StockRequestDetail instances filtered by StockRequestID.
        /// </summary>
        /// <param name="stockDocumentID">The StockRequestID by which to filter the collection.</param>
        /// <returns>StockRequestDetail BindingList collection</returns>
        public static BindingList<StockRequestDetail> GetByStockDocumentID(int stockDocumentID)
        {
            // Gives the same result as GetByStockRequestID; both filter on StockRequestIDProperty.
            return GetByFilter(BusinessObjectBase<StockRequestDetail>.PropertyEquals(StockRequestIDProperty, stockDocumentID));
        }

        /// <summary>
        /// Gets a collection of StockRequestDetail instances filtered by the specified filter specification.
        /// </summary>
        /// <returns>StockRequestDetail BindingList collection</returns>
        public static BindingList<StockRequestDetail> GetByFilter(
            IFilterSpecification<StockRequestDetail> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new StockRequestDetail(), GetSelectQuery);
        }

        /// <summary>
        /// Gets a collection of all existing stock request details.
        /// </summary>
        /// <returns>StockRequestDetail BindingList collection</returns>
        public static BindingList<StockRequestDetail> GetAll()
        {
            // Passes a null filter, which the summary above treats as returning every detail row.
            return GetByFilter(null, () => new StockRequestDetail(), GetSelectQuery);
        }

        /// <summary>
        /// Gets a collection of StockRequestDetail instances filtered by StockRequestID.
        /// </summary>
        /// <param name="stockRequestID">The StockRequestID by which to filter the collection.</param>
        /// <returns>StockRequestDetail BindingList collection</returns>
        public static BindingList<StockRequestDetail> GetByStockRequestID(int stockRequestID)
        {
            return GetByFilter(BusinessObjectBase<StockRequestDetail>.PropertyEquals(StockRequestIDProperty, stockRequestID));
        }

        /// <summary>
        /// Saves the specified instance.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>StockRequestDetail</returns>
        public static StockRequestDetail Save(StockRequestDetail instance)
        {
            // An unmodified instance is returned as it is, without a database round trip.
            if (instance.State == ObjectState.OriginalNotModified) return instance;
            // GetNextValue is passed as a delegate, not called here, so SaveBusinessObject decides
            // whether to draw a new ID from the counter.
            var id = DataContext.Database.SaveBusinessObject(instance, DbCounter.Current.GetNextValue);
            // On success the row is read back by ID, so the caller gets a fresh instance rather
            // than the one passed in; with no ID the result is null.
            return id.HasValue ? GetByID(id.Value) : null;
        }

        /// <summary>
        /// Gets the select query.
        /// </summary>
        /// <returns>The query</returns>
        private static string GetSelectQuery()
        {
            // Column order must match the ordinals in Initialize (LUID 0 through Quantity 6); a
            // column added here has to be read there at the next index.
            return
                "SELECT" +
                " [LUID], [_DIRTY], [ID]" +
                ", [StockRequestID], [ProductID], [MeasureUnitID], [Quantity] " +
                "FROM [_StockRequestDetails]";
        }

        private static string GetUpdateQuery()
        {
            // ID appears only in the WHERE clause, so an update never changes a row's key.
            return
                "UPDATE [_StockRequestDetails] SET " +
	                "[_DIRTY] = @Dirty" +
	                ", [StockRequestID] = @StockRequestID, [ProductID] = @ProductID, [MeasureUnitID] = @MeasureUnitID" +
	                ", [Quantity] = @Quantity " +
                "WHERE [ID] = @ID";
        }

        private static string GetInsertQuery()
        {
            // ID is inserted explicitly as a parameter, so the key comes from the caller's side
            // and not from the table.
            return
                "INSERT INTO [_StockRequestDetails] (" +
                    "[_DIRTY]" +
                    ", [ID], [StockRequestID], [ProductID], [MeasureUnitID], [Quantity]" +
                ") VALUES (" +
                    "@Dirty" +
                    ", @ID, @StockRequestID, @ProductID, @MeasureUnitID, @Quantity" +
                ")";
        }

        protected static string GetDeleteQuery()
        {
            return
                "DELETE FROM [_StockRequestDetails] WHERE [ID] = @ID";
        }

        /// <summary>
        /// Assigns backing fields directly, so loading StockRequestID raises none of its setter's
        /// notifications; the Get* calls also require every column to be non-null.
        /// </summary>
        protected override void Initialize(IDataRecord record)
        {
            this._luid = record.GetInt32(0);
            this._dirty = record.GetBoolean(1);

            this._id = record.GetInt32(2);
            this._stockRequestID = record.GetInt32(3);
            this._productID = record.GetInt32(4);
            this._measureUnitID = record.GetInt32(5);
            this._quantity = record.GetDecimal(6);
        }

        #region IChildBusinessObject

        void IChildBusinessObject<StockRequest>.SetParent(StockRequest parent)
        {
            // Copies the parent's current ID, so it should be called once the parent has its ID.
            this.StockRequestID = parent.ID;
        }

        #endregion IChildBusinessObject


        #region StockDocumentDetail<StockRequestDetail> implementation

        public override IEnumerable<IStockBatchInfo> GetBatches()
        {
            return null;
        }

        public override IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options)
        {
            return null;
        }

        public override void AddBatch(IStockBatchInfo batchInfo)
        {
        }

        public override void RemoveBatch(IStockBatchInfo batchInfo)
        {
        }

        #endregion StockDocumentDetail<StockRequestDetail> implementation


        #region TaltedexBusinessObject implementation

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
            // Lists the names ProvideParameterValue answers for; "ID" is a literal because this
            // class declares no constant for it.
            return new string[]
            {
                DirtyProperty,
                "ID",
                StockRequestIDProperty, ProductIDProperty, MeasureUnitIDProperty, QuantityProperty
            };
        }

        protected override object ProvideParameterValue(string propertyName)
        {
            // For example, StockRequestIDProperty returns the StockRequestID value bound to
            // @StockRequestID, and "ID" returns base.ID.
            switch (propertyName)
            {
                case DirtyProperty: return Dirty;
                case "ID": return base.ID;
                case StockRequestIDProperty: return StockRequestID;
                case ProductIDProperty: return ProductID;
                case MeasureUnitIDProperty: return MeasureUnitID;
                case QuantityProperty: return Quantity;
                // Any name not listed here is resolved by the base implementation.
                default: return base.ProvideParameterValue(propertyName);
            }
        }

        #endregion TaltedexBusinessObject implementation

    }

    [Serializable]
    public class StockRequestDetailCollection : TaltedexBusinessObjectCollection<StockRequest, StockRequestDetail>
    {

        /// <summary>
        /// Both constructors tie the collection to its parent request; the second also starts it
        /// with an already loaded list.
        /// </summary>
        public StockRequestDetailCollection(StockRequest stockRequest) : base(stockRequest) { }

        public StockRequestDetailCollection(StockRequest stockRequest, BindingList<StockRequestDetail> details) : base(stockRequest, details) { }

        #region Public methods

        #region DataBinding

        protected override StockRequestDetail SaveItem(StockRequestDetail item)
        {
            // The result may be null, or a reloaded instance that is not the item passed in.
            return StockRequestDetail.Save(item);
        }

        #endregion DataBinding


        public StockRequestDetail GetByProductID(int productID)
        {
            // Returns only the first line for that product, or null when there is none; later
            // duplicates are not seen.
            return this.FirstOrDefault(d => d.ProductID == productID);
        }

        #endregion Public methods


        #region IDeepCloneable

        public new StockRequestDetailCollection DeepClone()
        {
            // The inner list is deep-cloned, but the clone keeps the same parent reference; if the
            // clone is not a BindingList, the as cast passes null to the constructor.
            return new StockRequestDetailCollection(_parent, InnerList.DeepClone() as BindingList<StockRequestDetail>);
        }

        #endregion IDeepCloneable

    }
}
