/*
 * Pairs the take-order promotions fragment, which works through OperationPromotionsFragment with
 * TakeOrderPromotionsPresenter, with a view proxy for ITakeOrderPromotionsView. The proxy passes
 * TakeOrderPromotionsActivity's type to its base, which links it to that activity. Neither class
 * adds members.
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
using Fenrovo.Taltedex.Presenters.Orders;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Operations;

namespace Fenrovo.Taltedex.Orders
{
    public class TakeOrderPromotionsFragment : OperationPromotionsFragment<TakeOrderPromotionsPresenter>, ITakeOrderPromotionsView
    {
    }

    class TakeOrderPromotionsViewProxy : OperationPromotionsViewProxy, ITakeOrderPromotionsView
    {
        public TakeOrderPromotionsViewProxy()
            : base(typeof(TakeOrderPromotionsActivity))
        {
        }
    }
}
