/*
 * Stores a quantity per measure unit for a UDetail, as rows of _UDetailMeasureUnitLinks keyed by
 * UDetailID and MeasureUnitID. Loading runs GetByFilter with GetSelectQuery, and Initialize fills
 * the fields by column ordinal. Save sends changed objects to
 * DataContext.Database.SaveBusinessObject with the two key properties. UDetailID has a protected
 * setter, so outside code ties a link to its detail only through SetParent, and ID reads and
 * writes MeasureUnitID.
 */
using System.ComponentModel;
using System.Data;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public class UDetailMeasureUnitLink : TaltedexBusinessObject<UDetailMeasureUnitLink>, IDatabaseObject, IChildBusinessObject<UDetail>
    {
        #region Constants

        public const string UDetailIDProperty = "UDetailID";
        public const string MeasureUnitIDProperty = "MeasureUnitID";
        public const string QuantityProperty = "Quantity";

        #endregion
        #region Fields

        private int _uDetailID;
        private int _measureUnitID;
        private decimal _quantity;

        #endregion
        #region Constructor(s)

        protected UDetailMeasureUnitLink()
        {
        }

        /// <summary>
        /// Copy constructor behind CreateClone; copies the three fields after the base copies its
        /// own state.
        /// </summary>
        protected UDetailMeasureUnitLink(UDetailMeasureUnitLink instance)
            : base(instance)
        {
            _uDetailID = instance._uDetailID;
            _measureUnitID = instance._measureUnitID;
            _quantity = instance._quantity;
        }

        #endregion
        #region Properties

        public int UDetailID
        {
            get { return _uDetailID; }
            // Protected setter: apart from derived types, only SetParent sets this value through
            // the setter, while Initialize writes the field directly without notification.
            protected set
            {
                if (_uDetailID != value && OnPropertyChanging(UDetailIDProperty, ref value))
                {
                    _uDetailID = value;
                    OnPropertyChanged(UDetailIDProperty);
                }
            }
        }

        /// <summary>
        /// Overrides the base ID so that reads and writes go to MeasureUnitID, including its change
        /// check and notifications; setting ID to 7 sets MeasureUnitID to 7.
        /// </summary>
        public override int ID
        {
            get { return MeasureUnitID; }
            set { MeasureUnitID = value; }
        }

        public int MeasureUnitID
        {
            get { return _measureUnitID; }
            set
            {
                // As in the other setters, the update happens only when the value differs and
                // OnPropertyChanging returns true, and the stored value is the one left by that
                // call.
                if (_measureUnitID != value && OnPropertyChanging(MeasureUnitIDProperty, ref value))
                {
                    _measureUnitID = value;
                    OnPropertyChanged(MeasureUnitIDProperty);
                }
            }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set
            {
                // No rounding is applied here, unlike Percent on the discount entries.
                if (_quantity != value && OnPropertyChanging(QuantityProperty, ref value))
                {
                    _quantity = value;
                    OnPropertyChanged(QuantityProperty);
                }
            }
        }

        #endregion

        protected override UDetailMeasureUnitLink CreateClone()
        {
            return new UDetailMeasureUnitLink(this);
        }

        public static UDetailMeasureUnitLink CreateNew()
        {
            // New and dirty, with UDetailID at 0 until SetParent is called.
            return new UDetailMeasureUnitLink { OriginalState = ObjectState.New, Dirty = true };
        }

        public static BindingList<UDetailMeasureUnitLink> GetByFilter(IFilterSpecification<UDetailMeasureUnitLink> filterSpecification)
        {
            return GetByFilter(filterSpecification, () => new UDetailMeasureUnitLink(), GetSelectQuery);
        }

        public static BindingList<UDetailMeasureUnitLink> GetByUDetailID(int uDetailID)
        {
            // Selects every link of one detail by UDetailID equality.
            return GetByFilter(PropertyEquals(UDetailIDProperty, uDetailID));
        }

        public static UDetailMeasureUnitLink Save(UDetailMeasureUnitLink instance)
        {
            // Captured before the save so the Deleted branch reflects the state on entry.
            var state = instance.State;

            if (state == ObjectState.Unchanged)
            {
                return instance;
            }

            // The key properties match the WHERE columns of the update and delete queries.
            DataContext.Database.SaveBusinessObject<UDetailMeasureUnitLink, int>(instance, null, new[] { UDetailIDProperty, MeasureUnitIDProperty });

            if (state == ObjectState.Deleted)
            {
                // A deleted link comes back as null instead of the instance.
                return null;
            }

            return instance;
        }

        #region IDatabaseObject implementation

        private static string GetSelectQuery()
        {
            // The column order fixes the ordinals in Initialize: _DIRTY at 0, UDetailID at 1,
            // MeasureUnitID at 2 and Quantity at 3.
            return "SELECT [_DIRTY], [" + UDetailIDProperty + "], [" + MeasureUnitIDProperty + "], [" + QuantityProperty + "] " +
                "FROM [_UDetailMeasureUnitLinks]";
        }

        private static string GetUpdateQuery()
        {
            // Only _DIRTY and Quantity are rewritten; the key columns only locate the row.
            return "UPDATE [_UDetailMeasureUnitLinks] SET " +
                "[_DIRTY] = @Dirty, " +
                "[" + QuantityProperty + "] = @Quantity " +
                "WHERE [" + UDetailIDProperty + "] = @UDetailID AND [" + MeasureUnitIDProperty + "] = @MeasureUnitID";
        }

        private static string GetInsertQuery()
        {
            return "INSERT INTO [_UDetailMeasureUnitLinks] (" +
                "[_DIRTY], " +
                "[" + UDetailIDProperty + "], " +
                "[" + MeasureUnitIDProperty + "], " +
                "[" + QuantityProperty + "]) " +
                "VALUES (@Dirty, " +
                "@UDetailID, " +
                "@MeasureUnitID, " +
                "@Quantity)";
        }

        private static string GetDeleteQuery()
        {
            return "DELETE FROM [_UDetailMeasureUnitLinks] WHERE " +
                "[" + UDetailIDProperty + "] = @UDetailID AND " +
                "[" + MeasureUnitIDProperty + "] = @MeasureUnitID";
        }

        protected override void Initialize(IDataRecord record)
        {
            // These ordinals must follow GetSelectQuery, and none of the columns is checked for
            // NULL.
            _dirty = record.GetBoolean(0);
            _uDetailID = record.GetInt32(1);
            _measureUnitID = record.GetInt32(2);
            _quantity = record.GetDecimal(3);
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
            // Four names, one for each of the four columns in the insert query.
            return new[]
            {
                DirtyProperty, 
                UDetailIDProperty, 
                MeasureUnitIDProperty,
                QuantityProperty
            };
        }

        object IDatabaseObject.GetParameterValue(string propertyName)
        {
            // Any name outside the four listed falls through to base.GetPropertyValue.
            switch (propertyName)
            {
                case DirtyProperty:
                    return Dirty;
                case UDetailIDProperty:
                    return UDetailID;
                case MeasureUnitIDProperty:
                    return MeasureUnitID;
                case QuantityProperty:
                    return Quantity;
                default:
                    return base.GetPropertyValue(propertyName);
            }
        }

        #endregion
        #region IChildBusinessObject implementation

        public void SetParent(UDetail parent)
        {
            // This works despite the protected setter because the call is made inside the class.
            UDetailID = parent.ID;
        }

        void IChildBusinessObject.SetParent(ITaltedexBusinessObject parent)
        {
            // Casts with as and forwards to the typed overload.
            SetParent(parent as UDetail);
        }

        #endregion
    }
}
