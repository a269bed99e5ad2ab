/*
 * Builds the Bundle for an operation fragment by adding the header id, operation code, allowed
 * types and restrictions from the view proxy to the base arguments.
 * OperationFragment.InitializeFromArguments reads them back under the same keys.
 */
#region Using directives

using Android.App;
using Android.Content.PM;
using Android.OS;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using System;

#endregion

namespace Fenrovo.Taltedex.Operations
{
    /// <summary>
    /// Base sale operation activity
    /// </summary>
    public abstract class OperationActivity<TFragment> : BaseOperationActivity<TFragment>
        where TFragment : Android.Support.V4.App.Fragment, IOperationView, new()
    {
        #region Construction

        /// <summary>
        /// NeedsResurrection is switched off for every operation activity before any subclass
        /// constructor body runs.
        /// </summary>
        protected OperationActivity() 
        {
            NeedsResurrection = false;
        }

        #endregion

        #region BaseOperationActivity members

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var args = base.CreateFragmentArguments(viewProxy);
            // Nothing is added when the base returns no Bundle or when the proxy is not an
            // OperationViewProxy; the base result is returned unchanged either way.
            if (args != null)
            {
                var sproxy = viewProxy as OperationViewProxy;
                if (sproxy != null) {
                    // Put only when it has a value. The fragment reads a missing int as 0 and
                    // treats 0 as no header.
                    if (sproxy.HeaderID.HasValue)
                        args.PutInt("HeaderID", sproxy.HeaderID.Value);
                    args.PutString("OperationCode", sproxy.OperationCode);
                    // The flags enum travels as an int and is cast back by the fragment.
                    // Restrictions travel as a JSON string and are left out when null.
                    args.PutInt("AllowedOperationTypes", Convert.ToInt32(sproxy.AllowedOperationTypes));
                    if (sproxy.Restrictions != null)
                        args.PutString("Restrictions", JsonHelper.SerializeObject(sproxy.Restrictions));
                }
            }
            return args;
        }

        #endregion
    }
}
