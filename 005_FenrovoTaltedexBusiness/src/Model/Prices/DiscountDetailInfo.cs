namespace Fenrovo.Taltedex.Business.Model.Prices
{
    using Common;
    using Business.Common;
    using CompactFramework.BusinessObjects;
    using CompactFramework.Collections;
    using CompactFramework.ComponentModel;
    using Data;
    using Expressions;
    using Products;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Represents a row from the <c>_DiscountDetails</c> table.
    /// </summary>
    public class DiscountDetailInfo : TaltedexBusinessObject<DiscountDetailInfo>
    {
        #region Private fields

        private int _discountID;
        private byte _position;
        private DiscountConditionType _conditionType;
        private int? _productExpressionID;
        private decimal? _condition;
        private DiscountConditionType _extraConditionType;
        private DiscountBonusType _bonusType;
        private decimal? _extraCondition;
        private decimal _bonus;
        private decimal? _minBonus;
        private decimal? _maxBonus;
        private decimal? _lastBonus;
        private int? _productID;
        private IReadOnlyList<int> _productIDs;

        #endregion Private fields

        #region Property names

        /// <summary>
        /// Identifies the <see cref="DiscountID"/> property.
        /// </summary>
        public const string DiscountIDProperty = "DiscountID";

        /// <summary>
        /// Identifies the <see cref="Position"/> property.
        /// </summary>
        public const string PositionProperty = "Position";

        /// <summary>
        /// Identifies the <see cref="ConditionType"/> property.
        /// </summary>
        public const string ConditionTypeProperty = "ConditionType";

        /// <summary>
        /// Identifies the <see cref="ProductExpressionID"/> property.
        /// </summary>
        public const string ProductExpressionIDProperty = "ProductExpressionID";

        /// <summary>
        /// Identifies the <see cref="Condition"/> property.
        /// </summary>
        public const string ConditionProperty = "Condition";

        /// <summary>
        /// Identifies the <see cref="ExtraConditionType"/> property.
        /// </summary>
        public const string ExtraConditionTypeProperty = "ExtraConditionType";

        /// <summary>
        /// Identifies the <see cref="BonusType"/> property.
        /// </summary>
        public const string BonusTypeProperty = "BonusType";

        /// <summary>
        /// Identifies the <see cref="ExtraCondition"/> property.
        /// </summary>
        public const string ExtraConditionProperty = "ExtraCondition";

        /// <summary>
        /// Identifies the <see cref="Bonus"/> property.
        /// </summary>
        public const string BonusProperty = "Bonus";

        /// <summary>
        /// Identifies the <see cref="MinBonus"/> property.
        /// </summary>
        public const string MinBonusProperty = "MinBonus";

        /// <summary>
        /// Identifies the <see cref="MaxBonus"/> property.
        /// </summary>
        public const string MaxBonusProperty = "MaxBonus";

        /// <summary>
        /// Identifies the <see cref="LastBonus"/> property.
        /// </summary>
        public const string LastBonusProperty = "LastBonus";

        /// <summary>
        /// Identifies the <see cref="ProductID"/> property.
        /// </summary>
        public const string ProductIDProperty = "ProductID";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DiscountDetailInfo"/> class.
        /// </summary>
        protected DiscountDetailInfo()
        {
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Gets the discount identifier.
        /// </summary>
        public int DiscountID
        {
            get { return _discountID; }
            protected set
            {
                if (_discountID != value)
                {
                    _discountID = value;

                    OnPropertyChanged(DiscountIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        public byte Position
        {
            get { return _position; }
            protected set
            {
                if (_position != value)
                {
                    _position = value;

                    OnPropertyChanged(PositionProperty);
                }
            }
        }

        /// <summary>
        /// Gets the condition type.
        /// </summary>
        public DiscountConditionType ConditionType
        {
            get { return _conditionType; }
            protected set
            {
                if (_conditionType != value)
                {
                    _conditionType = value;

                    OnPropertyChanged(ConditionTypeProperty);
                }
            }
        }

        /// <summary>
        /// Gets the product expression identifier.
        /// </summary>
        public int? ProductExpressionID
        {
            get { return _productExpressionID; }
            protected set
            {
                if (_productExpressionID != value)
                {
                    _productExpressionID = value;

                    OnPropertyChanged(ProductExpressionIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the product expression.
        /// </summary>
        /// <value>
        /// The product expression.
        /// </value>
        public ExpressionInfo ProductExpression
        {
            get
            {
                if (!this.ProductExpressionID.HasValue)
                    return null;

                // Loaded again on each access; nothing is cached here.
                return ExpressionInfo.GetByID(this.ProductExpressionID.Value, ExpressionType.Products);
            }
        }

        /// <summary>
        /// Gets the condition.
        /// </summary>
        public decimal? Condition
        {
            get { return _condition; }
            protected set
            {
                if (_condition != value)
                {
                    _condition = value;

                    OnPropertyChanged(ConditionProperty);
                }
            }
        }

        /// <summary>
        /// Gets the extra condition type.
        /// </summary>
        public DiscountConditionType ExtraConditionType
        {
            get { return _extraConditionType; }
            protected set
            {
                if (_extraConditionType != value)
                {
                    _extraConditionType = value;

                    OnPropertyChanged(ExtraConditionTypeProperty);
                }
            }
        }

        /// <summary>
        /// Gets the type of the bonus.
        /// </summary>
        public DiscountBonusType BonusType
        {
            get { return _bonusType; }
            protected set
            {
                if (_bonusType != value)
                {
                    _bonusType = value;

                    OnPropertyChanged(BonusTypeProperty);
                }
            }
        }

        /// <summary>
        /// Gets the extra condition.
        /// </summary>
        public decimal? ExtraCondition
        {
            get { return _extraCondition; }
            protected set
            {
                if (_extraCondition != value)
                {
                    _extraCondition = value;

                    OnPropertyChanged(ExtraConditionProperty);
                }
            }
        }

        /// <summary>
        /// Gets the bonus.
        /// </summary>
        public decimal Bonus
        {
            get { return _bonus; }
            protected set
            {
                if (_bonus != value)
                {
                    _bonus = value;

                    OnPropertyChanged(BonusProperty);
                }
            }
        }

        /// <summary>
        /// Gets the min bonus.
        /// </summary>
        public decimal? MinBonus
        {
            get { return _minBonus; }
            protected set
            {
                if (_minBonus != value)
                {
                    _minBonus = value;

                    OnPropertyChanged(MinBonusProperty);
                }
            }
        }

        /// <summary>
        /// Gets the max bonus.
        /// </summary>
        public decimal? MaxBonus
        {
            get { return _maxBonus; }
            protected set
            {
                if (_maxBonus != value)
                {
                    _maxBonus = value;

                    OnPropertyChanged(MaxBonusProperty);
                }
            }
        }

        /// <summary>
        /// Gets the last bonus.
        /// </summary>
        public decimal? LastBonus
        {
            get { return _lastBonus; }
            protected set
            {
                if (_lastBonus != value)
                {
                    _lastBonus = value;

                    OnPropertyChanged(LastBonusProperty);
                }
            }
        }

        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        public int? ProductID
        {
            get { return _productID; }
            protected set
            {
                // Unlike the other setters, this one lets OnPropertyChanging veto the change or
                // adjust the value before it is stored.
                if ((_productID != value) && OnPropertyChanging(ProductIDProperty, ref value))
                {
                    _productID = value;

                    OnPropertyChanged(ProductIDProperty);
                }
            }
        }

        /// <summary>
        /// Gets the product identifiers.
        /// </summary>
        public IReadOnlyList<int> ProductIDs
        {
            get
            {
                // The list is built once and cached; later changes to ProductID or
                // ProductExpressionID do not rebuild it.
                if (_productIDs == null)
                {
                    List<int> list = new List<int>();
                    // The single ProductID column is put first, followed by any rows from the link
                    // table, so both sources count as eligible products.
                    if (ProductID.HasValue)
                        list.Add(ProductID.Value);

                    // Linked product rows are read when there is no product expression, or when a
                    // single product is also set; a detail with an expression and no product gets
                    // an empty list, since eligibility then goes through the expression.
                    if (!ProductExpressionID.HasValue || ProductID.HasValue)
                    {
                        var ids = DataContext.Database.ExecuteList<int>(
                            "SELECT [ProductID] FROM [_DiscountDetailProducts] WHERE [DiscountDetailID] = @discountDetailID",
                            DataContext.Database.CreateParameter("discountDetailID", DbType.Int32, ID));

                        if (!ids.IsNullOrEmpty())
                            list.AddRange(ids);
                    }

                    _productIDs = list.AsReadOnly();
                }

                return _productIDs;
            }
        }

        /// <summary>
        /// Gets the max discount for a product.
        /// </summary>
        public decimal MaxDiscountPercent
        {
            // The setting is stored as a percentage and returned as a fraction. Example: a setting
            // of 15 yields 0.15.
            get { return ApplicationContext.Current.GetSetting<decimal>("MaxDiscountPercent", false) / 100M; }
        }

        /// <summary>
        /// Gets a value indicating whether there is a condition.
        /// </summary>
        public bool HasCondition
        {
            get { return (ConditionType != DiscountConditionType.None); }
        }

        /// <summary>
        /// Gets a value indicating whether there is an extra condition.
        /// </summary>
        public bool HasExtraCondition
        {
            get { return (ExtraConditionType != DiscountConditionType.None); }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Evaluates if a given product is eligible to receive the bonus.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <returns><c>true</c> if the product is eligible for the bonus, <c>false</c> otherwise.</returns>
        public bool IsEligibleFor(UProduct product)
        {
            // Products with an exclusive custom list never qualify, whatever the expression or
            // product list says.
            if (product.ExclusiveCustomList)
                return false;

            // When the detail has an expression, eligibility comes only from the product's own
            // expression IDs; the product list is not consulted.
            if (ProductExpressionID.HasValue && product.ProductExpressionIDs.Contains(ProductExpressionID.Value))
                return true;

            // Without an expression, the explicit product list decides.
            if (!ProductExpressionID.HasValue)
                return ProductIDs.Contains(product.ID);

            return false;
        }

        /// <summary>
        /// Evaluates if a given product is eligible to receive the bonus.
        /// </summary>
        /// <param name="productID">The product ID.</param>
        /// <returns><c>true</c> if the product is eligible for the bonus, <c>false</c> otherwise.</returns>
        public bool IsEligibleFor(int productID)
        {
            // This overload asks the expression itself whether it contains the product ID and does
            // not check ExclusiveCustomList, so it can accept a product the UProduct overload
            // rejects.
            if (ProductExpressionID.HasValue && this.ProductExpression.ContainsElement(productID))
                return true;

            return (!ProductExpressionID.HasValue && this.ProductIDs.Contains(productID));
        }

        /// <summary>
        /// Gets the condition text.
        /// </summary>
        /// <param name="prefix">Prefix to add before condition, if any.</param>
        /// <param name="conditionType">Type of the condition.</param>
        /// <param name="conditionValue">The condition value.</param>
        /// <returns>The condition text.</returns>
        public static string GetConditionText(string prefix, DiscountConditionType conditionType, decimal conditionValue)
        {
            StringBuilder sb = new StringBuilder();
            // A None type yields an empty string, prefix included, so callers can append the
            // result unconditionally.
            if (conditionType != DiscountConditionType.None)
            {
                if (!string.IsNullOrEmpty(prefix))
                    sb.Append(prefix);

                switch (conditionType)
                {
                    case DiscountConditionType.Value:
                        sb.AppendFormat(Resources.DiscountDetailInfo_ValueCondition, Utilities.FormatCurrencyValue(conditionValue));
                        break;
                    case DiscountConditionType.Quantity:
                        sb.AppendFormat(Resources.DiscountDetailInfo_QuantityCondition, conditionValue);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the bonus text.
        /// </summary>
        /// <param name="prefix">Prefix to add before condition, if any.</param>
        /// <param name="bonusType">Type of the bonus.</param>
        /// <param name="bonusValue">The bonus value.</param>
        /// <returns>The bonus text.</returns>
        public static string GetBonusText(string prefix, DiscountBonusType bonusType, decimal bonusValue)
        {
            StringBuilder sb = new StringBuilder();
            if (bonusType != DiscountBonusType.None)
            {
                if (!string.IsNullOrEmpty(prefix))
                    sb.Append(prefix);

                switch (bonusType)
                {
                    case DiscountBonusType.Percent:
                        sb.AppendFormat(Resources.DiscountDetailInfo_PercentBonus, Utilities.FormatPercentValue(bonusValue));
                        break;
                    case DiscountBonusType.Value:
                        sb.AppendFormat(Resources.DiscountDetailInfo_ValueBonus, Utilities.FormatCurrencyValue(bonusValue));
                        break;
                    case DiscountBonusType.Quantity:
                        sb.AppendFormat(Resources.DiscountDetailInfo_QuantityBonus, bonusValue);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets the condition text.
        /// </summary>
        /// <returns>The condition text.</returns>
        public string GetConditionText()
        {
            StringBuilder sb = new StringBuilder();

            // Condition.Value is read whenever a condition type is set, so a row with a condition
            // type but a null Condition throws here; the same holds for the extra condition.
            if (this.HasCondition)
                sb.Append(GetConditionText(string.Empty, this.ConditionType, this.Condition.Value));

            if (this.HasExtraCondition)
                sb.Append(GetConditionText(", ", this.ExtraConditionType, this.ExtraCondition.Value));

            return sb.ToString();
        }

        /// <summary>
        /// Gets the bonus text.
        /// </summary>
        /// <returns>The bonus text.</returns>
        public string GetBonusText()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(GetBonusText(string.Empty, this.BonusType, this.Bonus));

            // Limits are shown only when both a minimum and a maximum exist; a single limit is
            // left out of the text.
            if (this.MinBonus.HasValue && this.MaxBonus.HasValue)
            {
                switch (this.BonusType)
                {
                    case DiscountBonusType.Percent:
                        sb.AppendFormat(Resources.DiscountDetailInfo_BonusLimits, Utilities.FormatPercentValue(this.MinBonus.Value), Utilities.FormatPercentValue(this.MaxBonus.Value));
                        break;
                    case DiscountBonusType.Value:
                        sb.AppendFormat(Resources.DiscountDetailInfo_BonusLimits, Utilities.FormatCurrencyValue(this.MinBonus.Value), Utilities.FormatCurrencyValue(this.MaxBonus.Value));
                        break;
                    case DiscountBonusType.Quantity:
                        sb.AppendFormat(Resources.DiscountDetailInfo_BonusLimits, this.MinBonus.Value, this.MaxBonus.Value);
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Validates the discount conditions.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <param name="value">The buy value.</param>
        /// <param name="iteration">Amount of times the detail is valid for.</param>
        /// <returns>
        ///   <c>true</c> if the related document can be applied the discount, <c>false</c> otherwise.
        /// </returns>
        public bool ValidateConditions(decimal quantity, decimal value, out int iteration)
        {
            bool valid = true;

            // Starts at int.MaxValue so Math.Min with the first real count always wins; if no
            // condition ran, the value is still int.MaxValue and becomes 1 below.
            iteration = int.MaxValue;

            // The extra condition is checked first and the main one only if it passed; a failed
            // extra condition leaves iteration at 0 before the reset below.
            if (this.HasExtraCondition)
                valid = ValidateCondition(this.ExtraConditionType, this.ExtraCondition.Value, quantity, value, out iteration);

            if (valid && this.HasCondition)
            {
                int temp;
                valid = ValidateCondition(this.ConditionType, this.Condition.Value, quantity, value, out temp);

                // Both conditions must hold, so the detail applies only as many times as the
                // scarcer condition allows. Example: extra condition met 3 times, main condition
                // met 2 times, gives 2.
                iteration = Math.Min(iteration, temp);
            }

            // With no conditions at all the detail applies once, never an unbounded number of
            // times.
            if (iteration == int.MaxValue)
                iteration = 1;

            return valid;
        }

        /// <summary>
        /// Validates the condition.
        /// </summary>
        /// <param name="conditionType">Type of the condition.</param>
        /// <param name="conditionValue">The condition value.</param>
        /// <param name="quantity">The quantity.</param>
        /// <param name="value">The buy value.</param>
        /// <param name="iteration">Amount of times detail is valid for.</param>
        /// <returns>
        ///   <c>true</c> if the related document can be applied the discount, <c>false</c> otherwise.
        /// </returns>
        private static bool ValidateCondition(DiscountConditionType conditionType, decimal conditionValue, decimal quantity, decimal value, out int iteration)
        {
            iteration = 0;
            // An unrecognised condition type leaves the test value at zero, so it passes only when
            // the condition value is zero or negative.
            decimal testValue = default(decimal);

            switch (conditionType)
            {
                case DiscountConditionType.Value:
                    testValue = value;
                    break;
                case DiscountConditionType.Quantity:
                    testValue = quantity;
                    break;
            }

            // The purchase meets the condition when it reaches the threshold inclusively; on
            // failure iteration stays 0.
            if (testValue >= conditionValue)
            {
                // A zero condition is met by any non-negative amount, so it counts as exactly one
                // iteration instead of dividing by zero.
                if (conditionValue == decimal.Zero)
                    iteration = 1;
                else
                {
                    // Floor of the ratio gives how many whole times the condition is met; the
                    // result is clamped to int.MaxValue before conversion so a huge value does not
                    // overflow Convert.ToInt32. Example: buy value 250 against a condition of 100
                    // gives 2.5, floored to 2 iterations.
                    double div = Math.Min(int.MaxValue, Math.Floor(Convert.ToDouble(testValue / conditionValue)));
                    iteration = Convert.ToInt32(div);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Builds the condition and bonus texts, so it runs the same null-value reads as
            // GetConditionText.
            return string.Format("ID={0}; Condition={1}; Bonus={2}", this.ID, this.GetConditionText(), this.GetBonusText());
        }

        #endregion Public methods

        #region Database access

        /// <summary>
        /// Gets the discount detail with the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>The discount info.</returns>
        public static DiscountDetailInfo GetByID(int id)
        {
            DiscountDetailInfo item = null;

            // Only the first matching row is read; null is returned when no row has this ID.
            using (IDataReader record = DataContext.Database.ExecuteReader(GetSelectQuery() + " WHERE ID = @ID",
                DataContext.Database.CreateParameter("ID", DbType.Int32, id)))
            {
                if (record.Read())
                {
                    item = new DiscountDetailInfo();

                    item.Initialize(record);
                }
            }

            return item;
        }

        /// <summary>
        /// Gets the discount details by the specified filter.
        /// </summary>
        /// <param name="filterSpecification">The filter specification.</param>
        /// <returns>The list of discount info.</returns>
        public static BindingList<DiscountDetailInfo> GetByFilter(IFilterSpecification<DiscountDetailInfo> filterSpecification)
        {
            BindingList<DiscountDetailInfo> list = new BindingList<DiscountDetailInfo>();

            StringBuilder query = new StringBuilder(GetSelectQuery());
            IList<System.Data.Common.DbParameter> parameters = new List<System.Data.Common.DbParameter>();
            // The translator may add parameters to the list; they are passed with the query so
            // that the filter values bind.
            string strFilter = DataContext.Database.TranslateFilterSpecification<DiscountDetailInfo>(filterSpecification, ref parameters);
            // An empty filter loads every discount detail.
            if (!string.IsNullOrEmpty(strFilter))
                query.AppendFormat(" WHERE {0}", strFilter);

            using (IDataReader record = DataContext.Database.ExecuteReader(query.ToString(), parameters.ToArray()))
            {
                while (record.Read())
                {
                    DiscountDetailInfo item = new DiscountDetailInfo();

                    item.Initialize(record);

                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Gets the discount details by the specified discount ID.
        /// </summary>
        /// <param name="discountID">The discount ID.</param>
        /// <returns>The list of discount info.</returns>
        public static BindingList<DiscountDetailInfo> GetByDiscountID(int discountID)
        {
            return GetByFilter(PropertyEquals(DiscountIDProperty, discountID));
        }

        /// <summary>
        /// Initializes this instance with the current data from database.
        /// </summary>
        /// <param name="record">The record.</param>
        protected override void Initialize(IDataRecord record)
        {
            // Column ordinals must match the column order in GetSelectQuery; adding or reordering
            // a column there requires changing these indexes.
            _dirty = record.GetBoolean(0);
            _id = record.GetInt32(1);
            _discountID = record.GetInt32(2);
            _position = record.GetByte(3);
            // A null condition type is read as 0 and cast to DiscountConditionType.
            _conditionType = (DiscountConditionType)(record.IsDBNull(4) ? 0 : record.GetByte(4));
            _productExpressionID = record.IsDBNull(5) ? new int?() : record.GetInt32(5);
            _condition = record.IsDBNull(6) ? new decimal?() : record.GetDecimal(6);
            _extraConditionType = (DiscountConditionType)(record.IsDBNull(7) ? 0 : record.GetByte(7));
            // Bonus type and bonus are read without a null check, so these columns must never be
            // null.
            _bonusType = (DiscountBonusType)record.GetByte(8);
            _extraCondition = record.IsDBNull(9) ? new decimal?() : record.GetDecimal(9);
            _bonus = record.GetDecimal(10);
            // Min, max and last bonus use -1 in the database to mean "no value"; these columns
            // must not be null, since GetDecimal is called directly.
            _minBonus = record.GetDecimal(11);

            if (_minBonus == -1)
                _minBonus = null;

            _maxBonus = record.GetDecimal(12);

            if (_maxBonus == -1)
                _maxBonus = null;

            _lastBonus = record.GetDecimal(13);

            if (_lastBonus == -1)
                _lastBonus = null;

            _productID = record.IsDBNull(14) ? new int?() : record.GetInt32(14);
        }

        private static string GetSelectQuery()
        {
            return "SELECT [_Dirty], [ID], [DiscountID], [Position], [ConditionType], [ProductExpressionID], [Condition], [ExtraConditionType], [BonusType], [ExtraCondition], [Bonus], [MinBonus], [MaxBonus], [LastBonus], [ProductID] FROM [_DiscountDetails]";
        }

        #endregion Database access
    }
}
