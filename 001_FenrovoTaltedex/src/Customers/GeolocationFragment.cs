/*
 * Geolocation detail screen for a customer. It reads from its arguments whether the location may
 * be updated, plus the selected customer, delivery address and address, which arrive as JSON
 * strings. The detail view is laid out in three columns. When the screen closes with a Yes saving
 * result, the three objects are copied back to the view proxy so the caller sees the edited
 * values; any other result leaves the proxy untouched.
 */
#region Using directives


#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Fragmento que maneja la actualizaci¢n de la geolocalizaci¢n de un cliente.
/// </summary>
public class GeolocationFragment : Fenrovo.CompactFramework.UI.DetailFragment<Fenrovo.Taltedex.Presenters.Customers.GeolocationPresenter>,
	Fenrovo.Taltedex.Presenters.Customers.IGeolocationView
{
	#region Constants

	/// <summary>
	/// These argument keys are shared with the code that builds the bundle, and a key must match
	/// its writer or the value is not read.
	/// </summary>
	internal const string AllowUpdateLocationKey = "AllowUpdateLocation";
	internal const string SelectedCustomerKey = "SelectedCustomer";
	internal const string DeliveryAddressKey = "DeliveryAddress";
	internal const string AddressKey = "Address";

	#endregion // Constants

	#region Protected methods

	/// <summary>
	/// Inicializa el fragmento a partir de los par metros de inicializaci¢n.
	/// </summary>
	/// <param name="args"> Par metros de inicializaci¢n.</param>
	protected override void InitializeFromArguments(Android.OS.Bundle args) {
		// A missing flag means no location update is allowed.
		this.AllowUpdateLocation = args.GetBoolean(AllowUpdateLocationKey, false);

		// Each object is optional: only keys that are present get deserialized, so an absent key
		// leaves the property at its current value, which is null on a new fragment.
		if (args.ContainsKey(SelectedCustomerKey)) {
			this.SelectedCustomer = Fenrovo.CompactFramework.Serialization.JsonHelper.DeserializeObject<Fenrovo.Taltedex.Presenters.Customers.CustomerRowItem>(args.GetString(SelectedCustomerKey, null));
		}
		if (args.ContainsKey(DeliveryAddressKey)) {
			this.DeliveryAddress = Fenrovo.CompactFramework.Serialization.JsonHelper.DeserializeObject<Fenrovo.Taltedex.Business.Model.Customers.DeliveryAddress>(args.GetString(DeliveryAddressKey, null));
		}
		if (args.ContainsKey(AddressKey)) {
			this.Address = Fenrovo.CompactFramework.Serialization.JsonHelper.DeserializeObject<Fenrovo.Taltedex.Business.Model.Customers.Address>(args.GetString(AddressKey, null));
		}
	}

	protected override void UpdateViewProxy(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		base.UpdateViewProxy(viewProxy);

		Fenrovo.Taltedex.Presenters.Customers.IGeolocationView viewProxyBase = viewProxy as Fenrovo.Taltedex.Presenters.Customers.IGeolocationView;

		// The null check also covers a proxy that does not implement the geolocation view, and in
		// that case nothing is written back.
		if (viewProxyBase != null && viewProxyBase.SavingResult == Fenrovo.CompactFramework.Presentation.ViewResult.Yes) {
			viewProxyBase.SelectedCustomer = this.SelectedCustomer;
			viewProxyBase.DeliveryAddress = this.DeliveryAddress;
			viewProxyBase.Address = this.Address;
		}
	}

	protected override void InitializeWidgets(Android.Views.View view) {
		base.InitializeWidgets(view);

		this.DetailView.ColumnsCount = 3;
	}

	#endregion // Protected methods

	#region IGeolocationView Members

	/// <summary>
	/// Obtiene o establece un valor que especifica si se podr  actualizar la geolocalizaci¢n del cliente.
	/// </summary>
	/// <value>
	/// true si el cliente de geolocalizaci¢n del cliente se podr  actualizar, en caso contrario false.
	/// </value>
	public bool AllowUpdateLocation { get; set; }

	/// <summary>
	/// Obtiene o establece el cliente a actualizar su geolocalizaci¢n.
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
