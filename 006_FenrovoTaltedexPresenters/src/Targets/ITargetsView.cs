/*
 * List view with tabs that also carries a nullable CustomerID.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Targets
{
	public interface ITargetsView : IListView, ITabView
	{
		int? CustomerID { get; set; }
	}
}
