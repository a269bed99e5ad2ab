/*
 * Shows the Bluetooth device list in single-selection mode with a header, and reloads it through
 * the presenter whenever the adapter state or a device's bond state changes. A broadcast receiver
 * is created and registered during widget setup and removed again when the view is destroyed, so
 * it lives only as long as the view. Launch values arrive through the argument bundle, and the
 * name and address are copied back to the view proxy afterwards. The row factory builds one
 * Bluetooth row holder per inflated row.
 */
#region Using directives

using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;

#endregion

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Fragmento que presenta y edita la lista de dispositivos de Bluetooth.
/// </summary>
public class BluetoothSettingsFragment : Fenrovo.CompactFramework.UI.ListFragment<Fenrovo.Taltedex.Presenters.Configuration.BluetoothSettingsPresenter>,
	Fenrovo.Taltedex.Presenters.Configuration.IBluetoothSettingsView
{
	/// <summary>
	/// Set only between widget setup and view destruction; a null value means no receiver is
	/// registered.
	/// </summary>
	private TaltedexBroadcastReceiver _receiverBrodcast;

	protected override void InitializeWidgets(View view) {
		base.InitializeWidgets(view);

		this.ListView.HeaderVisible = true;
		this.ListView.SelectionMode = Fenrovo.CompactFramework.Presentation.SelectionMode.Single;

		IntentFilter intentFilter = new IntentFilter();
		intentFilter.AddAction("android.bluetooth.adapter.action.STATE_CHANGED");
		intentFilter.AddAction("android.bluetooth.device.action.BOND_STATE_CHANGED");

		_receiverBrodcast = new TaltedexBroadcastReceiver();
		_receiverBrodcast.ReceiveEvent += this.OnReceiverBrodcast_ReceiveEvent;

		// The receiver is registered on the host activity, so it must be unregistered through that
		// same activity before the view goes away.
		this.Activity.RegisterReceiver(_receiverBrodcast, intentFilter);
	}

	public override void OnDestroyView() {
		// The null check and the reset make a second call harmless, and they avoid unregistering a
		// receiver that was never registered.
		if (_receiverBrodcast != null) {
			_receiverBrodcast.ReceiveEvent -= this.OnReceiverBrodcast_ReceiveEvent;
			this.Activity.UnregisterReceiver(_receiverBrodcast);
			_receiverBrodcast = null;
		}
		base.OnDestroyView();
	}

	async void OnReceiverBrodcast_ReceiveEvent(object sender, Fenrovo.Taltedex.Configuration.BroadcastReceiveEventArgs args) {
		Intent intent = args.Intent;

		// Every adapter state change, whether the adapter turned on or off, ends in a reload of
		// the list.
		if (intent.Action == BluetoothAdapter.ActionStateChanged) {
			Android.Bluetooth.State state = (Android.Bluetooth.State)intent.Extras.GetInt(BluetoothAdapter.ExtraState);

			if (state != Android.Bluetooth.State.On) {
			}

			await this.Presenter.LoadListDataAsync();
		} else if (intent.Action == BluetoothDevice.ActionBondStateChanged) {
			Bond bondState = (Bond)intent.Extras.GetInt(BluetoothDevice.ExtraBondState);

			// Only final bond states trigger a reload and the in-progress bonding state is
			// ignored, so a pairing attempt reloads once whether it ends bonded or unbonded.
			if (Bond.Bonded == bondState || Bond.None == bondState) {
				await this.Presenter.LoadListDataAsync();
			}
		}
	}

	public void UpdateHeaderText(string text) {
		this.ListView.HeaderText = text;
	}

	protected override void InitializeFromArguments(Android.OS.Bundle args) {
		this.BluetoothName = args.GetString("BluetoothName");
		this.BluetoothAddress = args.GetString("BluetoothAddress");
		this.MobilePrinterID = args.GetInt("MobilePrinterID");
		this.ShouldLoadSaveSettings = args.GetBoolean("ShouldLoadSaveSettings");
	}

	protected override void UpdateViewProxy(Fenrovo.CompactFramework.UI.IPresentationViewProxy viewProxy) {
		Fenrovo.Taltedex.Configuration.BluetoothSettingsViewProxy viewProxyBase = viewProxy as Fenrovo.Taltedex.Configuration.BluetoothSettingsViewProxy;

		// Only the address and name are written back; the printer ID and the load flag are not
		// returned to the proxy.
		if (viewProxyBase != null) {
			viewProxyBase.BluetoothAddress = this.BluetoothAddress;
			viewProxyBase.BluetoothName = this.BluetoothName;
		}
	}

	#region Properties

	/// <summary>
	/// Dirección de la impresora
	/// </summary>
	public string BluetoothAddress { get; set; }

	/// <summary>
	/// Nombre de la impresora
	/// </summary>
	public string BluetoothName { get; set; }

	/// <summary>
	/// ID de la impresora bluethooth
	/// </summary>
	public int MobilePrinterID { get; set; }

	/// <summary>
	/// Indica que se carguen los parametros de impresión del archivo.
	/// </summary>
	public bool ShouldLoadSaveSettings { get; set; }

	#endregion // Properties

	#region Protected methods

	protected override System.Collections.Generic.IList<Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo> ProvideListRowsInfo() {
		return new Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo[] {
			new Fenrovo.CompactFramework.UI.Controls.TabularDataRowInfo(
				Resource.Layout.BluetoothInfoRow,
				typeof(Fenrovo.Taltedex.Configuration.BluetoothInfoRowItemHolder),
				delegate(Android.Views.View itemView) {
					return new Fenrovo.Taltedex.Configuration.BluetoothInfoRowItemHolder(itemView);
				})
		};
	}

	#endregion // Protected methods

	public void OpenSystemSettings()
	{
		Intent settingsIntent = new Intent(Android.Provider.Settings.ActionBluetoothSettings);
		StartActivity(settingsIntent);
	}
}
} // Fenrovo.Taltedex.Configuration
