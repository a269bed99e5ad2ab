/*
 * Activity that hosts CustomersFragment in the layout with app bar and drawer, and enables
 * rotation before the base configuration runs. It turns a CustomersViewProxy into fragment
 * arguments, passing only the current employee as a JSON string under CurrentEmployeeKey.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Customers
{
    [Activity]
    public class CustomersActivity:FragmentActivity<CustomersFragment>
    {
        /// <summary>
        /// The fragment must read the employee JSON under this same key.
        /// </summary>
        internal const string CurrentEmployeeKey = "CurrentEmployee";

        protected override int ActivityLayoutId => Resource.Layout.FragmentActivityWithAppBarAndDrawer;

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // Any other proxy type yields a null bundle.
            Bundle result = null;
            var proxy = viewProxy as CustomersViewProxy;
            if(proxy!=null)
            {
                result = new Bundle();
                // A proxy with no current employee gives an empty bundle, so this key is absent.
                if(proxy.CurrentEmployee!=null)
                    result.PutString(CurrentEmployeeKey, JsonHelper.SerializeCustomObject(proxy.CurrentEmployee));
            }

            return result;
        }
        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation();

            base.ConfigureActivity(savedInstanceState);
        }
    }
}
