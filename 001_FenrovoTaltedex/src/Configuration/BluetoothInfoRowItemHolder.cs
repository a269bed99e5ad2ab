/*
 * Binds one Bluetooth device row to its widgets. The name goes to the first text line and the
 * formatted address to the second, and the first line is drawn bold italic when the item is
 * flagged as last selected. One constructor takes a Java handle and the other takes the inflated
 * row view, and the settings fragment's row factory uses the second.
 */
#region Using directives

using Android.Graphics;
using Android.Views;
using Android.Widget;

#endregion

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Representa los titulares de un elemento de informacion de un dispositivo de Bluetooth.
/// </summary>
public class BluetoothInfoRowItemHolder : Fenrovo.CompactFramework.UI.Controls.DataListRowItemViewHolder<Fenrovo.Taltedex.Presenters.Configuration.BluetoothInfoRowItem> {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase BluetoothInfoRowItemHolder.
	/// </summary>
	public BluetoothInfoRowItemHolder(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
		: base(javaReference, transfer)
	{
	}

	/// <summary>
	/// Inicializa una nueva instancia de la clase BluetoothInfoRowItemHolder.
	/// </summary>
	/// <param name="itemView"> Vista asociada al titular.</param>
	public BluetoothInfoRowItemHolder(View itemView)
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
	protected override void OnUpdate(Fenrovo.Taltedex.Presenters.Configuration.BluetoothInfoRowItem item, bool isExpanded, string highlightedText) {
		this.Text1Widget.Text = item.Name;
		this.Text2Widget.Text = item.FormattedAddress;

		// The else branch resets the face, so a holder rebound from a last-selected item to
		// another item does not keep the bold italic style.
		if(item.LastSelected) {
			this.Text1Widget.SetTypeface(null, TypefaceStyle.BoldItalic);
		} else {
			this.Text1Widget.SetTypeface(null, TypefaceStyle.Normal);
		}

		this.UpdateSelection(item, true);
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Configuration
