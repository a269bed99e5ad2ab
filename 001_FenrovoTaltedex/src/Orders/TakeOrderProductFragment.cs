/*
 * Pairs the take-order product fragment with its view proxy. The fragment gets its behaviour from
 * OperationProductFragment bound to TakeOrderProductPresenter and exposes ITakeOrderProductView.
 * The proxy implements the same interface and passes TakeOrderProductActivity's type to its base,
 * tying the proxy to that activity. Neither class adds members.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Products;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Orders
{
    public class TakeOrderProductFragment : OperationProductFragment<TakeOrderProductPresenter>, ITakeOrderProductView
    {
    }

    class TakeOrderProductViewProxy : OperationProductViewProxy, ITakeOrderProductView
    {
        public TakeOrderProductViewProxy()
            : base(typeof(TakeOrderProductActivity))
        {
        }
    }
}
