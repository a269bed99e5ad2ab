/*
 * Packs the Bluetooth settings view proxy's name, address, printer ID and load flag into the
 * argument bundle that is handed to the settings fragment.
 */
#region Using directives

using Fenrovo.Taltedex.Configuration;
#endregion // Using directives

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Actividad que presenta la lista de dispositivos de Bluetooth y la configurciÛn
/// de la impresi÷n.
/// </summary>
[Android.App.Activity()]
public class BluetoothSettingsActivity : Fenrovo.CompactFramework.UI.FragmentActivity<Fenrovo.Taltedex.Configuration.BluetoothSettingsFragment> {
	#region Protected methods

	protected override Android.OS.Bundle CreateFragmentArguments(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		Android.OS.Bundle result = new Android.OS.Bundle();

		Fenrovo.Taltedex.Configuration.BluetoothSettingsViewProxy viewProxyBase = viewProxy as Fenrovo.Taltedex.Configuration.BluetoothSettingsViewProxy;

		// If the proxy is of another type, the bundle stays empty, and the fragment then reads
		// null strings, 0 and false. The keys written here must match the ones the fragment reads.
		if (viewProxyBase != null) {
			result.PutString("BluetoothName", viewProxyBase.BluetoothName);
			result.PutString("BluetoothAddress", viewProxyBase.BluetoothAddress);
			result.PutInt("MobilePrinterID", viewProxyBase.MobilePrinterID);
			result.PutBoolean("ShouldLoadSaveSettings", viewProxyBase.ShouldLoadSaveSettings);
		}

		return result;
	}

	#endregion // Protected methods
}
} // Fenrovo.Taltedex.Configuration
