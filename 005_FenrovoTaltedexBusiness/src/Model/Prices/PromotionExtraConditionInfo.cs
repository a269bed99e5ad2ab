/*
 * Models one extra condition read from _PromotionExtraConditions and attached to a parent
 * condition through PromotionConditionID. It carries a currency or quantity threshold and an
 * optional ProductID, and a null ProductID is what
 * PromotionExtraConditionCollection.FindGlobalCondition treats as global. GetByFilter,
 * GetByConditionID and GetByConditionIDs select rows with GetSelectQuery, and Initialize fills
 * each instance by column ordinal. Product is fetched lazily and cached, while MeasureUnit is
 * looked up on every read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Data;

namespace Fenrovo.Taltedex.Business.Model.Prices
{
    public class PromotionExtraConditionInfo : TaltedexBusinessObject<PromotionExtraConditionInfo>, IPromotionConditionBO
    {
        private int _promotionConditionID;
        private byte _conditionNo;
        private PromotionConditionType _conditionType;
        private decimal _condition;
        private int? _measureUnitID;
        private int? _productID;

        /// <summary>
        /// Cache for Product; it stays null until first read, or permanently when ProductID is
        /// null.
        /// </summary>
        private ProductInfo _product;

        public const String PromotionConditionIDProperty = "PromotionConditionID";
        public const String ConditionNoProperty = "ConditionNo";
        public const String ConditionTypeProperty = "ConditionType";
        public const String ConditionProperty = "Condition";
        public const String MeasureUnitIDProperty = "MeasureUnitID";
        public const String ProductIDProperty = "ProductID";

        #region Constructors

        /// <summary>
        /// Protected, so instances come from the factory lambda passed to GetList and are populated
        /// through Initialize.
        /// </summary>
        protected PromotionExtraConditionInfo()
            : base()
        {
        }

        #endregion Constructors

        #region Business Delegates

        #endregion Business Delegates

        #region Business Collections

        #endregion Business Collections

        #region Business Properties and Methods


        [PropertyIndex(OrdinalPosition = 3, IndexTag = "PromotionConditionID")]
        public int PromotionConditionID
        {
            get { return _promotionConditionID; }
            protected set
            {
                // Equal values are ignored; OnPropertyChanging gets the value by ref and may alter
                // it, and when it returns false the field and the notification are skipped.
                if (_promotionConditionID != value)
                {
                    if (OnPropertyChanging(PromotionConditionIDProperty, ref value))
                    {
                        _promotionConditionID = value;
                        OnPropertyChanged(PromotionConditionIDProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 4)]
        public byte ConditionNo
        {
            get { return _conditionNo; }
            protected set
            {
                if (_conditionNo != value)
                {
                    if (OnPropertyChanging(ConditionNoProperty, ref value))
                    {
                        _conditionNo = value;
                        OnPropertyChanged(ConditionNoProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 5)]
        public PromotionConditionType ConditionType
        {
            get { return _conditionType; }
            protected set
            {
                if (_conditionType != value)
                {
                    if (OnPropertyChanging(ConditionTypeProperty, ref value))
                    {
                        _conditionType = value;
                        OnPropertyChanged(ConditionTypeProperty);
                    }
                }
            }
        }

        [PropertyIndex(OrdinalPosition = 6)]
        public decimal Condition
        {
            get { return _condition; }
            protected set
            {
                if (_condition != value)
                {
                    if (OnPropertyChanging(ConditionProperty, ref value))
                    {
                        _condition = value;
                        OnPropertyChanged(ConditionProperty);
                    }
                }
            }
        }

        /// <summary>
        /// Read-only valeu to be displayed on the UI
        /// It is the formatted value of Condition (with the correct measure unit)
        /// </summary>
        public String ConditionText
        {
            // A counter of 1 formats Condition unscaled.
            get { return GetConditionText(1); }
        }


        [PropertyIndex(OrdinalPosition = 7)]
        public int? MeasureUnitID
        {
            get { return _measureUnitID; }
            protected set
            {
                if (_measureUnitID != value)
                {
                    if (OnPropertyChanging(MeasureUnitIDProperty, ref value))
                    {
                        _measureUnitID = value;
                        OnPropertyChanged(MeasureUnitIDProperty);
                    }
                }
            }
        }

        public MeasureUnitInfo MeasureUnit
        {
            get
            {
                // No cache, so each read repeats the GetByID lookup; a null MeasureUnitID gives
                // null.
                if (!MeasureUnitID.HasValue)
                    return null;
                return MeasureUnitInfo.GetByID(MeasureUnitID.Value);
            }
        }


        [PropertyIndex(OrdinalPosition = 8)]
        public int? ProductID
        {
            get { return _productID; }
            protected set
            {
                if (_productID != value)
                {
                    if (OnPropertyChanging(ProductIDProperty, ref value))
                    {
                        _productID = value;
                        OnPropertyChanged(ProductIDProperty);
                    }
                }
            }
        }

        public ProductInfo Product
        {
            get
            {
                // Loaded once when ProductID has a value. With no ProductID, null is returned and
                // the check repeats on each read. The cache is not cleared if ProductID later
                // changes.
                if (_product == null)
                {
                    if (ProductID.HasValue)
                        _product = ProductInfo.GetByID(ProductID.Value);
                }
                return _product;
            }
        }

        #endregion Business Properties and Methods

        #region Business Methods

        public override String ToString()
        {
            // Reading ConditionText can run the MeasureUnit lookup for Quantity conditions.
            return String.Format("ID={0}; ConditionType={1}; ConditionText={2}", this.ID, this.ConditionType, this.ConditionText);
        }

        public string GetConditionText(int counter)
        {
            // counter scales the threshold, so a Value condition of 10 with counter 2 formats the
            // currency amount 20. Types other than Value and Quantity give null.
            switch (ConditionType)
            {
                case PromotionConditionType.Value:
                    return Utilities.FormatCurrencyValue(Condition * counter);
                case PromotionConditionType.Quantity:
                    return Utilities.FormatQuantityValue(Condition * counter, this.MeasureUnit, true);
                default:
                    return null;
            }
        }

        #endregion B


        #region Data Access

        public static List<PromotionExtraConditionInfo> GetByFilter(IFilterSpecification<PromotionExtraConditionInfo> filterSpecification)
        {
            // No sort descriptor is passed, so the row order is whatever GetList produces without
            // one.
            return PromotionExtraConditionInfo.GetList(filterSpecification,
                                                       () => new PromotionExtraConditionInfo(), GetSelectQuery);
        }

        public static List<PromotionExtraConditionInfo> GetByConditionID(int promotionConditionID)
        {
            // Used by the PromotionExtraConditionCollection constructor that takes a condition ID.
            return GetByFilter(PropertyEquals(PromotionConditionIDProperty, promotionConditionID));
        }

        public static List<PromotionExtraConditionInfo> GetByConditionIDs(int[] promotionConditionIDs)
        {
            // Batch load for several parent conditions with one IN filter; callers split the rows
            // by PromotionConditionID themselves.
            return GetByFilter(PropertyIn(PromotionConditionIDProperty, promotionConditionIDs));
        }

        private static string GetSelectQuery()
        {
            // The column order must match the ordinals read in Initialize.
            return "SELECT [LUID], [_DIRTY], [ID], [PromotionConditionID], [ConditionNo], [ConditionType], [Condition], [MeasureUnitID], [ProductID] FROM [_PromotionExtraConditions]";
        }

        #endregion Data Access

        #region Data Reader Members

        protected override void Initialize(IDataRecord record)
        {
            // Fields are set directly, bypassing the setters and their notifications.
            // ConditionType is read as a byte and cast to the enum, and ordinals 7 and 8 map DB
            // nulls to null.
            _luid = record.GetInt32(0);
            _dirty = record.GetBoolean(1);
            _id = record.GetInt32(2);
            _promotionConditionID = record.GetInt32(3);
            _conditionNo = record.GetByte(4);
            _conditionType = (PromotionConditionType)record.GetByte(5);
            _condition = record.GetDecimal(6);
            _measureUnitID = (record.IsDBNull(7)) ? (int?)null : record.GetInt32(7);
            _productID = (record.IsDBNull(8)) ? (int?)null : record.GetInt32(8);
        }

        #endregion Data Reader Members
    }
}
