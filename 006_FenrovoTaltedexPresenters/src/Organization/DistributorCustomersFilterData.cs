/*
 * Holds the filter settings for distributor customers, a distributor ID and a mapped-only flag.
 * GetFilterKey folds the settings into an integer key, and a reset returns both to defaults. Each
 * setter raises a change notification only when the value actually differs.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    internal class DistributorCustomersFilterData : FilterDataObject<DistributorCustomersFilterData>
    {
        private int _distributorID;
        private bool _isMapped;

        public const string DistributorIDProperty = "DistributorID";
        public const string IsMappedProperty = "IsMapped";

        public override int GetFilterKey()
        {
            // With both settings at their defaults the key stays 0.
            int filterKey = 0;
            
            // A DistributorID of 0 means no distributor is chosen, and it is left out of the key.
            if (DistributorID != 0)
            {
                filterKey = HashHelper.GetHashCode(DistributorID);
            }

            if (IsMapped)
            {
                // Only a true IsMapped changes the key. False leaves the distributor-based key as
                // it is.
                filterKey = HashHelper.GetHashCode(filterKey, IsMapped);
            }

            return filterKey;
        }

        /// <summary>
        /// Restores the defaults under which GetFilterKey returns 0.
        /// </summary>
        protected override void OnResetFilters()
        {
            DistributorID = 0;
            IsMapped = false;
        }

        public int DistributorID
        {
            get { return _distributorID; }
            set
            {
                if (_distributorID != value)
                {
                    _distributorID = value;
                    OnPropertyChanged(DistributorIDProperty);
                }
            }
        }

        public bool IsMapped
        {
            get { return _isMapped; }
            set
            {
                if (_isMapped != value)
                {
                    _isMapped = value;
                    OnPropertyChanged(IsMappedProperty);
                }
            }
        }
    }
}
