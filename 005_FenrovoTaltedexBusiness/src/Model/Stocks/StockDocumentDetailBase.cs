/*
 * Holds the shared state of a stock document line: product, measure unit, quantity and damaged
 * amount, with change-tracked setters, a cached product lookup and the IDatabaseObject contract.
 * The explicit interface members forward to protected abstract Provide methods, so each concrete
 * line type supplies its own SQL and updateable property list, while parameter values for the
 * common fields are resolved here. SetParent copies the owning document's ID into StockDocumentID,
 * which subclasses implement. T is the concrete subclass, which lets the copy constructor read the
 * other instance's protected fields.
 */
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	public abstract class StockDocumentDetailBase<T> : TaltedexBusinessObject<T>, IStockDocumentDetail, IChildBusinessObject, IDatabaseObject
		where T : StockDocumentDetailBase<T>
	{
		protected int _productID;
		protected int _measureUnitID;
		protected decimal _quantity;
		protected decimal _damaged;

		/// <summary>
		/// Cache for Product. It is cleared whenever ProductID changes, so the next read fetches
		/// the matching product.
		/// </summary>
		protected IProductBO _productInfo;

		public const string ProductIDProperty = "ProductID";
		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public const string QuantityProperty = "Quantity";
		public const string DamagedProperty = "Damaged";

		public abstract int StockDocumentID { get; internal set; }

		public abstract System.Collections.Generic.IEnumerable<IStockBatchInfo> GetBatches();

		public abstract System.Collections.Generic.IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options);

		public abstract void AddBatch(IStockBatchInfo batchInfo);

		public abstract void RemoveBatch(IStockBatchInfo batchInfo);

		protected StockDocumentDetailBase()
		{}

		/// <summary>
		/// Copies field by field from another instance. RQuantity and RDamaged are auto-properties
		/// and are not copied here.
		/// </summary>
		protected StockDocumentDetailBase(T instance) : base(instance)
		{
			_productID = instance._productID;
			_measureUnitID = instance._measureUnitID;
			_quantity = instance._quantity;
			_damaged = instance._damaged;

			_productInfo = instance._productInfo;
		}

		public virtual int ProductID
		{
			get { return _productID; }
			protected set
			{
				// Each setter follows the same pattern. An equal value is ignored.
				// OnPropertyChanging may veto the change by returning false or replace the value
				// through the ref argument. Only then is the field stored and the change
				// announced.
				if (_productID != value && OnPropertyChanging(ProductIDProperty, ref value))
				{
					_productID = value;
					OnPropertyChanged(ProductIDProperty);
					// Dropped after the notification so that the next Product read loads the
					// product for the new ID.
					_productInfo = null;
				}
			}
		}

		public virtual int MeasureUnitID
		{
			get { return _measureUnitID; }
			protected set
			{
				if (_measureUnitID != value && OnPropertyChanging(MeasureUnitIDProperty, ref value))
				{
					_measureUnitID = value;
					OnPropertyChanged(MeasureUnitIDProperty);
				}
			}
		}

		public virtual decimal Quantity
		{
			get { return _quantity; }
			set
			{
				if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
				{
					_quantity = value;
					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		public virtual decimal Damaged
		{
			get { return _damaged; }
			set
			{
				if (_damaged != value && OnPropertyChanging(DamagedProperty, ref value))
				{
					_damaged = value;
					OnPropertyChanged(DamagedProperty);
				}
			}
		}

		public virtual IProductBO Product
		{
			// Lazy load: the first read calls ProductInfo.GetByID(ProductID) and keeps the result.
			// A null result is looked up again on the next read, because ?? sees null again.
			get { return _productInfo ?? (_productInfo = ProductInfo.GetByID(ProductID)); }
		}

		public virtual decimal RQuantity { get; set; }

		public virtual decimal RDamaged { get; set; }

		public MeasureUnitInfo MeasureUnit
		{
			// Not cached: every read performs a new lookup by MeasureUnitID.
			get{ return MeasureUnitInfo.GetByID(MeasureUnitID);}
		}

		protected virtual object ProvideParameterValue(string propertyName)
		{
			// Maps a query parameter name to the current value. Names outside this list fall
			// through to the base GetPropertyValue.
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case ProductIDProperty:
					return ProductID;
				case MeasureUnitIDProperty:
					return MeasureUnitID;
				case QuantityProperty:
					return Quantity;
				case DamagedProperty:
					return Damaged;
				default:
					return base.GetPropertyValue(propertyName);
			}
		}

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			// Runs when the line is attached to a document and gives it the parent's ID as its
			// link to that document.
			StockDocumentID = parent.ID;
		}

		protected abstract string ProvideSelectQuery();

		protected abstract string ProvideUpdateQuery();

		protected abstract string ProvideInsertQuery();

		protected abstract string ProvideDeleteQuery();

		protected abstract string[] ProvideUpdateableProperties();

		string IDatabaseObject.GetSelectQuery()
		{
			return ProvideSelectQuery();
		}

		string IDatabaseObject.GetUpdateQuery()
		{
			return ProvideUpdateQuery();
		}

		string IDatabaseObject.GetInsertQuery()
		{
			return ProvideInsertQuery();
		}

		string IDatabaseObject.GetDeleteQuery()
		{
			return ProvideDeleteQuery();
		}

		object IDatabaseObject.GetParameterValue(string propertyName)
		{
			return ProvideParameterValue(propertyName);
		}

		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return ProvideUpdateableProperties();
		}
	}
}
