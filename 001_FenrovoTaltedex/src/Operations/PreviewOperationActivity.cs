/*
 * Builds the fragment arguments for a preview screen. To whatever the base class supplies, it adds
 * the operation as an int and, when they are present, the permissions as a JSON string.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Operations
{
    public abstract class PreviewOperationActivity<TFragment> : BaseOperationActivity<TFragment>
        where TFragment : Fragment, IPreviewOperationView, new()
    {
        protected PreviewOperationActivity() : base()
        {
            NeedsResurrection = false;
        }

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy);

            if(viewProxy is PreviewOperationViewProxy proxy)
            {
                // The base may return no bundle, so one is created before the values are added.
                if(args == null)
                {
                    args = new Bundle();
                }

                args.PutInt("Operation", Convert.ToInt32(proxy.Operation));
                // Null permissions add no key to the bundle, so the fragment finds no
                // "Permissions" entry.
                if (proxy.Permissions != null)
                {
                    args.PutString("Permissions", JsonHelper.SerializeObject(proxy.Permissions));
                }
            }
            return args;
        }
    }

    
}
