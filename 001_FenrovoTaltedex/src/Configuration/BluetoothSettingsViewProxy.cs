/*
 * Carries the Bluetooth settings values between the presenter and the settings activity named in
 * the constructor, and that activity turns them into fragment arguments.
 */
#region Using directives

using Fenrovo.Taltedex.Presenters.Configuration;
#endregion // Using directives

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Representa un proxy de la vista del presentador BluetoothSettingsPresenter.
/// </summary>
public class BluetoothSettingsViewProxy : Fenrovo.CompactFramework.UI.ListViewProxy, Fenrovo.Taltedex.Presenters.Configuration.IBluetoothSettingsView {
	#region Constructors

	/// <summary>
	/// Inicializa una nueva instancia de la clase BluetoothSettingsViewProxy.
	/// </summary>
	public BluetoothSettingsViewProxy()
		: base(typeof(Fenrovo.Taltedex.Configuration.BluetoothSettingsActivity))
	{
	}

	#endregion // Constructors

	public string BluetoothAddress { get; set; }

	public string BluetoothName { get; set; }

	public int MobilePrinterID { get; set; }

	public bool ShouldLoadSaveSettings { get; set; }

	/// <summary>
	/// Both view actions do nothing on the proxy; only the live fragment updates the header or
	/// opens the system settings.
	/// </summary>
	public void UpdateHeaderText(string text) {}

	public void OpenSystemSettings()
	{}

}
} // Fenrovo.Taltedex.Configuration
