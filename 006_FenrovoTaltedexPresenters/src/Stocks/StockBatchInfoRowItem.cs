/*
 * Wraps a stock batch business object as a bindable list row. Each setter writes through to the
 * wrapped object and raises a change notification. Selected, Quantity, Damaged, RQuantity and
 * RDamaged first pass the new value by ref to OnPropertyChanging, and only apply it when that
 * returns true. RQuantity and RDamaged are rounded to MeasureUnit.Precision, so MeasureUnit must
 * be assigned before either is read or written. A nested comparer orders rows by expiration date
 * and places rows without a date after dated ones when ascending.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Model.Stocks;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
	public class StockBatchInfoRowItem : RowItem<StockBatchInfoRowItem>, ISelectableObject
	{
		private bool _selected;

		public const string SelectedProperty = "Selected";
		public const string BatchProperty = "Batch";
		public const string ExpirationDateProperty = "ExpirationDate";
		public const string FormattedExpirationDateProperty = "FormattedExpirationDate";
		public const string QuantityProperty = "Quantity";
		public const string FormattedQuantityProperty = "FormattedQuantity";
		public const string DamagedProperty = "Damaged";
		public const string FormattedDamagedProperty = "FormattedDamaged";
		public const string FormattedAvailableProperty = "FormattedAvailable";
		public const string RQuantityProperty = "RQuantity";
		public const string RDamagedProperty = "RDamaged";
		public const int BatchMaxLegth = 25;

		public StockBatchInfoRowItem()
		{
		}

		public StockBatchInfoRowItem(IStockBatchInfo document)
			: base(document)
		{
		}

		/// <summary>
		/// Held on the row itself rather than on the wrapped business object, so it is not
		/// persisted with the batch.
		/// </summary>
		public bool Selected
		{
			get { return _selected; }
			set
			{
				if (_selected != value)
				{
					if (OnPropertyChanging(SelectedProperty, ref value))
					{
						_selected = value;
						OnPropertyChanged(SelectedProperty);
					}
				}
			}
		}

		public IStockBatchInfo StockBatchInfo
		{
			get { return BusinessObject as IStockBatchInfo; }
			set { BusinessObject = value; }
		}

		public string Batch
		{
			// Trimmed on read and on write, so the value shown and the value stored never carry
			// surrounding spaces.
			get { return Convert.ToString(StockBatchInfo.Batch).Trim(); }
			set
			{
				var batchNumber = Convert.ToString(value).Trim();

				// The comparison uses the trimmed text, so assigning " A1 " when "A1" is stored
				// raises no notification. Batch and ExpirationDate skip OnPropertyChanging, so
				// their changes cannot be refused.
				if (StockBatchInfo.Batch != batchNumber)
				{
					StockBatchInfo.Batch = batchNumber;
					OnPropertyChanged(BatchProperty);
				}
			}
		}

		public DateTime? ExpirationDate
		{
			get { return StockBatchInfo.ExpirationDate; }
			set
			{
				if (StockBatchInfo.ExpirationDate != value)
				{
					StockBatchInfo.ExpirationDate = value;
					OnPropertyChanged(ExpirationDateProperty);
				}
			}
		}

		public string FormattedExpirationDate
		{
			// A missing date formats as an empty string, not as a placeholder date.
			get { return ExpirationDate != null ? Utilities.FormatShortDate(ExpirationDate.Value, false) : string.Empty; }
		}

		public decimal Quantity
		{
			get { return StockBatchInfo.Quantity; }
			set
			{
				// Equal values return early, so OnPropertyChanging is only consulted for real
				// changes; it may also replace the value through the ref argument.
				if (Quantity != value)
				{
					if (OnPropertyChanging(QuantityProperty, ref value))
					{
						StockBatchInfo.Quantity = value;
						OnPropertyChanged(QuantityProperty);
					}
				}
			}
		}

		public decimal Damaged
		{
			get { return StockBatchInfo.Damaged; }
			set
			{
				if (Damaged != value)
				{
					if (OnPropertyChanging(DamagedProperty, ref value))
					{
						StockBatchInfo.Damaged = value;
						OnPropertyChanged(DamagedProperty);
					}
				}
			}
		}

		public decimal Available
		{
			// Not clamped: Quantity 10 and Damaged 3 give 7, but Damaged 12 against Quantity 10
			// gives -2.
			get { return Quantity - Damaged; }
		}

		public decimal RQuantity
		{
			get { return RoundQuantity(StockBatchInfo.RQuantity); }
			set
			{
				// Rounding happens before the comparison, so an input that rounds to the stored
				// value raises no change and is not written.
				var roundedBatch = RoundQuantity(value);

				if (RQuantity != roundedBatch)
				{
					if (OnPropertyChanging(RQuantityProperty, ref roundedBatch))
					{
						StockBatchInfo.RQuantity = roundedBatch;
						OnPropertyChanged(RQuantityProperty);
					}
				}
			}
		}

		public decimal RDamaged
		{
			get { return RoundQuantity(StockBatchInfo.RDamaged); }
			set
			{
				var roundedBatch = RoundQuantity(value);

				if (RDamaged != roundedBatch)
				{
					if (OnPropertyChanging(RDamagedProperty, ref roundedBatch))
					{
						StockBatchInfo.RDamaged = roundedBatch;
						OnPropertyChanged(RDamagedProperty);
					}
				}
			}
		}

		public string FormattedQuantity
		{
			// MeasureUnit may be null here; the last argument tells the formatter whether a unit
			// is available.
			get { return Utilities.FormatQuantityValue(Quantity, MeasureUnit, MeasureUnit != null); }
		}

		public string FormattedDamaged
		{
			get { return Utilities.FormatQuantityValue(Damaged, MeasureUnit, MeasureUnit != null); }
		}

		public string FormattedAvailable
		{
			get { return Utilities.FormatQuantityValue(Available, MeasureUnit, MeasureUnit != null); }
		}

		public IMeasureUnitBO MeasureUnit { get; set; }

		private decimal RoundQuantity(decimal quantity)
		{
			// Unlike the Formatted properties, this dereferences MeasureUnit directly, so it
			// throws when MeasureUnit is null.
			return MathHelper.Round(quantity, MeasureUnit.Precision);
		}

		public static bool CanBeDeleted(StockBatchInfoRowItem item)
		{
			// A row is deletable only when it exists, its batch is flagged IsHHC, its Quantity is
			// exactly zero and it is not yet synchronized.
			return item != null && item.StockBatchInfo.IsHHC && item.Quantity == decimal.Zero && item.StockBatchInfo.IsSynchronized == false;
		}

		public class ExpirationDateComparer : IComparer<StockBatchInfoRowItem>
		{
			private readonly SortDirection _direction;
			public ExpirationDateComparer() : this(SortDirection.Ascending) { }
			public ExpirationDateComparer(SortDirection direction)
			{
				_direction = direction;
			}

			public int Compare(StockBatchInfoRowItem x, StockBatchInfoRowItem y)
			{
				// Two rows without a date compare equal, whatever the sort direction.
				if (x.StockBatchInfo.ExpirationDate == null)
				{
					if (y.StockBatchInfo.ExpirationDate == null)
						return 0;
				}

				// At this point y has a date, so an undated x goes after y when ascending and
				// before y when descending.
				if (x.StockBatchInfo.ExpirationDate == null)
				{
					if (_direction == SortDirection.Ascending)
						return 1;
					else
						return -1;
				}

				if (y.StockBatchInfo.ExpirationDate == null)
				{
					if (_direction == SortDirection.Ascending)
						return -1;
					else
						return 1;
				}

				// Multiplying by -1 reverses the date order for descending sorts without a second
				// comparison path.
				return DateTime.Compare(x.StockBatchInfo.ExpirationDate.Value, y.StockBatchInfo.ExpirationDate.Value) * (_direction == SortDirection.Ascending ? 1 : -1);
			}
		}
	}
}
