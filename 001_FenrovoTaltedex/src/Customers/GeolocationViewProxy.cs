#region Using directives

using Fenrovo.Taltedex.Presenters.Customers;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Representa un proxy de la vista del presentador GeolocationPresenter.
/// </summary>
public class GeolocationViewProxy : Fenrovo.CompactFramework.UI.DetailViewProxy, Fenrovo.Taltedex.Presenters.Customers.IGeolocationView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase GeolocationViewProxy.
	/// </summary>
	public GeolocationViewProxy()
		: base(typeof(Fenrovo.Taltedex.Customers.GeolocationActivity))
	{
	}

	#endregion // Constructors

	#region IGeolocationView Members

	/// <summary>
	/// Obtiene o establece un valor que especifica si se podr  actualizar la geolocalizaci¢n del cliente.
	/// </summary>
	/// <value>
	/// true si el cliente de geolocalizaci¢n del cliente se podr  actualizar, en caso contrario false.
	/// </value>
	public bool AllowUpdateLocation { get; set; }

	/// <summary>
	/// Obtiene o establece el cliente que se est  editando.
	/// </summary>
	public Fenrovo.Taltedex.Presenters.Customers.CustomerRowItem SelectedCustomer { get; set; }

	/// <summary>
	/// Obtiene o establece la direcci¢n para la cual se actualizar  su geolocalizaci¢n.
	/// </summary>
	public Fenrovo.Taltedex.Business.Model.Customers.DeliveryAddress DeliveryAddress { get; set; }

	/// <summary>
	/// Obtiene o establece la direcci¢n donde se actualizar  su geolocalizaci¢n.
	/// </summary>
	public Fenrovo.Taltedex.Business.Model.Customers.Address Address { get; set; }

	#endregion // IGeolocationView Members
}
} // Fenrovo.Taltedex.Customers
