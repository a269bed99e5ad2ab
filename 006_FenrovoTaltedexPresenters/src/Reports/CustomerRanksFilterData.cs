/*
 * Holds the customer-group filter for the rank list and raises a change notification when the
 * group changes. GetFilterKey returns 0 when no group is chosen, otherwise a hash of the group ID,
 * and resetting the filters puts GroupID back to 0.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    internal class CustomerRanksFilterData : FilterDataObject<CustomerRanksFilterData>
    {
        private int _groupID;

        /// <summary>
        /// GroupID 0 counts as no filter and keeps key 0; any other ID, say 5, yields
        /// HashHelper.GetHashCode(5).
        /// </summary>
        public override int GetFilterKey()
        {
            int key = 0;

            if (GroupID != 0)
            {
                key = HashHelper.GetHashCode(GroupID);
            }

            return key;
        }

        protected override void OnResetFilters()
        {
            GroupID = 0;
        }

        /// <summary>
        /// Gets or sets the customer group ID.
        /// </summary>
        public int GroupID
        {
            get => _groupID;
            set
            {
                // Assigning the current value raises no notification, so re-selecting the same
                // group does not trigger a refilter.
                if (_groupID != value)
                {
                    _groupID = value;
                    OnPropertyChanged(GroupIDProperty);
                }
            }
        }

        // Properties
        public const String GroupIDProperty = "GroupID";

    }
}
