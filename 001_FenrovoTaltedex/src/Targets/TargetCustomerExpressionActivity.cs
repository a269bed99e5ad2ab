/*
 * Starts the customer-expression fragment in a dialog-themed activity and turns the view proxy's
 * state into the fragment's argument bundle.
 */
#region Using

using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Expressions;

#endregion
#region Class TargetCustomerExpressionActivity

namespace Fenrovo.Taltedex.Targets
{
  [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
  public class TargetCustomerExpressionActivity : FragmentActivity<TargetCustomerExpressionFragment>
  {
    #region Overrides

    protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
    {
      // The result is null when the proxy is not a TargetCustomerExpressionViewProxy and an empty
      // bundle when the proxy has no expression. Otherwise the bundle carries the expression as
      // JSON under the key that TargetCustomerExpressionFragment reads back.
      Bundle args = null;

      TargetCustomerExpressionViewProxy proxy = viewProxy as TargetCustomerExpressionViewProxy;
      if (proxy != null)
      {
        args = new Bundle();
        if (proxy.CurrentExpression != null)
        {
          args.PutString("CurrentExpression", JsonHelper.SerializeObject<ExpressionInfo>(proxy.CurrentExpression));
        }
      }

      return args;
    }

    #endregion
  }

  #endregion
}
