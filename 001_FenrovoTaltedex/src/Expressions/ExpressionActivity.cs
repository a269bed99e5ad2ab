/*
 * Builds the argument bundle for the expression fragment from an ExpressionViewProxy. The proxy's
 * current expression is turned into JSON text under ExpressionViewProxy.CurrentExpressionKey, the
 * same key ExpressionFragment.InitializeFromArguments reads and deserializes.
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
using Fenrovo.Taltedex.Business.Model.Expressions;
using Fenrovo.Taltedex.Presenters.Expressions;

namespace Fenrovo.Taltedex.Expressions
{
    /// <summary>
    /// Expression activity
    /// </summary>
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class ExpressionActivity : FragmentActivity<ExpressionFragment>
    {
        #region methods

        /// <summary>
        /// Create fragment arguments
        /// </summary>
        /// <param name="viewProxy">View proxy</param>
        /// <returns>Fragment arguments</returns>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Stays null when the proxy is not an ExpressionViewProxy, so no arguments bundle is
            // produced in that case.
            Bundle result = null;
            //
            ExpressionViewProxy proxy = viewProxy as ExpressionViewProxy;
            if (proxy != null)
            {
                result = new Bundle();
                // expression
                if (proxy.CurrentExpression != null)
                {
                    // Only a non-null expression is written, so with a null expression the bundle
                    // exists but holds no entry under this key.
                    result.PutString(ExpressionViewProxy.CurrentExpressionKey, JsonHelper.SerializeObject(proxy.CurrentExpression));
                }
            }
            //
            return result;
        }

        #endregion
    }
}
