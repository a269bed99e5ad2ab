/*
 * Links one sale detail to a promotion condition it met, with a value, a quantity, a mark-out mode
 * and a counter, stored in _SaleDetailConditionLinks. Instances come from three places:
 * GenerateFrom copies a UDetailPromotionConditionLink into a new dirty object, GetBySaleDetailID
 * reads the saved row, and GetUnfinishedByUDetailID reads from _UDetailPromotionConditionLinks.
 * For return sales, both GenerateFrom and GetUnfinishedByUDetailID flip the sign of value and
 * quantity. Save passes the object to SaveBusinessObject, which picks its SQL through the
 * IDatabaseObject members and binds parameters through GetParameterValue. Because the update and
 * delete queries key only on SaleDetailID, each sale detail holds at most one link row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Business.Model.Sales
{
	public class SaleDetailPromotionConditionLink : TaltedexBusinessObject<SaleDetailPromotionConditionLink>, IDatabaseObject
	{
		private int _saleDetailID;
		private int _promotionID;
		private int _promotionConditionID;
		private decimal _value;
		private decimal _quantity;
		private DiscountMarkOutMode _markOut;
		private int _counter;
		private bool _isUnfinished;

		public const String SaleDetailIDProperty = "SaleDetailID";
		public const String PromotionIDProperty = "PromotionID";
		public const String PromotionConditionIDProperty = "PromotionConditionID";
		public const String ValueProperty = "Value";
		public const String QuantityProperty = "Quantity";
		public const String MarkOutProperty = "MarkOut";
		public const String CounterProperty = "Counter";
		
		protected SaleDetailPromotionConditionLink()
		{

		}
		/// <summary>
		/// CreateClone uses this copy constructor. It copies every field, including the
		/// _isUnfinished flag, which has no setter.
		/// </summary>
		protected SaleDetailPromotionConditionLink(SaleDetailPromotionConditionLink instance)
			: base(instance)
		{

			_saleDetailID = instance._saleDetailID;
			_promotionID = instance._promotionID;
			_promotionConditionID = instance._promotionConditionID;
			_value = instance._value;
			_quantity = instance._quantity;
			_markOut = instance._markOut;
			_counter = instance._counter;
			_isUnfinished = instance._isUnfinished;
		}

		public int SaleDetailID
		{
			get
			{
				return this._saleDetailID;
			}
			internal set
			{
				int newValue = value;
				// This change pattern repeats in every setter. An equal value does nothing.
				// OnPropertyChanging can veto the change or replace newValue through ref. The
				// changed event fires only after the field is stored.
				if (this._saleDetailID != newValue && OnPropertyChanging(SaleDetailIDProperty, ref newValue))
				{
					this._saleDetailID = newValue;
					OnPropertyChanged(SaleDetailIDProperty);
				}
			}
		}

		public int PromotionID
		{
			get
			{
				return this._promotionID;
			}
			protected set
			{
				int newValue = value;
				if (this._promotionID != newValue && OnPropertyChanging(PromotionIDProperty, ref newValue))
				{
					this._promotionID = newValue;
					OnPropertyChanged(PromotionIDProperty);
				}
			}
		}

		public int PromotionConditionID
		{
			get
			{
				return this._promotionConditionID;
			}
			protected set
			{
				int newValue = value;
				if (this._promotionConditionID != newValue && OnPropertyChanging(PromotionConditionIDProperty, ref newValue))
				{
					this._promotionConditionID = newValue;
					OnPropertyChanged(PromotionConditionIDProperty);
				}
			}
		}

		public decimal Value
		{
			get
			{
				return this._value;
			}
			protected set
			{
				decimal newValue = value;
				if (this._value != newValue && OnPropertyChanging(ValueProperty, ref newValue))
				{
					this._value = newValue;
					OnPropertyChanged(ValueProperty);
				}
			}
		}

		public decimal Quantity
		{
			get
			{
				return this._quantity;
			}
			protected set
			{
				decimal newValue = value;
				if (this._quantity != newValue && OnPropertyChanging(QuantityProperty, ref newValue))
				{
					this._quantity = newValue;
					OnPropertyChanged(QuantityProperty);
				}
			}
		}

		public DiscountMarkOutMode MarkOut
		{
			get
			{
				return this._markOut;
			}
			protected set
			{
				DiscountMarkOutMode newValue = value;
				if (this._markOut != newValue && OnPropertyChanging(MarkOutProperty, ref newValue))
				{
					this._markOut = newValue;
					OnPropertyChanged(MarkOutProperty);
				}
			}
		}

		public int Counter
		{
			get
			{
				return this._counter;
			}
			protected set
			{
				int newValue = value;
				if (this._counter != newValue && OnPropertyChanging(CounterProperty, ref newValue))
				{
					this._counter = newValue;
					OnPropertyChanged(CounterProperty);
				}
			}
		}

		public bool IsUnfinished
		{
			get { return this._isUnfinished; }
		}

		protected override SaleDetailPromotionConditionLink CreateClone()
		{
			return new SaleDetailPromotionConditionLink(this);
		}

		/// <summary>
		/// Builds a new, dirty object marked New. The object initializer goes through the protected
		/// setters, so change notifications fire. SaleDetailID is not set here and stays 0 until it
		/// is assigned through the internal setter. For a return, a source Value of 12.50 becomes
		/// -12.50 and a Quantity of 2 becomes -2.
		/// </summary>
		public static SaleDetailPromotionConditionLink GenerateFrom(UDetailPromotionConditionLink uPromotionConditionLink, bool isReturn)
		{
			var uLink = uPromotionConditionLink as UDetailPromotionConditionLink;
			var instance = new SaleDetailPromotionConditionLink
							{
								OriginalState = ObjectState.New,
								Dirty = true,
								PromotionID = uLink.PromotionID,
								PromotionConditionID = uLink.PromotionConditionID,
								Value = uLink.Value * (isReturn ? -1 : 1),
								Quantity = uLink.Quantity * (isReturn ? -1 : 1),
								MarkOut = uLink.MarkOut,
								Counter = uLink.Counter
							};

			return instance;
		}

		public static SaleDetailPromotionConditionLink GetBySaleDetailID(int saleDetailID)
		{
			var filterSpecification = PropertyEquals(SaleDetailIDProperty, saleDetailID);
			// FirstOrDefault returns null when no row matches. If several rows match, it takes the
			// first.
			return GetByFilter(filterSpecification, () => new SaleDetailPromotionConditionLink(), GetSelectQuery)
					.FirstOrDefault();
		}

		public static SaleDetailPromotionConditionLink GetUnfinishedByUDetailID(int uDetailID, bool isReturn)
		{
			SaleDetailPromotionConditionLink item = null;
			// The ID is passed as a parameter, not concatenated into the SQL text.
			string query = String.Concat(GetUnfinishedSelectQuery(), " WHERE [UDetailID] = @uDetailID");

			using (IDataReader reader = DataContext.Database.ExecuteReader(query, DataContext.Database.CreateParameter("uDetailID", DbType.Int32, uDetailID)))
				if (reader.Read())
				{
					// _isUnfinished is set before Initialize runs, and Initialize never touches
					// it. Only the first row read is used, and the method returns null when no row
					// exists.
					item = new SaleDetailPromotionConditionLink { _isUnfinished = true };
					item.Initialize(reader);
					if (isReturn)
					{
						// The sign flip writes the fields directly and skips the setters. No
						// change events fire, and Dirty keeps the value read from the row.
						item._quantity *= -1;
						item._value *= -1;
					}
				}

			return item;
		}

		/// <summary>
		/// A Clean object is returned untouched with no database call. After saving, a Deleted
		/// object yields null so the caller can drop it. New or modified objects are returned as
		/// the same instance.
		/// </summary>
		public static SaleDetailPromotionConditionLink Save(SaleDetailPromotionConditionLink instance)
		{
			ObjectState originalState = instance.State;
			if (originalState == ObjectState.Clean)
				return instance;

			// SaleDetailID is the column the update and delete queries filter on, and its property
			// name is what is passed here.
			DataContext.Database.SaveBusinessObject(instance, null, SaleDetailIDProperty);
			return originalState != ObjectState.Deleted ? instance : null;
		}

		private static String GetSelectQuery()
		{
			return "SELECT [_DIRTY], [SaleDetailID], [PromotionID], [PromotionConditionID], [Value], [Quantity], [MarkOut], [Counter] FROM [_SaleDetailConditionLinks]";
		}

		private static String GetUpdateQuery()
		{
			// SaleDetailID is only in the WHERE clause. Every other column is rewritten on each
			// update.
			return "UPDATE [_SaleDetailConditionLinks] " +
					"SET [_DIRTY] = @Dirty, " +
					"[PromotionID] = @PromotionID, " +
					"[PromotionConditionID] = @PromotionConditionID, " +
					"[Value] = @Value, " +
					"[Quantity] = @Quantity, " +
					"[MarkOut] = @MarkOut, " +
					"[Counter] = @Counter " +
				"WHERE [SaleDetailID] = @SaleDetailID";
		}

		private static String GetInsertQuery()
		{
			return "INSERT INTO [_SaleDetailConditionLinks] ([_DIRTY], [SaleDetailID], [PromotionID], [PromotionConditionID], [Value], [Quantity], [MarkOut], [Counter]) " +
					"VALUES (@Dirty, @SaleDetailID, @PromotionID, @PromotionConditionID, @Value, @Quantity, @MarkOut, @Counter)";
		}

		private static String GetDeleteQuery()
		{
			return "DELETE FROM [_SaleDetailConditionLinks] WHERE [SaleDetailID] = @SaleDetailID";
		}

		private static String GetUnfinishedSelectQuery()
		{
			// Aliasing UDetailID as SaleDetailID keeps the column positions the same as
			// GetSelectQuery. That lets Initialize read rows from either table.
			return "SELECT [_DIRTY], [UDetailID] AS [SaleDetailID], [PromotionID], [PromotionConditionID], [Value], [Quantity], [MarkOut], [Counter] " +
					"FROM [_UDetailPromotionConditionLinks]";
		}

		#region Overrides

		/// <summary>
		/// The positions match both select queries. MarkOut is stored as a byte and cast to
		/// DiscountMarkOutMode without a range check.
		/// </summary>
		protected override void Initialize(IDataRecord record)
		{
			this._dirty = record.GetBoolean(0);
			this._saleDetailID = record.GetInt32(1);
			this._promotionID = record.GetInt32(2);
			this._promotionConditionID = record.GetInt32(3);
			this._value = record.GetDecimal(4);
			this._quantity = record.GetDecimal(5);
			this._markOut = (DiscountMarkOutMode)record.GetByte(6);
			this._counter = record.GetInt32(7);
		}

		#endregion

		#region IDatabaseObject Members

		String IDatabaseObject.GetDeleteQuery()
		{
			return GetDeleteQuery();
		}

		String IDatabaseObject.GetInsertQuery()
		{
			return GetInsertQuery();
		}

		String IDatabaseObject.GetSelectQuery()
		{
			return GetSelectQuery();
		}

		String IDatabaseObject.GetUpdateQuery()
		{
			return GetUpdateQuery();
		}

		String[] IDatabaseObject.GetUpdateableProperties()
		{
			return new[]
			{
				DirtyProperty,
				SaleDetailIDProperty,
				PromotionIDProperty,
				PromotionConditionIDProperty,
				ValueProperty,
				QuantityProperty,
				MarkOutProperty,
				CounterProperty
			};
		}

		/// <summary>
		/// Each known property returns its typed value as a query parameter. Any other name falls
		/// through to the base GetPropertyValue.
		/// </summary>
		Object IDatabaseObject.GetParameterValue(String propertyName)
		{
			switch (propertyName)
			{
				case DirtyProperty:
					return Dirty;
				case SaleDetailIDProperty:
					return SaleDetailID;
				case PromotionIDProperty:
					return PromotionID;
				case PromotionConditionIDProperty:
					return PromotionConditionID;
				case ValueProperty:
					return Value;
				case QuantityProperty:
					return Quantity;
				case MarkOutProperty:
					return MarkOut;
				case CounterProperty:
					return Counter;
			}

			return GetPropertyValue(propertyName);
		}

		#endregion

	}
}
