/*
 * Immutable value holding one applied discount result: a discount detail ID, a percent, a counter
 * and an optional modified bonus value. Equality, the == and != operators and the hash code all
 * use these same four fields, so two results are interchangeable only when every field matches.
 */
using System;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Business.Model.Documents
{
    public struct AppliedDiscountResult : IEquatable<AppliedDiscountResult>
    {
        #region Static

        /// <summary>
        /// Built once by the static constructor. Its bonus is default(Decimal) converted to
        /// Decimal?, which is 0 with HasValue true, not null. So default(AppliedDiscountResult),
        /// whose bonus is null, does not compare equal to None.
        /// </summary>
        public static readonly AppliedDiscountResult None;

        static AppliedDiscountResult()
        {
            None = new AppliedDiscountResult(0, Decimal.Zero, 0, default(Decimal));
        }

        #endregion

        #region Fields

        private readonly Int32 _discountDetailID;
        private readonly Decimal _percent;
        private readonly Int32 _counter;
        private readonly Decimal? _modifiedBonusValue;

        #endregion

        #region Constructors

        public AppliedDiscountResult(Int32 discountDetailID, Decimal percent, Int32 counter, Decimal? modifiedBonusValue)
        {
            _discountDetailID = discountDetailID;
            _modifiedBonusValue = modifiedBonusValue;
            _percent = percent;
            _counter = counter;
        }

        #endregion

        #region Properties

        public Int32 DiscountDetailID
        {
            get { return _discountDetailID; }
        }

        public Decimal? ModifiedBonusValue
        {
            get { return _modifiedBonusValue; }
        }

        public Decimal Percent
        {
            get { return _percent; }
        }

        public Int32 Counter
        {
            get { return _counter; }
        }

        #endregion

        #region Operators

        /// <summary>
        /// The two-argument Equals here resolves to the static object.Equals, which boxes both
        /// values. It then reaches the overridden Equals(object) and, after the type check, the
        /// typed Equals.
        /// </summary>
        public static bool operator ==(AppliedDiscountResult left, AppliedDiscountResult right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AppliedDiscountResult left, AppliedDiscountResult right)
        {
            return !Equals(left, right);
        }

        #endregion

        #region Equality Members

        public bool Equals(AppliedDiscountResult other)
        {
            // Lifted == on Decimal? is true when both bonuses are null, or when both have a value
            // and the values are numerically equal, so 1.0m equals 1.00m. A null bonus never
            // equals 0.
            return other._discountDetailID == _discountDetailID && other._modifiedBonusValue == _modifiedBonusValue && other._percent == _percent && other._counter == _counter;
        }
      
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Exact type match, so a boxed value of any other type is unequal even if it carries
            // the same numbers.
            if (obj.GetType() != typeof(AppliedDiscountResult)) return false;
            return Equals((AppliedDiscountResult)obj);
        }

        public override int GetHashCode()
        {
            return HashHelper.GetHashCode(_discountDetailID, _percent, _counter, _modifiedBonusValue);
        }

        #endregion
    }
}
