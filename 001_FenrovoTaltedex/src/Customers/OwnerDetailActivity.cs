/*
 * Builds the owner detail fragment's arguments by extending the base entity bundle with the
 * owner's customer, serialized as JSON.
 */
#region Using directives

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Presenta y edita el detalle de un due±o de notificación.
/// </summary>
[Android.App.Activity()]
public class OwnerDetailActivity : Fenrovo.Taltedex.Customers.EntityDetailActivity<Fenrovo.Taltedex.Customers.OwnerDetailFragment> {
	#region Protected methods

	protected override Android.OS.Bundle CreateEntityFragmentArguments(Fenrovo.Taltedex.Customers.EntityDetailViewProxy entityDetailView) {
		Android.OS.Bundle fragmentArgs = base.CreateEntityFragmentArguments(entityDetailView);

		Fenrovo.Taltedex.Customers.OwnerDetailViewProxy viewProxy = entityDetailView as Fenrovo.Taltedex.Customers.OwnerDetailViewProxy;

		// The customer is added only when the proxy is an owner proxy that has a customer;
		// otherwise the fragment finds no value under that key. The key text must equal the
		// fragment's CustomerKey constant.
		if (viewProxy?.Customer != null) {
			fragmentArgs.PutString("Customer", Fenrovo.CompactFramework.Serialization.JsonHelper.SerializeObject<Fenrovo.Taltedex.Business.Model.Customers.Customer>(viewProxy.Customer));
		}

		return fragmentArgs;
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
