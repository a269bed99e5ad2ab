/*
 * Holds one product's stock row from the _EmployeeProductsStock table: quantities, damaged
 * amounts, their R-prefixed counterparts and the base-to-upper unit factor. Rows come in through
 * GetByFilter, GetAll or GetByID, which run GetSelectQuery and fill fields by column position in
 * Initialize. Product info and the batch list are fetched on first access and cached in fields.
 * The batch list feeds the joined batch strings and the IStockItem add and remove methods. Save
 * writes only the named properties back, keyed by ProductID.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.DataAccess;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	public class EmployeeProductStock : NamedBusinessObject<EmployeeProductStock>, IStockItem
	{
		private string _code;
		private ProductType _productType;
		private int _measureUnitID;
		private int? _managementUnitID;
		private decimal _quantity;
		private decimal _damaged;
		private decimal _rquantity;
		private decimal _rdamaged;

		/// <summary>
		/// Filled on the first read of Product and reused after that.
		/// </summary>
		private ProductInfo _productInfo;
		/// <summary>
		/// Null until GetBatches is first called; once loaded, it is reused whatever options later
		/// calls pass.
		/// </summary>
		private IList<IStockBatchInfo> _batches;
		
		public const string CodeProperty = "Code";
		public const string MeasureUnitIDProperty = "MeasureUnitID";
		public const string ManagementUnitIDProperty = "ManagementUnitID";
		public const string ProductNameProperty = "ProductName";
		public const string QuantityProperty = "Quantity";
		public const string DamagedProperty = "Damaged";
		public const string RQuantityProperty = "RQuantity";
		public const string RDamagedProperty = "RDamaged";
		public const string AvailableProperty = "QuantityAvailable";
		public const string FormattedQuantityProperty = "FormattedQuantity";
		public const string FormattedDamagedProperty = "FormattedDamaged";

		/// <summary>
		/// Both factors default to 1, so ConversionFactor is 1 for objects not built from a record;
		/// Initialize overwrites them.
		/// </summary>
		private int _fromBaseQty = 1;

		private int _toUpperQty = 1;

		protected EmployeeProductStock()
		{
		}

		/// <summary>
		/// Used by CreateClone. Each batch is deep-cloned into a new list, so editing the copy's
		/// batches leaves the source's untouched. A null source list stays null, so the copy loads
		/// its own batches when first asked.
		/// </summary>
		protected EmployeeProductStock(EmployeeProductStock instance)
			: base(instance)
		{
			_code = instance._code;
			_productType = instance._productType;
			_measureUnitID = instance._measureUnitID;
			_managementUnitID = instance._managementUnitID;
			_quantity = instance._quantity;
			_damaged = instance._damaged;
			_rquantity = instance._rquantity;
			_rdamaged = instance._rdamaged;
			_fromBaseQty = instance._fromBaseQty;
			_toUpperQty = instance._toUpperQty;
			_productInfo = instance._productInfo;
			if (instance._batches != null)
			{
				_batches = new List<IStockBatchInfo>(instance._batches.Count);
				foreach (var item in instance._batches)
				{
					_batches.Add(item.DeepClone() as IStockBatchInfo);
				}
			}
		}

		#region Properties

		public IProductBO Product
		{
			// Looks the product up by ProductID, which is the same as ID. A null result is not
			// cached, so the lookup repeats on the next read.
			get { return _productInfo ?? (_productInfo = ProductInfo.GetByID(ProductID)); }
		}
		
		public override int ID
		{
			get { return base.ID; }
			// Initialize writes _id directly, so ID is fixed from the loaded row.
			set { throw new InvalidOperationException("Resources.Exceptions_CannotSetReadonlyProperty ID"); }
		}

		public int ProductID
		{
			get { return ID; }
		}

		public string Code
		{
			get { return _code; }
		}

		public override string Name
		{
			get { return base.Name; }
			// Name and ProductName both read base.Name and refuse writes; only Initialize sets
			// _name.
			set { Guard.ThrowReadOnlyProperty(NameProperty); }
		}

		public string ProductName
		{
			get { return base.Name; }
			set { Guard.ThrowReadOnlyProperty(NameProperty); }
		}

		public ProductType ProductType
		{
			get { return _productType; }
		}

		public int MeasureUnitID
		{
			get { return _measureUnitID; }
			protected set
			{
				// The field changes and PropertyChanged fires only when the value differs and
				// OnPropertyChanging returns true. Because value is passed by ref, what gets
				// stored is the value as it stands after that call.
				if (_measureUnitID != value &&
				    OnPropertyChanging(MeasureUnitIDProperty, ref value))
				{
					_measureUnitID = value;

					OnPropertyChanged(MeasureUnitIDProperty);
				}
			}
		}

		public MeasureUnitInfo MeasureUnit
		{
			// Looked up on every access; the result is not cached.
			get { return MeasureUnitInfo.GetByID(_measureUnitID); }
		}

		public int? ManagementUnitID
		{
			get { return _managementUnitID; }
			protected set
			{
				if (_managementUnitID != value && OnPropertyChanging(ManagementUnitIDProperty, ref value))
				{
					_managementUnitID = value;
					OnPropertyChanged(ManagementUnitIDProperty);
				}
			}
		}

		public decimal Quantity
		{
			get { return _quantity; }
			set
			{
				if (_quantity != value &&
				    OnPropertyChanging(QuantityProperty, ref value))
				{
					_quantity = value;

					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		public decimal QuantityAvailable
		{
			// For example, Quantity 10 and Damaged 2 give 8. Changing either property raises no
			// change notice for this one.
			get { return (_quantity - _damaged); }
		}

		public decimal Damaged
		{
			get { return _damaged; }
			set
			{
				if (_damaged != value &&
				    OnPropertyChanging(DamagedProperty, ref value))
				{
					_damaged = value;

					OnPropertyChanged(DamagedProperty);
				}
			}
		}

		public decimal RQuantity
		{
			get { return _rquantity; }
			set
			{
				if (_rquantity != value &&
				    OnPropertyChanging(RQuantityProperty, ref value))
				{
					_rquantity = value;

					OnPropertyChanged(RQuantityProperty);
				}
			}
		}

		public decimal RDamaged
		{
			get { return _rdamaged; }
			set
			{
				if (_rdamaged != value &&
				    OnPropertyChanging(RDamagedProperty, ref value))
				{
					_rdamaged = value;

					OnPropertyChanged(RDamagedProperty);
				}
			}
		}

		/// <summary>
		/// Gets the conversion factor between base and managment units.
		/// </summary>
		/// <value>The conversion factor.</value>
		public decimal ConversionFactor
		{
			// Converting to decimal first avoids integer division. For example, FromBaseQty 12 and
			// ToUpperQty 1 give 1/12 ≈ 0.0833. A zero _fromBaseQty throws DivideByZeroException.
			get { return Convert.ToDecimal(_toUpperQty) / _fromBaseQty; }
		}

		public string BatchNames
		{
			get
			{
				// GetBatches is called so that _batches is loaded before the next line reads it
				// directly.
				if (GetBatches() == null)
					return string.Empty;

				return string.Join(", ", _batches.Select(p => p.Batch));
			}
		}

		public string BatchExpirationDates
		{
			get
			{
				if (GetBatches() == null)
					return string.Empty;

				// A batch with no expiration date adds an empty entry, which keeps positions
				// aligned with BatchNames and BatchQuantities.
				return string.Join(", ", _batches.Select(p => (p.ExpirationDate != null ? Business.Common.Utilities.FormatShortDate((DateTime)p.ExpirationDate, false, false) : string.Empty)));
			}
		}

		public string BatchQuantities
		{
			get
			{
				if (GetBatches() == null)
					return string.Empty;

				return string.Join(", ", _batches.Select(p => Business.Common.Utilities.FormatQuantityValue(p.Quantity, MeasureUnit, false)));
			}
		}

		public string BatchFormatsInfo
		{
			get
			{
				if (GetBatches() == null)
					return string.Empty;

				// Each entry is batch, date and quantity joined by "-"; a missing date leaves two
				// dashes side by side.
				return string.Join(", ", _batches.Select(p => p.Batch + "-" +
					(p.ExpirationDate != null ? Business.Common.Utilities.FormatShortDate((DateTime)p.ExpirationDate, false, false) : string.Empty) + "-" +
					Business.Common.Utilities.FormatQuantityValue(p.Quantity, MeasureUnit, false)));
			}
		}
				#endregion

		public IEnumerable<IStockBatchInfo> GetBatches()
		{
			return GetBatches(StockUnloadOptions.All);
		}

		public IEnumerable<IStockBatchInfo> GetBatches(StockUnloadOptions options)
		{
			// The first call's options decide the cached list, so a later call with other options
			// gets the same list.
			return _batches ??
			       (_batches = EmployeeStockBatchInfo.GetByProductID(ProductID, options).Cast<IStockBatchInfo>().ToList());
		}

		void IStockItem.AddBatch(IStockBatchInfo batchInfo)
		{
			// The batch is added only when the cached sequence is an IList, which the list built
			// by GetBatches is.
			var batches = GetBatches() as IList<IStockBatchInfo>;
			batches?.Add(batchInfo);
		}

		void IStockItem.RemoveBatch(IStockBatchInfo batchInfo)
		{
			// Only EmployeeStockBatchInfo instances are handled; other batch types are ignored.
			var ownInfo = batchInfo as EmployeeStockBatchInfo;

			if (ownInfo != null)
			{
				var batches = GetBatches() as IList<IStockBatchInfo>;
				// Matches on ProductID and on batch name, compared case-insensitively under the
				// current culture. Only the first match is removed. Cast expects every cached
				// entry to be an EmployeeStockBatchInfo.
				var toRemove = batches?.Cast<EmployeeStockBatchInfo>().FirstOrDefault(b => b.ProductID == ownInfo.ProductID &&
					string.Compare(b.Batch, ownInfo.Batch, StringComparison.CurrentCultureIgnoreCase) == 0);

				if (toRemove != null)
				{
					batches.Remove(toRemove);
					// The object is marked modified only when a batch was actually removed.
					SetModified();
				}
			}
		}

		public int IndexNo { get; set; }


		protected override EmployeeProductStock CreateClone()
		{
			return new EmployeeProductStock(this);
		}

		#region BusinessObject Static Members

		public static BindingList<EmployeeProductStock> GetByID(int productID)
		{
			// Returns a list, filtered on the ID column, which holds the product ID.
			return GetByFilter(PropertyEquals("ID", productID));
		}

		public static BindingList<EmployeeProductStock> GetByFilter(IFilterSpecification<EmployeeProductStock> filterSpecification)
		{
			return GetByFilter(filterSpecification, () => new EmployeeProductStock(), GetSelectQuery);
		}

		public static BindingList<EmployeeProductStock> GetAll()
		{
			return GetByFilter(null, () => new EmployeeProductStock(), GetSelectQuery);
		}

		public static EmployeeProductStock CreateNew()
		{
			// Fields stay at their defaults, so the conversion factor is 1.
			return new EmployeeProductStock
			       {
				       OriginalState = ObjectState.New,
					   Dirty = true
			       };
		}

		public static void Save(EmployeeProductStock product, string propertyName)
		{
			Save(product, new[] {propertyName});
		}

		public static void Save(EmployeeProductStock product, params string[] propertyNames)
		{
			var parameters = new List<DbParameter> {DataContext.Database.CreateParameter("productID", DbType.Int32, product.ID)};
			var sets = new List<string>();

			foreach (var propertyName in propertyNames)
			{
				var descriptor = Properties[propertyName];
				if (descriptor != null)
				{
					sets.Add(string.Format("[{0}] = @{0}", propertyName));
					parameters.Add(DataContext.Database.CreateParameter(propertyName, DbTypeConverter.ToDbType(descriptor.PropertyType), product.GetPropertyValue(propertyName)));
				}
			}

			DataContext.Database.ExecuteNonQuery("UPDATE [_EmployeeProductsStock] SET " + string.Join(", ", sets.ToArray()) +
				" WHERE [ProductID] = @productID", parameters.ToArray());
		}

		#endregion
		#region BusinessObjectBase Members

		internal static string GetSelectQuery()
		{
			// The column order must match the ordinals that Initialize reads.
			const string query = "SELECT [ProductID], [ProductCode], [ProductType], [ProductName], " +
			                     "[MeasureUnitID], [ManagementUnitID], [Quantity], [Damaged], [RQuantity], [RDamaged], [FromBaseQty], [ToUpperQty] FROM [_EmployeeProductsStock]";

			return query;
		}

		/// <summary>
		/// Only ManagementUnitID may be NULL; a NULL in any other column throws. ProductType is
		/// stored as a byte.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			_id = record.GetInt32(0);
			_code = record.GetString(1);
			_productType = (ProductType) record.GetByte(2);
			_name = record.GetString(3);
			_measureUnitID = record.GetInt32(4);
			_managementUnitID = record.IsDBNull(5) ? null : (int?) record.GetInt32(5);
			_quantity = record.GetDecimal(6);
			_damaged = record.GetDecimal(7);
			_rquantity = record.GetDecimal(8);
			_rdamaged = record.GetDecimal(9);
			_fromBaseQty = record.GetInt32(10);
			_toUpperQty = record.GetInt32(11);
		}

		public static EmployeeProductStock CreateFromRecord(IDataRecord record)
		{
			var result = new EmployeeProductStock();
			result.Initialize(record);
			return result;
		}

		#endregion
	}
}
