/*
 * List of customers pending a visit, using the unvisited customers row layout with the general
 * customer info row holder. It takes no arguments, and its view, state and destroy overrides only
 * delegate to the base class.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Fragmento que representa los clientes candidatos a visitar.
/// </summary>
public class UnvisitedCustomersFragment : Fenrovo.CompactFramework.UI.ListFragment<Fenrovo.Taltedex.Presenters.Customers.UnvisitedCustomersPresenter>,
	Fenrovo.Taltedex.Presenters.Customers.IUnvisitedCustomersView
{
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase UnvisitedCustomersFragment.
	/// </summary>
	public UnvisitedCustomersFragment() {
		// Set in the constructor, so closing the screen with the close button reports Cancel as
		// the view result.
		this.CloseButtonDefaultViewResult = Fenrovo.CompactFramework.Presentation.ViewResult.Cancel;
	}

	#endregion // Constructors

	#region Protected methods

	/// <summary>
	/// Left empty, matching the activity, which passes no bundle.
	/// </summary>
	protected override void InitializeFromArguments(Android.OS.Bundle args) {
	}

	protected override void InitializeWidgets(Android.Views.View view) {
		base.InitializeWidgets(view);
	}

	/// <summary>
	/// The factory builds the same holder type that is declared alongside it.
	/// </summary>
	protected override System.Collections.Generic.IList<Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo> ProvideListRowsInfo() {
		return new Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo[] {
			new Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo(
				Resource.Layout.UnvisitedCustomersRow,
				typeof(Fenrovo.Taltedex.Customers.CustomerInfoRowItemHolder),
				delegate(Android.Views.View itemView) {
					return new Fenrovo.Taltedex.Customers.CustomerInfoRowItemHolder(itemView);
				})
		};
	}

	public override void OnDestroyView() {
		base.OnDestroyView();
	}

	public override void OnSaveInstanceState(Android.OS.Bundle outState) {
		base.OnSaveInstanceState(outState);
	}

	protected override void OnRestoreInstanceState(Android.OS.Bundle savedInstanceState) {
		base.OnRestoreInstanceState(savedInstanceState);
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
