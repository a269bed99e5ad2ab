#region Using directives

using Fenrovo.Taltedex.Presenters.Customers;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Representa un proxy de la vista del presentador de los clientes candidatos a visitar.
/// </summary>
public class UnvisitedCustomersViewProxy : Fenrovo.CompactFramework.UI.ListViewProxy,
	Fenrovo.Taltedex.Presenters.Customers.IUnvisitedCustomersView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase UnvisitedCustomersViewProxy.
	/// </summary>
	public UnvisitedCustomersViewProxy()
		: base(typeof(Fenrovo.Taltedex.Customers.UnvisitedCustomersActivity))
	{
	}

	#endregion // Constructors
}
} // Fenrovo.Taltedex.Customers
