/*
 * Activity host for a smart-part container fragment of type TFragment that reports 0 as its
 * activity layout id.
 */
using Android.OS;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class SmartPartContainerActivity<TFragment> : FragmentActivity<TFragment>
        where TFragment : Android.Support.V4.App.Fragment, ISmartPartContainerView, new()
    {
        protected override int ActivityLayoutId
        {
            get { return 0; }
        }
    }
}
