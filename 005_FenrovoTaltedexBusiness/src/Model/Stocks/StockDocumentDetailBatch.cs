/*
 * Base for a batch entry under a stock document line: batch code, optional expiration date,
 * quantity, damaged amount and an IsHHC flag, each with a change-tracked setter. The batch code
 * serves as the string identity through IIdentityObject<string>.ID. It is the only validated
 * field: it is required and limited to BatchMaxLength characters. As in the detail base, the
 * IDatabaseObject members forward to protected abstract Provide methods supplied by the concrete
 * type. SetParent stores the owning line's ID in StockDocumentDetailID.
 */
using System;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Synchronization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Properties;

namespace Fenrovo.Taltedex.Business.Model.Stocks
{
	public abstract class StockDocumentDetailBatch<T> : TaltedexBusinessObject<T>, IStockBatchInfo, IChildBusinessObject, IDatabaseObject
		where T : StockDocumentDetailBatch<T>
	{
		protected string _batch;
		protected DateTime? _expirationDate;
		protected decimal _quantity;
		protected decimal _damaged;
		protected bool _isHHC;

		public const string BatchProperty = "Batch";
		public const string ExpirationDateProperty = "ExpirationDate";
		public const string QuantityProperty = "Quantity";
		public const string DamagedProperty = "Damaged";
		public const string IsHHCProperty = "IsHHC";
		/// <summary>
		/// Upper bound checked by the Batch setter. Longer codes are still stored but are flagged
		/// with a property error.
		/// </summary>
		public const int BatchMaxLength = 75;

		public abstract int StockDocumentDetailID { get; internal set; }

		protected StockDocumentDetailBatch()
		{}

		/// <summary>
		/// Unlike the detail base copy constructor, this one also carries over RQuantity and
		/// RDamaged.
		/// </summary>
		protected StockDocumentDetailBatch(T instance) : base(instance)
		{
			_batch = instance._batch;
			_expirationDate = instance._expirationDate;
			_quantity = instance._quantity;
			_damaged = instance._damaged;
			_isHHC = instance._isHHC;
			RQuantity = instance.RQuantity;
			RDamaged = instance.RDamaged;
		}

		public string Batch
		{
			get { return _batch; }
			set
			{
				// Validation runs after the value is stored, so an invalid code is kept and only
				// marked through SetPropertyError. An empty message clears any earlier error. For
				// example, an 80-character code sets the length error, null or empty sets the
				// mandatory error, and a 10-character code clears both.
				if (_batch != value && OnPropertyChanging(BatchProperty, ref value))
				{
					_batch = value;
					if (String.IsNullOrEmpty(_batch))
					{
						SetPropertyError(BatchProperty,
						                 string.Format(Resources.BusinessObject_MandatoryProperty,
						                               GetFriendlyName(BatchProperty)));
					}
					else if (_batch.Length > BatchMaxLength)
					{
						SetPropertyError(BatchProperty,
						                 string.Format(Resources.BusinessObject_InvalidPropertyLength,
						                               GetFriendlyName(BatchProperty),
						                               BatchMaxLength));
					}
					else
					{
						SetPropertyError(BatchProperty, string.Empty);
					}
					OnPropertyChanged(BatchProperty);
				}
			}
		}

		public DateTime? ExpirationDate
		{
			get { return _expirationDate; }
			set
			{
				// This is a nullable comparison. A change from null to a date, or from a date to
				// null, counts as a change; two nulls do not.
				if (_expirationDate != value && OnPropertyChanging(ExpirationDateProperty, ref value))
				{
					_expirationDate = value;
					OnPropertyChanged(ExpirationDateProperty);
				}
			}
		}

		public decimal Quantity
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

		public decimal Damaged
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

		public bool IsHHC
		{
			get { return _isHHC; }
			set
			{
				if (_isHHC != value && OnPropertyChanging(IsHHCProperty, ref value))
				{
					_isHHC = value;
					OnPropertyChanged(IsHHCProperty);
				}
			}
		}

		public decimal RQuantity { get; set; }

		public decimal RDamaged { get; set; }

		string IIdentityObject<string>.ID
		{
			// The batch code doubles as the identity. Two batches with the same code share an ID,
			// and a null Batch gives a null ID.
			get { return Batch; }
		}

		protected virtual object ProvideParameterValue(string propertyName)
		{
			// RQuantity and RDamaged have no case here, so like any other unlisted name they fall
			// through to the base GetPropertyValue.
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case BatchProperty:
					return Batch;
				case ExpirationDateProperty:
					return ExpirationDate;
				case QuantityProperty:
					return Quantity;
				case DamagedProperty:
					return Damaged;
				case IsHHCProperty:
					return IsHHC;
				default:
					return base.GetPropertyValue(propertyName);
			}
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

		void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
		{
			// Called when the batch is attached to a line, linking it to that line by the line's
			// ID.
			StockDocumentDetailID = parent.ID;
		}
	}
}
