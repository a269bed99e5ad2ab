/*
 * Ties the customer ranks list view to CustomerRanksActivity by passing that activity type to the
 * ListViewProxy base.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
	public class CustomerRanksViewProxy : ListViewProxy, ICustomerRanksView
	{
		public CustomerRanksViewProxy() : base(typeof(CustomerRanksActivity))
		{
		}
	}
}
