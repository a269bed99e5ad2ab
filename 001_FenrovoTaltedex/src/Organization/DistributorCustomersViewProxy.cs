using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Organization;

namespace Fenrovo.Taltedex.Organization
{
	public class DistributorCustomersViewProxy : ListViewProxy, IDistributorCustomersView
	{
		public DistributorCustomersViewProxy()
			: base(typeof(DistributorCustomersActivity))
		{
		}

		#region IDistributorCustomersView Members

		/// <summary>
		/// Left empty, so selection count updates sent to the proxy are ignored.
		/// </summary>
		public void UpdateCustomersSelectionText(int count)
		{
		}

		#endregion
	}
}
