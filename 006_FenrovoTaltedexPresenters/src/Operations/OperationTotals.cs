/*
 * Keeps three sets of document totals (main, retail and their sum) keyed by the property-name
 * constants, and turns them into display strings with limit checks. The two-header UpdateFrom
 * rebuilds all three dictionaries and the credit figure. The single-header overload then patches
 * one property as it changes, and it touches the combined set only after a rebuild has filled it.
 * GetFormattedTotal picks a dictionary by operation type and formats weight, quantity or currency,
 * flagging values over configured maximums. Credit display combines the constructor's initial
 * credit with the value stored by UpdateCreditFrom.
 */
using System.Collections.Generic;

using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Products;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    public class OperationTotals
    {

        #region Constants

        /// <summary>
        /// The seven value constants through QuantityProperty serve both as dictionary keys and as
        /// the property names read from the header in UpdateFrom, so they must match the header's
        /// decimal property names.
        /// </summary>
        public const string ValueWithoutDiscountProperty = "ValueWithoutDiscount";

        public const string DiscountValueProperty = "DiscountValue";

        public const string ValueProperty = "Value";

        public const string VATValueProperty = "VATValue";

        public const string TotalValueProperty = "TotalValue";

        public const string WeightProperty = "Weight";

        public const string QuantityProperty = "Quantity";

        public const string InitialCreditProperty = "InitialCredit";

        public const string CurrentCreditProperty = "CurrentCredit";

        #endregion

        #region Fields

        /// <summary>
        /// Changeable through the OperationTypes setter, so the ShouldDisplay flags reflect the
        /// latest value, not the constructor's.
        /// </summary>
        private OperationTypes _operationTypes;

        private readonly decimal _initialCredit;

        /// <summary>
        /// Set per instance by the constructor; null when no unit ID is given.
        /// </summary>
        private MeasureUnitInfo _measureUnit;

        /// <summary>
        /// Starts true and is only ever set to false, so once a non-sale main header is seen, limit
        /// errors stay suppressed for this instance.
        /// </summary>
        private bool _shouldValidate = true;

        /// <summary>
        /// After a rebuild each dictionary is either empty (null header) or holds all seven total
        /// keys.
        /// </summary>
        private Dictionary<string, decimal> _mainTotals = new Dictionary<string, decimal>();

        private Dictionary<string, decimal> _retailTotals = new Dictionary<string, decimal>();

        private Dictionary<string, decimal> _overallTotals = new Dictionary<string, decimal>();

        /// <summary>
        /// Zero until UpdateCreditFrom runs.
        /// </summary>
        private decimal _valueThatAffectsCredit;

        #endregion

        #region Constructors

        public OperationTotals(OperationTypes operationTypes, decimal initialCredit, int? measureUnitID = null)
        {
            _operationTypes = operationTypes;

            _initialCredit = initialCredit;

            _measureUnit = measureUnitID.HasValue
                ? MeasureUnitInfo.GetByID(measureUnitID.Value)
                : null;
        }

        #endregion

        #region Properties

        public OperationTypes OperationTypes
        {
            get { return _operationTypes; }
            set { _operationTypes = value; }
        }

        public bool ShouldDisplayMainTotals
        {
            get { return (_operationTypes & OperationTypes.Main) == OperationTypes.Main; }
        }

        public bool ShouldDisplayRetailTotals
        {
            get { return (_operationTypes & OperationTypes.Retail) == OperationTypes.Retail; }
        }

        public bool ShouldDisplayOverallTotals
        {
            // True only when exactly both flags are set; any extra bit makes this false.
            get { return _operationTypes == (OperationTypes.Main | OperationTypes.Retail); }
        }

        public bool ShouldDisplayQuantity
        {
            get { return _measureUnit != null; }
        }

        public string FormattedInitialCredit
        {
            get { return Utilities.FormatCreditValue(_initialCredit); }
        }

        public string FormattedCurrentCredit
        {
            // A negative initial credit is shown unchanged. Otherwise the credit-affecting value
            // is subtracted, e.g. 100 - 30 gives 70.
            get { return Utilities.FormatCreditValue(_initialCredit < 0
                ? _initialCredit
                : _initialCredit - _valueThatAffectsCredit); }
        }

        public bool IsCreditExceeded
        {
            // Only a positive initial credit can be exceeded, e.g. 100 - 120 = -20 gives true. A
            // credit of zero never reports exceeded.
            get { return _initialCredit > 0 && _initialCredit - _valueThatAffectsCredit < 0; }
        }

        public static decimal MaxWeight
        {
            // Read from settings on every access. A value of zero or below turns the limit check
            // off in GetFormattedValue.
            get { return ApplicationContext.Current.GetSetting<decimal>("MaxOrderWeight", false); }
        }

        public static decimal MaxQuantity
        {
            get { return ApplicationContext.Current.GetSetting<decimal>("MaxOrderExtraUnits", false); }
        }

        #endregion

        #region Public methods

        public void UpdateCreditFrom(UHeader mainHeader, UHeader retailHeader)
        {
            // A null header contributes zero, so with both null the stored value becomes 0.
            _valueThatAffectsCredit = (mainHeader?.GetValueThatAffectsCredit() ?? 0) +
                                      (retailHeader?.GetValueThatAffectsCredit() ?? 0);
        }

        public void UpdateFrom(UHeader mainHeader, UHeader retailHeader)
        {
            UpdateValues(ref _mainTotals, mainHeader);

            UpdateValues(ref _retailTotals, retailHeader);

            // A null main header leaves the flag as it was.
            if (mainHeader != null && mainHeader.Operation != Operation.Sale)
                _shouldValidate = false;

            if (mainHeader != null && retailHeader != null)
            {
                // Cleared first because Dictionary.Add throws on an existing key.
                _overallTotals.Clear();

                // Each key holds the sum of both headers, e.g. Value 10 and 5 gives 15.
                _overallTotals.Add(ValueWithoutDiscountProperty,
                    mainHeader.ValueWithoutDiscount + retailHeader.ValueWithoutDiscount);

                _overallTotals.Add(DiscountValueProperty,
                    mainHeader.DiscountValue + retailHeader.DiscountValue);

                _overallTotals.Add(ValueProperty,
                    mainHeader.Value + retailHeader.Value);

                _overallTotals.Add(VATValueProperty,
                    mainHeader.VATValue + retailHeader.VATValue);

                _overallTotals.Add(TotalValueProperty,
                    mainHeader.TotalValue + retailHeader.TotalValue);

                _overallTotals.Add(WeightProperty,
                    mainHeader.Weight + retailHeader.Weight);

                _overallTotals.Add(QuantityProperty,
                    mainHeader.Quantity + retailHeader.Quantity);
            }
            else if (mainHeader != null)
                UpdateValues(ref _overallTotals, mainHeader);
            else
                UpdateValues(ref _overallTotals, retailHeader);

            UpdateCreditFrom(mainHeader, retailHeader);
        }

        public void UpdateFrom(UHeader header, string propertyName)
        {
            Guard.ArgumentNull(header, "header");

            // Names outside the seven totals are ignored.
            if (IsTotalsProperty(propertyName))
            {
                decimal value = ((BusinessObjectBase<UHeader>)header).GetPropertyValue<decimal>(propertyName);

                // The indexer adds the key if the dictionary was empty, so this works even before
                // a full rebuild.
                if (header.Main)
                    _mainTotals[propertyName] = value;
                else
                    _retailTotals[propertyName] = value;

                // The combined set is refreshed only when it already holds the key, so an empty
                // combined set stays empty. A side with no entry counts as zero.
                if (_overallTotals.ContainsKey(propertyName))
                    _overallTotals[propertyName] =
                        (_mainTotals.ContainsKey(propertyName) ? _mainTotals[propertyName] : 0) +
                        (_retailTotals.ContainsKey(propertyName) ? _retailTotals[propertyName] : 0);
            }
        }

        public string GetFormattedTotal(string propertyName, OperationTypes type, out bool error)
        {
            // A type other than the three handled cases leaves the result null and error false.
            error = false;
            string formattedValue = null;

            switch (type)
            {
                case OperationTypes.Main:
                    formattedValue = GetFormattedValue(ref _mainTotals, propertyName, out error);
                    break;

                case OperationTypes.Retail:
                    formattedValue = GetFormattedValue(ref _retailTotals, propertyName, out error);
                    break;

                case OperationTypes.Main | OperationTypes.Retail:
                    formattedValue = GetFormattedValue(ref _overallTotals, propertyName, out error);
                    break;
            }

            // Errors are reported only while validation is still on.
            error = (error && _shouldValidate);

            return formattedValue;
        }

        #endregion

        #region Private class methods

        private static bool IsTotalsProperty(string propertyName)
        {
            return (propertyName == ValueWithoutDiscountProperty
                    || propertyName == DiscountValueProperty
                    || propertyName == ValueProperty
                    || propertyName == VATValueProperty
                    || propertyName == TotalValueProperty
                    || propertyName == WeightProperty
                    || propertyName == QuantityProperty);
        }

        private static void UpdateValues(ref Dictionary<string, decimal> totals, UHeader header)
        {
            // Cleared even for a null header so values from an earlier header do not linger.
            totals.Clear();

            if (header != null)
            {
                totals.Add(ValueWithoutDiscountProperty, header.ValueWithoutDiscount);
                totals.Add(DiscountValueProperty, header.DiscountValue);

                totals.Add(ValueProperty, header.Value);
                totals.Add(VATValueProperty, header.VATValue);

                totals.Add(TotalValueProperty, header.TotalValue);
                totals.Add(WeightProperty, header.Weight);

                totals.Add(QuantityProperty, header.Quantity);
            }
        }

        /// <summary>
        /// Returns an empty string with no error when the key is absent, as in a dictionary left
        /// empty by a null header.
        /// </summary>
        private string GetFormattedValue(ref Dictionary<string, decimal> totals,
            string propertyName, out bool error)
        {
            error = false;

            if (totals.TryGetValue(propertyName, out decimal value))
            {
                if (propertyName == WeightProperty)
                {
                    // Flags only a positive weight above a positive limit, e.g. MaxWeight 500 and
                    // weight 520 gives true. Weight always uses the weight unit, whatever
                    // _measureUnit is.
                    error = value > 0 && MaxWeight > 0 && value > MaxWeight;

                    return Utilities.FormatQuantityValue(value, MeasureUnitInfo.GetWeightMeasureUnit(), true);
                }

                if (propertyName == QuantityProperty)
                {
                    // Same rule as weight, using MaxQuantity.
                    error = value > 0 && MaxQuantity > 0 && value > MaxQuantity;

                    // Without a unit the quantity is shown as a plain number with two decimals.
                    if (_measureUnit == null)
                        return Utilities.FormatDecimalValue(value, 2);

                    return Utilities.FormatQuantityValue(value, _measureUnit, true);
                }

                // Every other total is formatted as currency.
                return Utilities.FormatCurrencyValue(value);
            }

            return string.Empty;
        }

        #endregion

    }
}
