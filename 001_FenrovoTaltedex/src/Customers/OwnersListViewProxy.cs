#region Using directives

using Fenrovo.Taltedex.Presenters.Customers;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Representa un proxy de la vista del presentador OwnersListPresenter.
/// </summary>
public class OwnersListViewProxy : Fenrovo.CompactFramework.UI.ListViewProxy, Fenrovo.Taltedex.Presenters.Customers.IOwnersListView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase OwnersListViewProxy.
	/// </summary>
	public OwnersListViewProxy()
		: base(typeof(Fenrovo.Taltedex.Customers.OwnersListActivity))
	{
	}

	#endregion // Constructors
}
} // Fenrovo.Taltedex.Customers
