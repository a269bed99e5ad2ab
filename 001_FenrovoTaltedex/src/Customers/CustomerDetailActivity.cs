/*
 * Declares an Android activity that hosts CustomerDetailFragment and inherits all of its behaviour
 * from EntityDetailActivity.
 */
using Android.App;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    [Activity]
    public class CustomerDetailActivity:EntityDetailActivity<CustomerDetailFragment>
    {
    }
}
