/*
 * Hosts the customer dashboard fragment as an activity and turns a CustomerInfoViewProxy into that
 * fragment's argument bundle. CustomerInfoFragment.InitializeFromArguments reads back the keys
 * written here, so the two methods must stay in step. The selected customer travels as JSON, and
 * the navigation context travels as an int.
 */
using System;

using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Customers
{
    [Activity]
    public class CustomerInfoActivity:SmartPartContainerActivity<CustomerInfoFragment>
    {
        protected override void ConfigureActivity(Bundle savedInstanceState)
        {
            EnableRotation();

            base.ConfigureActivity(savedInstanceState);

            // The back key is the fragment's custom button: it closes the dashboard through the
            // presenter (PrepareCloseView ends a visit with its checks and reason).
            SetBackNavigationButton(PredefinedButtons.Custom);
        }
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            // For any other proxy type the result stays null, and the fragment gets no arguments.
            Bundle result = null;
            var proxy = viewProxy as CustomerInfoViewProxy;
            if(proxy!=null)
            {
                result = new Bundle();
                // The enum is stored as its integer value, and the fragment casts that value back
                // to NavigationContext.
                result.PutInt(CustomerInfoViewProxy.NavigationContextKey, Convert.ToInt32(proxy.NavigationContext));
                // A null customer or an empty item name is left out of the bundle, so the
                // fragment's GetString returns null for that key.
                if(proxy.SelectedCustomer!=null)
                    result.PutString(CustomerInfoViewProxy.SelectedCustomerKey, JsonHelper.SerializeObject(proxy.SelectedCustomer));
                if (!string.IsNullOrEmpty(proxy.DefaultNavigationItemName))
                    result.PutString(CustomerInfoViewProxy.DefaultNavigationItemNameKey, proxy.DefaultNavigationItemName);
                // The employee id is always written. A bundle without this key would read back as
                // 0.
                result.PutInt(CustomerInfoViewProxy.CurrentEmployeeIDKey, proxy.CurrentEmployeeID);
            }

            return result;
        }
    }
}
