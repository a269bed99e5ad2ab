/*
 * Owner detail fragment that first reads the base entity arguments and then restores the owner's
 * customer from the JSON string that the owner detail activity stored under CustomerKey.
 */
#region Using directives

using Fenrovo.Taltedex.Presenters.Customers;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Presenta y edita el detalle de un due±o de notificación.
/// </summary>
public class OwnerDetailFragment : Fenrovo.Taltedex.Customers.EntityDetailFragment<Fenrovo.Taltedex.Presenters.Customers.OwnerDetailPresenter>,
	Fenrovo.Taltedex.Presenters.Customers.IOwnerDetailView
{
	#region Constants

	public const string CustomerKey = "Customer";

	#endregion // Constants

	#region Protected methods

	protected override void InitializeFromArguments(Android.OS.Bundle args) {
		base.InitializeFromArguments(args);

		// The base arguments are read first; when the key is absent, null is passed to the
		// deserializer.
		this.Customer = Fenrovo.CompactFramework.Serialization.JsonHelper.DeserializeObject<Fenrovo.Taltedex.Business.Model.Customers.Customer>(args.GetString(CustomerKey, null));
	}

	#endregion // Protected methods

	#region IOwnerDetailView Members

	/// <summary>
	/// Obtiene o establece los datos del cliente.
	/// </summary>
	public Fenrovo.Taltedex.Business.Model.Customers.Customer Customer { get; set; }

	#endregion // IOwnerDetailView Members
}
} // Fenrovo.Taltedex.Customers
