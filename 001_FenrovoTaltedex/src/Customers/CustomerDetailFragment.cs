/*
 * Fragment that binds CustomerDetailPresenter to ICustomerDetailView. It declares no members of
 * its own, so all of its behaviour comes from EntityDetailFragment.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Newtonsoft.Json.Bson;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class CustomerDetailFragment:EntityDetailFragment<CustomerDetailPresenter>,
        ICustomerDetailView
    {
    }
}
