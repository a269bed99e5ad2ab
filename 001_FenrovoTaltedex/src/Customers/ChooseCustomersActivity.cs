/*
 * Packs the launch parameters of a choose-customers view proxy into the argument bundle of
 * ChooseCustomersFragment, which reads the same keys back in InitializeFromArguments.
 */
using Android.App;
using Android.OS;
using System;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Customers
{
    [Activity]
    public class ChooseCustomersActivity : FragmentActivity<ChooseCustomersFragment>
    {
        protected override int ActivityLayoutId
        {
            get {
                return Resource.Layout.TabFragmentActivity;
            }
        }

        /// <summary>
        /// Returns null for any other kind of proxy. Optional values are written only when set, so
        /// the fragment can use ContainsKey on ExcludedCustomerID to tell "not given" apart from an
        /// ID of 0.
        /// </summary>
        protected override Bundle CreateFragmentArguments (IPresentationViewProxy viewProxy)
        {
            Bundle args = null;

            var pickViewProxy = viewProxy as ChooseCustomersViewProxy;
            if (pickViewProxy != null)
            {
                args = new Bundle();
                args.PutInt ("SelectionMode", Convert.ToInt32(pickViewProxy.SelectionMode));

                if (pickViewProxy.CurrentEmployee != null)
                    args.PutString("CurrentEmployee", JsonHelper.SerializeCustomObject<IEmployeeInfoBO>(pickViewProxy.CurrentEmployee));
                if (pickViewProxy.PlanningDay != null)
                    args.PutString("PlanningDay", JsonHelper.SerializeObject<DayInfo>(pickViewProxy.PlanningDay));
                if (pickViewProxy.ExcludedCustomerID.HasValue)
                    args.PutInt("ExcludedCustomerID", pickViewProxy.ExcludedCustomerID.Value);
            }
            return args;
        }
    }
}
