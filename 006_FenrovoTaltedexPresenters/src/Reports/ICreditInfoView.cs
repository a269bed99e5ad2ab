/*
 * Detail view contract for the credit information of the selected customer.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public interface ICreditInfoView: IDetailView
    {
        CustomerRowItem SelectedCustomer { get; set; }
    }
}
