/*
 * Owners list fragment that reads its selection mode and delay flag from the arguments, and builds
 * each row from the customer info row layout with an owner row holder.
 */
#region Using directives

using System.Collections.Generic;

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Fragmento que representa la vista del presentador de listados de clientes.
/// </summary>
public class OwnersListFragment : Fenrovo.CompactFramework.UI.ListFragment<Fenrovo.Taltedex.Presenters.Customers.OwnersListPresenter>,
	Fenrovo.Taltedex.Presenters.Customers.IOwnersListView {
	#region Protected methods

	protected override void InitializeFromArguments(Android.OS.Bundle args) {
		// Missing keys give selection mode 0, cast to the enum, and no delayed load.
		this.SelectionMode = (Fenrovo.CompactFramework.Presentation.SelectionMode)args.GetInt("SelectionMode", 0);
		this.DelayLoad = args.GetBoolean("DelayLoad", false);
	}

	/// <summary>
	/// The single row info ties the layout, the holder type and its factory together, and the
	/// factory must build the same type that it declares.
	/// </summary>
	protected override System.Collections.Generic.IList<Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo> ProvideListRowsInfo() {
		return new Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo[] {
			new Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo(
				Resource.Layout.CustomerInfoRow,
				typeof(Fenrovo.Taltedex.Customers.OwnerInfoRowItemHolder),
				delegate(Android.Views.View itemView) {
					return new Fenrovo.Taltedex.Customers.OwnerInfoRowItemHolder(itemView);
				})
		};
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
