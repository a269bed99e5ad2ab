/*
 * Hosts the unvisited customers fragment and gives it no arguments, which matches the fragment's
 * empty argument reader; the proxy carries no values to pass.
 */
#region Using directives

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Actividad para presentar la lista de clientes pendientes de visita.
/// </summary>
[Android.App.ActivityAttribute()]
public class UnvisitedCustomersActivity : Fenrovo.CompactFramework.UI.FragmentActivity<Fenrovo.Taltedex.Customers.UnvisitedCustomersFragment> {
	#region Protected methods

	protected override Android.OS.Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		return null;
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
