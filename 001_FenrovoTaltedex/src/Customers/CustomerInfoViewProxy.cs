/*
 * Carries the dashboard's launch data (selected customer, navigation context, default navigation
 * item name and employee id) and passes CustomerInfoActivity to its base. OnWriteJson and
 * OnReadJson persist these four values under the internal key constants. CustomerInfoActivity and
 * CustomerInfoFragment use the same constants as bundle keys, so renaming one changes both the
 * JSON format and the bundle format.
 */
using Android.App;

using Newtonsoft.Json;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class CustomerInfoViewProxy:SmartPartDashboardViewProxy,
        ICustomerInfoView
    {
        #region Internal members
        /// <summary>
        /// These names serve both as JSON property names here and as Bundle keys in
        /// CustomerInfoActivity and CustomerInfoFragment.
        /// </summary>
        internal const string SelectedCustomerKey = "SelectedCustomer";
        internal const string NavigationContextKey = "NavigationContext";
        internal const string DefaultNavigationItemNameKey = "DefaultNavigationItemName";
        internal const string CurrentEmployeeIDKey = "CurrentEmployeeID";
        #endregion

        public CustomerInfoViewProxy()
            : base(typeof(CustomerInfoActivity))
        {
            
        }

        public CustomerRowItem SelectedCustomer
        {
            get;
            set;
        }
        public NavigationContext NavigationContext
        {
            get;
            set;
        }
        public string DefaultNavigationItemName
        {
            get;
            set;
        }
        public int CurrentEmployeeID
        {
            get;
            set;
        }

        protected override void OnWriteJson(Newtonsoft.Json.JsonTextWriter writer)
        {
            // The base properties are written first, and these four follow them.
            base.OnWriteJson(writer);
            // The customer is written as a nested object; the other three are written as plain
            // values.
            writer.WritePropertyObject(SelectedCustomerKey, SelectedCustomer);
            writer.WritePropertyValue(NavigationContextKey, NavigationContext);
            writer.WritePropertyValue(DefaultNavigationItemNameKey, DefaultNavigationItemName);
            writer.WritePropertyValue(CurrentEmployeeIDKey, CurrentEmployeeID);
        }

        protected override void OnReadJson(Newtonsoft.Json.JsonTextReader reader, string currentProperty)
        {
            // The method is called once per property name. Names it does not know go to the base,
            // so the base's own properties are still restored.
            switch(currentProperty)
            {
                case SelectedCustomerKey:
                    // Unlike the other three cases, the customer is assigned without a success
                    // check.
                    SelectedCustomer = reader.ReadPropertyObject<CustomerRowItem>();
                    break;
                case NavigationContextKey:
                    NavigationContext navCtx;
                    // When TryReadPropertyValue returns false, the property keeps its current
                    // value; for example, CurrentEmployeeID stays 0 on a new proxy.
                    if(reader.TryReadPropertyValue(out navCtx))
                        NavigationContext = navCtx;
                    break;
                case DefaultNavigationItemNameKey:
                    string name;
                    if(reader.TryReadPropertyValue(out name))
                        DefaultNavigationItemName = name;
                    break;
                case CurrentEmployeeIDKey:
                    int empId;
                    if(reader.TryReadPropertyValue(out empId))
                        CurrentEmployeeID = empId;
                    break;
                default:
                    base.OnReadJson(reader, currentProperty);
                    break;
            }
        }
    }
}
