#region Using directives

using Fenrovo.Taltedex.Presenters.Customers;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Representa un proxy de la vista del presentador OwnerDetailPresenter.
/// </summary>
public class OwnerDetailViewProxy : Fenrovo.Taltedex.Customers.EntityDetailViewProxy,
	Fenrovo.Taltedex.Presenters.Customers.IOwnerDetailView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase OwnerDetailViewProxy.
	/// </summary>
	public OwnerDetailViewProxy()
		: base(typeof(Fenrovo.Taltedex.Customers.OwnerDetailActivity))
	{
	}

	#endregion // Constructors

	#region IOwnerDetailView Members

	/// <summary>
	/// Obtiene o establece los datos del cliente.
	/// </summary>
	public Fenrovo.Taltedex.Business.Model.Customers.Customer Customer { get; set; }

	#endregion // IOwnerDetailView Members
}
} // Fenrovo.Taltedex.Customers
