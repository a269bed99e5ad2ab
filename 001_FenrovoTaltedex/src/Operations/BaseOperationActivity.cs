/*
 * Hosts one operation fragment of type TFragment in a fixed activity layout. It hands the selected
 * customer from the presentation view proxy to that fragment as a JSON string in the argument
 * bundle.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Operations
{
    public abstract class BaseOperationActivity<TFragment> : FragmentActivity<TFragment>
        where TFragment : Android.Support.V4.App.Fragment, IBaseOperationView, new()
    {
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Bundle args = null;
            // No bundle is created when the proxy is not a BaseOperationViewProxy or has no
            // selected customer, so the fragment then receives null arguments.
            BaseOperationViewProxy vp = viewProxy as BaseOperationViewProxy;
            if (vp?.SelectedCustomer != null)
            {
                args = new Bundle();
                args.PutString("SelectedCustomer", JsonHelper.SerializeObject(vp.SelectedCustomer));
            }
            return args;
        }

        protected override int ActivityLayoutId
        {
            get
            {
                return Resource.Layout.basefragmentactivity_layout;
            }
        }
    }
}
