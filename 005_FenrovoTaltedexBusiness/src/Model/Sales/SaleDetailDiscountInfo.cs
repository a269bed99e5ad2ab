/*
 * Represents one discount line attached to a sale detail, stored in [_SaleDetailsDiscountInfo] and
 * keyed by the pair SaleDetailID plus DiscountID. New records are built from UDetailDiscountInfo
 * items through GenerateFrom and GenerateFor, which negate Value and Quantity for returns.
 * Unfinished records are read from [_UDetailsDiscountInfo], with UDetailID aliased to
 * SaleDetailID, and carry the IsUnfinished flag. Every setter follows one pattern: it writes only
 * when the value differs and OnPropertyChanging accepts it, then raises OnPropertyChanged. Save
 * hands the object to the database layer, and Initialize reads columns by position, so both select
 * queries must keep the same column order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	/// <summary>
	/// Acts as a child of SaleDetail, and the link to the parent is held only as the SaleDetailID
	/// value copied in SetParent.
	/// </summary>
	public class SaleDetailDiscountInfo : TaltedexBusinessObject<SaleDetailDiscountInfo>, IDatabaseObject, IChildBusinessObject<SaleDetail>
	{
		private int _saleDetailID;
		private int _discountID;
		/// <summary>
		/// A byte, so positions run from 0 to 255, and IsGlobal splits them at 100.
		/// </summary>
		private byte _position;
		private DiscountMarkOutMode _markOut;
		private decimal _percent;
		private decimal _value;
		/// <summary>
		/// Nullable, because Initialize turns a NULL column into null, while GenerateFor can set it
		/// to 0 explicitly.
		/// </summary>
		private Decimal? _quantity;
		private int _counter;

        /// <summary>
        /// Has no setter; only GetUnfinishedByUDetailID sets it, and the copy constructor carries
        /// it over to clones.
        /// </summary>
        private bool _isUnfinished;

		public const string SaleDetailIDProperty = "SaleDetailID";
		public const string DiscountIDProperty = "DiscountID";
		public const string PositionProperty = "Position";
		public const string MarkOutProperty = "MarkOut";
		public const string PercentProperty = "Percent";
		public const string ValueProperty = "Value";
        public const string QuantityProperty = "Quantity";
		public const string CounterProperty = "Counter";

		#region Constructors

		protected SaleDetailDiscountInfo()
        {
        }

		/// <summary>
		/// Used by CreateClone, and copies every field, including _isUnfinished. A new field must
		/// be added here too, or clones will lose its value.
		/// </summary>
		protected SaleDetailDiscountInfo( SaleDetailDiscountInfo instance )
			: base( instance )
		{
			_saleDetailID = instance._saleDetailID;
			_discountID = instance._discountID;
			_position = instance._position;
			_markOut = instance._markOut;
			_percent = instance._percent;
			_value = instance._value;
		    _quantity = instance._quantity;
			_counter = instance._counter;

		    _isUnfinished = instance._isUnfinished;
		}

		#endregion

		#region Properties

		public int SaleDetailID
		{
			get { return _saleDetailID; }
			set {
				// OnPropertyChanging takes the value by ref, so it can reject the change or
				// replace the value before it is stored.
				if (_saleDetailID != value &&
					OnPropertyChanging( SaleDetailIDProperty, ref value ))
				{
					_saleDetailID = value;

					OnPropertyChanged( SaleDetailIDProperty);
				}
            }
		}

		public int DiscountID
		{
			get { return _discountID; }
			set
			{
				if (_discountID != value &&
					OnPropertyChanging( DiscountIDProperty, ref value ))
				{
					_discountID = value;

					OnPropertyChanged( DiscountIDProperty);
				}
			}
		}

		public byte Position
		{
			get { return _position; }
			set {
				if( _position != value &&
					OnPropertyChanging( PositionProperty, ref value ) )
				{
					_position = value;

					OnPropertyChanged( PositionProperty );
				}
			}
		}

		public DiscountMarkOutMode MarkOut
		{
			get { return _markOut; }
			set {
				if( _markOut != value &&
					OnPropertyChanging( MarkOutProperty, ref value ) )
				{
					_markOut = value;

					OnPropertyChanged( MarkOutProperty );
				}
			}
		}

		public decimal Percent
		{
			get { return _percent; }
			set {
				if( _percent != value &&
					OnPropertyChanging( PercentProperty, ref value ) )
				{
					_percent = value;

					OnPropertyChanged( PercentProperty );
				}
			}
		}

		public decimal Value
		{
			get { return _value; }
			set {
				if( _value != value &&
					OnPropertyChanging( ValueProperty, ref value ) )
				{
					_value = value;

					OnPropertyChanged( ValueProperty );
				}
			}
		}

        public Decimal? Quantity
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

		public int Counter
		{
			get { return _counter; }
			set
			{
				if (_counter != value &&
					OnPropertyChanging( CounterProperty, ref value ))
				{
					_counter = value;

					OnPropertyChanged( CounterProperty);
				}
			}
		}

        #region Helper properties

		public bool IsGlobal
		{
            // Example: Position 100 counts as global and 101 does not.
            get { return Position <= 100; }
		}

		public bool IsUnfinished
		{
			get { return _isUnfinished; }
		}
		#endregion

		#endregion

		#region Implementation of IDeepCloneable

		protected override SaleDetailDiscountInfo CreateClone()
		{
			return new SaleDetailDiscountInfo( this );
		}
		#endregion

		/// <summary>
		/// Reads parent.ID directly, so a null parent throws a NullReferenceException.
		/// </summary>
		public void SetParent( SaleDetail parent )
		{
			SaleDetailID = parent.ID;
		}
		void IChildBusinessObject.SetParent( ITaltedexBusinessObject parent )
		{
			// The as-cast turns a parent of any other type into null, which then reaches SetParent
			// above.
			this.SetParent( parent as SaleDetail );
		}

		/// <summary>
		/// SaleDetailID is left at 0 here and is filled in later by SetParent. For a return, Value
		/// 12.50 and Quantity 2 become -12.50 and -2. A null Quantity stays null because the lifted
		/// multiplication yields null. Percent and Counter are never negated.
		/// </summary>
		public static SaleDetailDiscountInfo GenerateFrom(UDetailDiscountInfo uDiscountInfo, bool isReturn )
        {
            var result = new SaleDetailDiscountInfo
            {
				OriginalState = ObjectState.New,
				Dirty = true,
                DiscountID = uDiscountInfo.DiscountID,
                Position = uDiscountInfo.Position,
                MarkOut = uDiscountInfo.MarkOut,
                Percent = uDiscountInfo.Percent,
                Value = uDiscountInfo.Value * (isReturn ? -1 : 1),
                Quantity = uDiscountInfo.Quantity * (isReturn ? -1 : 1),
                Counter = uDiscountInfo.Counter,
			};

			return result;
        }

        /// <summary>
        /// An iterator, so nothing is generated until it is enumerated. Discounts are processed in
        /// ascending Position order, and a discount that matches neither branch yields nothing.
        /// </summary>
        public static IEnumerable<SaleDetailDiscountInfo> GenerateFor(SDetail sDetail, bool isReturn)
        {
            var udis = sDetail.GetDiscountsInfo();
            // When IsNullOrEmpty is true for the discount list, the sequence is empty.
            if (!udis.IsNullOrEmpty())
            {
                foreach (var uDiscountInfo in udis.OrderBy(x => x.Position))
                {
                    SaleDetailDiscountInfo saleDetailDiscountInfo = null;

                    if (!sDetail.IsGeneratedFromRebate)
                    {
                        saleDetailDiscountInfo = GenerateFrom(uDiscountInfo, isReturn);

                        // A rebate discount on a detail that already has a generated rebate is
                        // still emitted, but with zero amounts.
                        if (uDiscountInfo.MarkOut == DiscountMarkOutMode.Rebate && sDetail.HasGeneratedRebate)
                        {
                            // A chained assignment: Percent = 0 evaluates to 0, which is then
                            // stored in Value, so both end up 0.
                            saleDetailDiscountInfo.Value      = 
                            saleDetailDiscountInfo.Percent    = 0;
                            saleDetailDiscountInfo.Quantity   = 0;
                        }
                    }
                    else if (uDiscountInfo.MarkOut == DiscountMarkOutMode.Rebate)
                    {
                        saleDetailDiscountInfo = GenerateFrom(uDiscountInfo, isReturn);

                        saleDetailDiscountInfo.Percent = 1.0M;
                    }

                    if (saleDetailDiscountInfo != null)
                        yield return saleDetailDiscountInfo;
                }
            }
        }

        /// <summary>
        /// Supplies the base query helper with a factory for empty instances and the select query
        /// to filter.
        /// </summary>
        public static BindingList<SaleDetailDiscountInfo> GetByFilter( IFilterSpecification<SaleDetailDiscountInfo> filterSpecification )
		{
			return GetByFilter( filterSpecification, () => new SaleDetailDiscountInfo(), GetSelectQuery );
		}

		public static BindingList<SaleDetailDiscountInfo> GetBySaleDetailID( int saleDetailID )
		{
			return GetByFilter( PropertyEquals( SaleDetailIDProperty, saleDetailID ) );
		}

        /// <summary>
        /// Reads the reader itself instead of going through GetByFilter, so it can set
        /// _isUnfinished before Initialize runs. Initialize does not touch that flag.
        /// </summary>
        public static BindingList<SaleDetailDiscountInfo> GetUnfinishedByUDetailID(int uDetailID, bool isReturn)
        {
            int returnFactor = isReturn ? -1 : 1;
            BindingList<SaleDetailDiscountInfo> result = new BindingList<SaleDetailDiscountInfo>();

			// The WHERE clause names the table column UDetailID, not the alias SaleDetailID
			// produced in the select list.
			string selectQuery = $"{GetUnfinishedSelectQuery()} WHERE [UDetailID] = @uDetailID";

			using( var dataReader = DataContext.Database.ExecuteReader( selectQuery, DataContext.Database.CreateParameter( "uDetailID", DbType.Int32, uDetailID ) ) )
			{
				while( dataReader.Read() )
				{
					var instance = new SaleDetailDiscountInfo {_isUnfinished = true};
					instance.Initialize(dataReader);

				    if (isReturn)
				    {
				        // Writes the fields directly, so no change notifications fire. A null
				        // _quantity stays null after the multiplication.
				        instance._quantity    *= returnFactor;
				        instance._value       *= returnFactor;
				    }

					result.Add( instance);
				}
			}

            return result;
        }

		/// <summary>
		/// Returns the instance untouched when it is Unmodified. A deleted instance returns null
		/// after its row is removed, and any other state returns the same instance.
		/// </summary>
		public static SaleDetailDiscountInfo Save( SaleDetailDiscountInfo instance )
		{
			ObjectState initialState = instance.State;

			if( initialState != ObjectState.Unmodified )
			{
				// The two unique properties match the WHERE clauses of the update and delete
				// queries.
				DataContext.Database.SaveBusinessObject( instance, uniqueProperties: new[] { SaleDetailIDProperty, DiscountIDProperty } );

				if( initialState == ObjectState.Deleted )
				{
					return null;
				}
			}

			return instance;
		}

		#region SQL queries

		/// <summary>
		/// Column order matches the ordinals 0 to 8 that Initialize reads.
		/// </summary>
		private static string GetSelectQuery()
		{
			return "SELECT " +
						"[_DIRTY], " +
						"[SaleDetailID], " +
						"[DiscountID], " +
						"[Position], " +
						"[MarkOut], " +
						"[Percent], " +
						"[Value], " +
					    "[Quantity], " +
						"[Counter] " +
					"FROM [_SaleDetailsDiscountInfo]";
		}
		/// <summary>
		/// SaleDetailID and DiscountID appear only in the WHERE clause, so they locate the row and
		/// are never rewritten.
		/// </summary>
		private static string GetUpdateQuery()
		{
			return "UPDATE [_SaleDetailsDiscountInfo] " +
						"SET " +
							"[_DIRTY] = @Dirty, " +
							"[Position] = @Position, " +
							"[MarkOut] = @MarkOut, " +
							"[Percent] = @Percent, " +
							"[Value] = @Value, " +
							"[Quantity] = @Quantity, " +
							"[Counter] = @Counter " +
					"WHERE [SaleDetailID] = @SaleDetailID AND [DiscountID] = @DiscountID";
		}
		private static string GetInsertQuery()
		{
			return "INSERT INTO [_SaleDetailsDiscountInfo] " +
						"( " +
							"[_DIRTY], " +
							"[SaleDetailID], " +
							"[DiscountID], " +
							"[Position], " +
							"[MarkOut], " +
							"[Percent], " +
							"[Value], " +
							"[Quantity], " +
							"[Counter] " +
						") VALUES " +
						"( " +
							"@Dirty, " +
							"@SaleDetailID, " +
							"@DiscountID, " +
							"@Position, " +
							"@MarkOut, " +
							"@Percent, " +
							"@Value, " +
							"@Quantity, " +
							"@Counter " +
						")";
		}
		private static string GetDeleteQuery()
		{
			return "DELETE FROM [_SaleDetailsDiscountInfo] WHERE [SaleDetailID] = @SaleDetailID AND [DiscountID] = @DiscountID";
		}


        /// <summary>
        /// Aliases UDetailID to SaleDetailID and keeps the same column order, so the shared
        /// Initialize can read these rows.
        /// </summary>
        private static string GetUnfinishedSelectQuery()
        {
            return "SELECT " +
                        "[_DIRTY], " +
                        "[UDetailID] AS [SaleDetailID], " +
                        "[DiscountID], " +
                        "[Position], " +
                        "[MarkOut], " +
                        "[Percent], " +
                        "[Value], " +
                        "[Quantity], " +
                        "[Counter] " +
                    "FROM [_UDetailsDiscountInfo]";
        }

		#endregion

		protected override void Initialize( IDataRecord record )
		{
			_dirty = record.GetBoolean(0);
			_saleDetailID = record.GetInt32(1);
			_discountID = record.GetInt32(2);
			_position = record.GetByte(3);
			// MarkOut is stored as a byte and cast to the enum.
			_markOut = (DiscountMarkOutMode)record.GetByte(4);
			_percent = record.GetDecimal(5);
			_value = record.GetDecimal(6);
		    // Quantity, at ordinal 7, is the only column checked for NULL.
		    _quantity = record.IsDBNull(7) ? null : (Decimal?) record.GetDecimal(7);
			_counter = record.GetInt32(8);
		}

		string IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}
		string IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}
		string IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}
		string IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}
		/// <summary>
		/// Every name returned here has a matching case in GetParameterValue below.
		/// </summary>
		string[] IDatabaseObject.GetUpdateableProperties()
		{
			return new[]
            {
                DirtyProperty,
                SaleDetailIDProperty,
                DiscountIDProperty,
                PositionProperty,
                MarkOutProperty,
                PercentProperty,
                ValueProperty,
                QuantityProperty,
                CounterProperty
			};
		}
		/// <summary>
		/// Quantity can come back as null. Names without a case fall through to GetPropertyValue.
		/// </summary>
		object IDatabaseObject.GetParameterValue( string propertyName )
		{
			switch( propertyName )
			{
				case DirtyProperty:
					return Dirty;
				case SaleDetailIDProperty:
					return SaleDetailID;
				case DiscountIDProperty:
					return DiscountID;
				case PositionProperty:
					return Position;
				case MarkOutProperty:
					return MarkOut;
				case PercentProperty:
					return Percent;
				case ValueProperty:
					return Value;
                case QuantityProperty:
                    return Quantity;
				case CounterProperty:
					return Counter;
				default:
					return GetPropertyValue( propertyName );
			}
		}
	}
}
