/*
 * Holds a price and discount record for a UDetail in the _UDetailPriceDiscounts table, where
 * UDetailID alone identifies the row. Reads go through GetByUDetailID, which runs the base filter
 * loader with GetSelectQuery and keeps only the first result, and Initialize fills the fields by
 * column ordinal. Save skips unchanged objects and otherwise passes the object with the single key
 * property to DataContext.Database.SaveBusinessObject. The class implements no
 * IChildBusinessObject, so UDetailID is set directly through its public setter.
 */
using System.Data;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailPriceDiscount : TaltedexBusinessObject<UDetailPriceDiscount>, IDatabaseObject
    {
        #region Constants

        public const string UDetailIDProperty = "UDetailID";
        public const string CurrencyPriceProperty = "CurrencyPrice";
        public const string CurrencyIDProperty = "CurrencyID";
        public const string PriceProperty = "Price";
        public const string DiscountProperty = "Discount";

        #endregion
        #region Fields

        private int _uDetailID;
        private decimal _currencyPrice;
        private int _currencyID;
        private decimal _price;
        private decimal _discount;

        #endregion
        #region Constructor(s)

        protected UDetailPriceDiscount()
        {
        }

        /// <summary>
        /// Copy constructor behind CreateClone; copies all five fields after the base copies its
        /// own state.
        /// </summary>
        protected UDetailPriceDiscount(UDetailPriceDiscount instance)
            : base(instance)
        {
            _uDetailID = instance._uDetailID;
            _currencyPrice = instance._currencyPrice;
            _currencyID = instance._currencyID;
            _price = instance._price;
            _discount = instance._discount;
        }

        #endregion
        #region Properties

        public int UDetailID
        {
            get { return _uDetailID; }
            // Public setter: with no SetParent, the caller assigns the owning detail's ID here
            // before saving a new record.
            set
            {
                if (_uDetailID != value && OnPropertyChanging(UDetailIDProperty, ref value))
                {
                    _uDetailID = value;
                    OnPropertyChanged(UDetailIDProperty);
                }
            }
        }

        /// <summary>
        /// None of the decimal setters round; the stored value is the one left after
        /// OnPropertyChanging.
        /// </summary>
        public decimal CurrencyPrice
        {
            get { return _currencyPrice; }
            set
            {
                if (_currencyPrice != value && OnPropertyChanging(CurrencyPriceProperty, ref value))
                {
                    _currencyPrice = value;
                    OnPropertyChanged(CurrencyPriceProperty);
                }
            }
        }

        public int CurrencyID
        {
            get { return _currencyID; }
            set
            {
                if (_currencyID != value && OnPropertyChanging(CurrencyIDProperty, ref value))
                {
                    _currencyID = value;
                    OnPropertyChanged(CurrencyIDProperty);
                }
            }
        }

        public decimal Price
        {
            get { return _price; }
            set
            {
                if (_price != value && OnPropertyChanging(PriceProperty, ref value))
                {
                    _price = value;
                    OnPropertyChanged(PriceProperty);
                }
            }
        }

        public decimal Discount
        {
            get { return _discount; }
            set
            {
                if (_discount != value && OnPropertyChanging(DiscountProperty, ref value))
                {
                    _discount = value;
                    OnPropertyChanged(DiscountProperty);
                }
            }
        }

        #endregion

        protected override UDetailPriceDiscount CreateClone()
        {
            return new UDetailPriceDiscount(this);
        }

        public static UDetailPriceDiscount CreateNew()
        {
            // New and dirty with every field at its default, so UDetailID is 0 until it is
            // assigned.
            return new UDetailPriceDiscount { OriginalState = ObjectState.New, Dirty = true };
        }

        public static UDetailPriceDiscount GetByUDetailID(int uDetailID)
        {
            // Calls the base GetByFilter by type name because this class defines none of its own;
            // FirstOrDefault returns null when no row matches and ignores any rows beyond the
            // first.
            return TaltedexBusinessObject<UDetailPriceDiscount>.GetByFilter(PropertyEquals(UDetailIDProperty, uDetailID), () => new UDetailPriceDiscount(), GetSelectQuery).FirstOrDefault();
        }
        
        public static UDetailPriceDiscount Save(UDetailPriceDiscount instance)
        {
            // State is read before the save so the Deleted check below uses the state on entry.
            var state = instance.State;

            if (state == ObjectState.Unchanged)
            {
                // Nothing is written for an unchanged object.
                return instance;
            }

            // This call passes one key property name, UDetailID, rather than an array, matching
            // the single-column WHERE clauses of the update and delete queries.
            DataContext.Database.SaveBusinessObject<UDetailPriceDiscount>(instance, null, UDetailIDProperty);

            if (state == ObjectState.Deleted)
            {
                // A deleted record returns null instead of the instance, so a caller that assigns
                // the result drops it.
                return null;
            }

            return instance;
        }
        
        #region IDatabaseObject implementation

        private static string GetSelectQuery()
        {
            // The column order fixes the ordinals in Initialize: _Dirty at 0, UDetailID at 1,
            // CurrencyPrice at 2, CurrencyID at 3, Price at 4 and Discount at 5.
            return "SELECT " + 
                "[_Dirty], " +
                "[" + UDetailIDProperty + "], " +
                "[" + CurrencyPriceProperty + "], " +
                "[" + CurrencyIDProperty + "], " +
                "[" + PriceProperty + "], " +
                "[" + DiscountProperty + "] FROM [_UDetailPriceDiscounts]";
        }

        private static string GetUpdateQuery()
        {
            // UDetailID appears only in the WHERE clause, so an update rewrites the other four
            // columns and _Dirty on that detail's row.
            return "UPDATE [_UDetailPriceDiscounts] SET " +
                "[_Dirty] = @Dirty, " +
                "[" + CurrencyPriceProperty + "] = @CurrencyPrice, " +
                "[" + CurrencyIDProperty + "] = @CurrencyID, " +
                "[" + PriceProperty + "] = @Price, " +
                "[" + DiscountProperty + "] = @Discount " +
                "WHERE [" + UDetailIDProperty + "] = @UDetailID";
        }

        private static string GetInsertQuery()
        {
            // Inserts all six columns, UDetailID included, in the order of the select list.
            return "INSERT INTO [_UDetailPriceDiscounts] ([_Dirty], " +
                "[" + UDetailIDProperty +  "], " +
                "[" + CurrencyPriceProperty +  "], " +
                "[" + CurrencyIDProperty +  "], " +
                "[" + PriceProperty +  "], " +
                "[" + DiscountProperty +  "]) " +
                "VALUES (@Dirty, @UDetailID, @CurrencyPrice, @CurrencyID, @Price, @Discount)";
        }

        private static string GetDeleteQuery()
        {
            // Removes the row for the detail by UDetailID alone.
            return "DELETE FROM [_UDetailPriceDiscounts] WHERE [" + UDetailIDProperty + "] = @UDetailID";
        }

        protected override void Initialize(IDataRecord record)
        {
            // No column is checked for NULL; each is read at the ordinal set by GetSelectQuery.
            _dirty = record.GetBoolean(0);
            _uDetailID = record.GetInt32(1);
            _currencyPrice = record.GetDecimal(2);
            _currencyID = record.GetInt32(3);
            _price = record.GetDecimal(4);
            _discount = record.GetDecimal(5);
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

        string[] IDatabaseObject.GetUpdateableProperties()
        {
            // Six names, one for each column of the insert query.
            return new[]
            {
                DirtyProperty,
                UDetailIDProperty,  
                CurrencyPriceProperty,
                CurrencyIDProperty, 
                PriceProperty,
                DiscountProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Any name other than these six goes to base.GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case UDetailIDProperty:
                    return UDetailID;
                case CurrencyPriceProperty:
                    return CurrencyPrice;
                case CurrencyIDProperty:
                    return CurrencyID;
                case PriceProperty:
                    return Price;
                case DiscountProperty:
                    return Discount;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
    }
}
