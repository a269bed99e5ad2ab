/*
 * Holds the customer-expression view state for the presenter and names
 * TargetCustomerExpressionActivity as the activity to start. Of its properties, that activity
 * carries only CurrentExpression into the fragment's arguments.
 */
#region Using

using Android.App;
using Android.Content;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Expressions;
using TT = Fenrovo.Taltedex.Presenters.Targets;

#endregion
#region Class TargetCustomerExpressionViewProxy

namespace Fenrovo.Taltedex.Targets
{
  public class TargetCustomerExpressionViewProxy : ListViewProxy, TT.ITargetCustomerExpressionView
  {
    public TargetCustomerExpressionViewProxy()
      : base(typeof(TargetCustomerExpressionActivity))
    {
    }

    #region ITargetCustomerExpressionView implementation

    public ExpressionInfo CurrentExpression { get; set; }

    public bool ExcludeAchievedCustomers { get; set; }

    #endregion
  }
}
#endregion
