/*
 * Detail fragment for editing the days and times a customer is visited. It restores the title,
 * update flag and visit days from its arguments, and when the screen is saved with Yes, it hands
 * the edited days back to the view proxy.
 */
#region Using directives

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Fragmento que permite editar los dias y horarios en los que se visita un cliente.
/// </summary>
public class VisitDaysFragment : Fenrovo.CompactFramework.UI.DetailFragment<Fenrovo.Taltedex.Presenters.Customers.VisitDaysPresenter>,
	Fenrovo.Taltedex.Presenters.Customers.IVisitDaysView
{
	#region Constants

	internal const string DaysMaskListKey = "DaysMaskList";

	#endregion // Constants

	#region Protected methods

	protected override void InitializeFromArguments(Android.OS.Bundle args) {
		// Missing values default to an empty title and no update permission.
		this.Title = args.GetString("Title", string.Empty);
		this.AllowUpdate = args.GetBoolean("AllowUpdate", false);
		this.DaysMaskList = Fenrovo.CompactFramework.Serialization.JsonHelper.DeserializeObject<Fenrovo.Taltedex.Business.Model.Customers.DaysMaskList>(args.GetString(DaysMaskListKey, null));
	}

	protected override void UpdateViewProxy(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		base.UpdateViewProxy(viewProxy);

		Fenrovo.Taltedex.Presenters.Customers.IVisitDaysView viewProxyBase = viewProxy as Fenrovo.Taltedex.Presenters.Customers.IVisitDaysView;

		// Any other saving result, or a proxy that does not implement the visit days view, leaves
		// the proxy's days unchanged.
		if (viewProxyBase != null && viewProxyBase.SavingResult == Fenrovo.CompactFramework.Presentation.ViewResult.Yes) {
			viewProxyBase.DaysMaskList = this.DaysMaskList;
		}
	}

	#endregion // Protected methods

	#region IVisitDaysView Members

	/// <summary>
	/// Obtiene o establece los dias y horarios en los que se visita al cliente.
	/// </summary>
	public Fenrovo.Taltedex.Business.Model.Customers.DaysMaskList DaysMaskList { get; set; }

	#endregion // IVisitDaysView Members
}
} // Fenrovo.Taltedex.Customers
