/*
 * Declares the Android activity for taking an order's product; all of its behaviour comes from
 * OperationProductActivity specialised with TakeOrderProductFragment.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Orders
{
    [Activity]
    public class TakeOrderProductActivity : OperationProductActivity<TakeOrderProductFragment>
    {        
    }
}
