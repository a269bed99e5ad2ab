using Android.OS;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Credit information; the presenter adds the items to the detail view.
    /// </summary>
    public class CreditInfoFragment : DetailFragment<CreditInfoPresenter>, ICreditInfoView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing key leaves no customer selected.
            SelectedCustomer = JsonHelper.DeserializeObject<CustomerRowItem>(args.GetString(CreditInfoViewProxy.SelectedCustomerKey));
        }

        public CustomerRowItem SelectedCustomer { get; set; }
    }
}
