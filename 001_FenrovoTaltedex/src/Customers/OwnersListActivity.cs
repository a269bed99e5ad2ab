/*
 * Starts the owners list fragment and passes it the proxy's selection mode as an int and the
 * proxy's delay-load flag.
 */
#region Using directives

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Actividad que permite presentar el listado de clientes.
/// </summary>
[Android.App.ActivityAttribute()]
public class OwnersListActivity : Fenrovo.CompactFramework.UI.FragmentActivity<Fenrovo.Taltedex.Customers.OwnersListFragment> {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase OwnersListActivity.
	/// </summary>
	public OwnersListActivity() {
		// Set in the constructor, so the value is in place before any lifecycle method runs.
		this.NeedsResurrection = false;
	}

	#endregion // Constructors

	#region Protected methods

	protected override Android.OS.Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		Android.OS.Bundle result = null;

		Fenrovo.Taltedex.Customers.OwnersListViewProxy viewProxyBase = viewProxy as Fenrovo.Taltedex.Customers.OwnersListViewProxy;

		// For any other proxy type the bundle stays null. With an owners list proxy, the enum is
		// stored as its integer value, and the fragment casts it back.
		if (viewProxyBase != null) {
			result = new Android.OS.Bundle();
			result.PutInt("SelectionMode", System.Convert.ToInt32(viewProxyBase.SelectionMode));
			result.PutBoolean("DelayLoad", viewProxyBase.DelayLoad);
		}

		return result;
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
