/*
 * Holds the receipt filter's optional time period and exclude-invalidated flag, and raises a
 * change notification only when a value really changes. GetFilterKey hashes only the values that
 * differ from their defaults. OnResetFilters restores those defaults, so a reset filter has key 0.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
    internal class ReceiptsFilterData : FilterDataObject<ReceiptsFilterData>
    {
        /// <summary>
        /// Defaults to true. OnResetFilters restores true, and GetFilterKey treats true as adding
        /// nothing to the key.
        /// </summary>
        private bool _excludeInvalidated = true;
        private TimePeriod? _datePeriod;

        public const string DatePeriodProperty = nameof(DatePeriod);
        public const string ExcludeInvalidatedProperty = nameof(ExcludeInvalidated);

        public override int GetFilterKey()
        {
            var key = 0;

            if (DatePeriod != null)
            {
                key = HashHelper.GetHashCode(DatePeriod);
            }

            // Only the non-default false is mixed in, so with no period and the flag off the key
            // is HashHelper.GetHashCode(0, false), not 0.
            if (ExcludeInvalidated != true)
            {
                key = HashHelper.GetHashCode(key, ExcludeInvalidated);
            }

            return key;
        }

        protected override void OnResetFilters()
        {
            DatePeriod = null;
            ExcludeInvalidated = true;
        }

        /// <summary>
        /// Gets/sets an optional <see cref="TimePeriod"/> to filter by.
        /// </summary>
        public TimePeriod? DatePeriod
        {
            get { return _datePeriod; }
            set
            {
                // Skipping equal values means assigning the same period again raises no change
                // notification.
                if (_datePeriod != value)
                {
                    _datePeriod = value;
                    OnPropertyChanged(DatePeriodProperty);
                }
            }
        }
        /// <summary>
        /// Gets/sets a value indicating whether invalidated receipts should be excluded.
        /// </summary>
        public bool ExcludeInvalidated
        {
            get { return _excludeInvalidated; }
            set
            {
                if (_excludeInvalidated != value)
                {
                    _excludeInvalidated = value;
                    OnPropertyChanged(ExcludeInvalidatedProperty);
                }
            }
        }
    }
}
