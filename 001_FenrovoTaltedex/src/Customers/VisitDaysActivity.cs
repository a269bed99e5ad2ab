/*
 * Starts the visit days fragment and passes it the proxy's title, its update permission and, when
 * present, the visit days serialized as JSON.
 */
#region Using directives

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Actividad que permite modificar los dias y horarios en los que se visita un cliente.
/// </summary>
[Android.App.ActivityAttribute()]
public class VisitDaysActivity : Fenrovo.CompactFramework.UI.FragmentActivity<Fenrovo.Taltedex.Customers.VisitDaysFragment> {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase VisitDaysActivity.
	/// </summary>
	public VisitDaysActivity() {
		this.NeedsResurrection = false;
	}

	#endregion // Constructors

	#region Protected methods

	protected override Android.OS.Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		// The bundle stays null unless the proxy is a visit days proxy, and the fragment then runs
		// on its defaults.
		Android.OS.Bundle result = null;

		Fenrovo.Taltedex.Customers.VisitDaysViewProxy viewProxyBase = viewProxy as Fenrovo.Taltedex.Customers.VisitDaysViewProxy;

		if (viewProxyBase != null) {
			result = new Android.OS.Bundle();
			result.PutString("Title", viewProxyBase.Title);
			result.PutBoolean("AllowUpdate", viewProxyBase.AllowUpdate);
			// A null list adds no key, and the fragment then passes null to the deserializer. The
			// key text must equal the fragment's DaysMaskListKey.
			if (viewProxyBase.DaysMaskList != null) {
				result.PutString("DaysMaskList", Fenrovo.CompactFramework.Serialization.JsonHelper.SerializeObject<Fenrovo.Taltedex.Business.Model.Customers.DaysMaskList>(viewProxyBase.DaysMaskList));
			}
		}

		return result;
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
