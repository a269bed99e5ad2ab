/*
 * Gives the messages screen its own layout and builds the fragment arguments from a
 * MessagesViewProxy: the title under the literal key "Title" and the read-check flag under
 * MessagesFragment.VerifyReadMessagesKey.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Presenters.Messages;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Messages activity
    /// </summary>
    [Activity]
    public class MessagesActivity : FragmentActivity<MessagesFragment>
    {
        #region methods

        /// <summary>
        /// Create fragment arguments
        /// </summary>
        /// <param name="viewProxy">View proxy</param>
        /// <returns>Fragment arguments</returns>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Stays null when the proxy is not a MessagesViewProxy.
            Bundle result = null;
            //
            MessagesViewProxy proxy = viewProxy as MessagesViewProxy;
            if (proxy != null)
            {
                result = new Bundle();
                // The literal "Title" has to match the one
                // MessagesFragment.InitializeFromArguments reads; no shared constant links the
                // two.
                result.PutString("Title", proxy.Title);
                result.PutBoolean(MessagesFragment.VerifyReadMessagesKey, proxy.VerifyReadMessages);
            }
            //
            return result;
        }

        #endregion

        #region properties

        /// <summary>
        /// Activity layout id
        /// </summary>
        protected override int ActivityLayoutId
        {
            get
            {
                // Replaces the base activity layout with Resource.Layout.Messages.
                return Resource.Layout.Messages;
            }
        }

        #endregion
    }
}
