/*
 * Packs an EditMessageViewProxy's message and category into the bundle that EditMessageFragment
 * reads back. The message is stored as JSON text under MessageKey and the category as an int under
 * CategoryKey.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Offers;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Edit message activity
    /// </summary>
    [Activity]
    public class EditMessageActivity : FragmentActivity<EditMessageFragment>
    {
        #region methods

        /// <summary>
        /// Create fragment arguments
        /// </summary>
        /// <param name="viewProxy">View proxy</param>
        /// <returns>Fragment arguments</returns>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Stays null when the proxy is not an EditMessageViewProxy, so no arguments are
            // produced then.
            Bundle result = null;
            //
            EditMessageViewProxy proxy = viewProxy as EditMessageViewProxy;
            if (proxy != null)
            {
                result = new Bundle();
                result.PutString(EditMessageFragment.MessageKey, JsonHelper.SerializeObject(proxy.Message));
                // Convert.ToInt32 on the enum stores its underlying number, e.g. a category with
                // value 2 is stored as 2, and the fragment casts that int back to
                // MessageCategories.
                result.PutInt(EditMessageFragment.CategoryKey, Convert.ToInt32(proxy.Category));
            }
            //
            return result;
        }

        #endregion
    }
}
