/*
 * Activity for the offers screen. Its fragment arguments are exactly those DocumentsActivity
 * builds, because the override only forwards to the base.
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
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Documents;

namespace Fenrovo.Taltedex.Offers
{
    /// <summary>
    /// Offers activity
    /// </summary>
    [Activity]
    public class OffersActivity : DocumentsActivity<OffersFragment>
    {
        #region methods

        /// <summary>
        /// Create fragment arguments
        /// </summary>
        /// <param name="viewProxy">View proxy</param>
        /// <returns>Fragment arguments</returns>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // No offer-specific entries are added; any extra keys would be put into this bundle
            // before it is returned.
            Bundle result = base.CreateFragmentArguments(viewProxy);
            //
            return result;
        }

        #endregion
    }
}
