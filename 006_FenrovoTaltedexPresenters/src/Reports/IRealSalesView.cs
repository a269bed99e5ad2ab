/*
 * List view contract for real sales that holds one selected customer ID.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Reports
{
    public interface IRealSalesView: IListView
    {
        int SelectedCustomerID { get; set; }
    }
}
