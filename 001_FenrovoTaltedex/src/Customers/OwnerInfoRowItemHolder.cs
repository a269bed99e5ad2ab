/*
 * Row holder for an owner in the owners list. Before the shared customer row binding in the base
 * holder runs, it sets the row's selection state from whether the owner's business object is
 * active.
 */
#region Using directives

#endregion

namespace Fenrovo.Taltedex.Customers {
/// <summary>
/// Representa los titulares de un elemento de informacion del cliente.
/// </summary>
public class OwnerInfoRowItemHolder : Fenrovo.Taltedex.Customers.BaseCustomerRowItemHolder<Fenrovo.Taltedex.Presenters.Customers.OwnerInfoRowItem> {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase OwnerInfoRowItemHolder.
	/// </summary>
	public OwnerInfoRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
		: base(javaReference, transfer)
	{
	}

	/// <summary>
	/// Inicializa una nueva instancia de la clase OwnerInfoRowItemHolder.
	/// </summary>
	/// <param name="itemView"> Vista asociada al titular.</param>
	public OwnerInfoRowItemHolder(Android.Views.View itemView)
		: base(itemView)
	{
	}

	#endregion // Constructors

	#region Protected methods

	/// <summary>
	/// Actualiza los datos del elemento de fila enlazado con el titular.
	/// </summary>
	/// <param name="item"> Elemento de fila a actualizar.</param>
	/// <param name="isExpanded"> true si el titular se encuentra expandido, en caso contrario false.</param>
	/// <param name="highlightedText"> Texto a resaltar.</param>
	protected override void OnUpdate(Fenrovo.Taltedex.Presenters.Customers.OwnerInfoRowItem item, bool isExpanded, string highlightedText) {
		// Bluetooth rows always pass true at this point, while owners pass their active flag, so
		// inactive owners get false. The selection is updated before base.OnUpdate, so the base
		// binding runs with it already set.
		this.UpdateSelection(item, item.BusinessObject.IsActive);

		base.OnUpdate(item, isExpanded, highlightedText);
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Customers
