/*
 * Builds a settings screen from categories of checkbox, label, combo box and link items, each
 * bound by member name to a SettingsData object obtained from IConfigurationService.
 * OnLoadDataAsync disposes any earlier data, describes the items between BeginUpdateSettings and
 * EndUpdateSettings, and then fetches and binds fresh data; OnUnloadData unbinds it and disposes
 * it. Change tracking relies on the state of SettingsData: IsDataChanged reads that state,
 * SaveDataAsync saves through the service and accepts the changes, and RejectDataChanges reverts
 * them. The Bluetooth link runs a registered command that opens a Bluetooth view and copies the
 * name and address it returns.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Configuration;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public class SettingsPresenter : ViewPresenter<ISettingsView>, IDetailPresenter
    {
        readonly IConfigurationService _configurationService;
        /// <summary>
        /// Owned by this presenter: it is created in OnLoadDataAsync, disposed on reload or unload,
        /// and null in between.
        /// </summary>
        SettingsData _settingsData;
        #region Constructors
        public SettingsPresenter(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }
        #endregion

        #region Implementation of IPresenter
        public override void ConfigureView()
        {
            View.Title = Resources.Settings_Title;
            // This command name must match the CommandName of the Bluetooth link item added in
            // OnLoadDataAsync.
            RegisterCommand("ConfigureBluetooth",
                new RelayCommand(async () => { await ShowConfigureBluetoothAsync(); }));
        }
        #endregion

        #region Implementation of IDetailsPresenter
        protected override Task OnLoadDataAsync()
        {
            // Data from an earlier load is disposed and the field is set to null before the items
            // are rebuilt.
            DisposeHelper.DisposeAndNullify(ref _settingsData);

            View.BeginUpdateSettings(true);

            View.AddSettingsCategory(Resources.Settings_CustomersCategory);
            // The second argument names the SettingsData member the checkbox binds to; Visible and
            // Enabled come from separate authorization checks, so a setting can be shown but left
            // read-only.
            View.AddCheckBoxSetting(
                new DetailCheckBoxItemDescriptor(Resources.Settings_UseSyncOnline, "UseSyncOnline")
                    {
                        Description = Resources.Settings_UseSyncOnlineDescription,
                        Visible = _configurationService.Authorization.IsSyncOnLineSettingAvailable(),
                        Enabled = _configurationService.Authorization.IsSyncOnLineSettingModifiable(),
                        CheckedText = Resources.CommonTexts_Yes, 
                        UncheckedText = Resources.CommonTexts_No
                    });
            View.AddCheckBoxSetting(
                new DetailCheckBoxItemDescriptor(Resources.Settings_UseExitVisitConfirmation, "UseExitVisitConfirmation")
                    {
                        Description = Resources.Settings_UseExitVisitConfirmationDescription,
                        Visible = _configurationService.Authorization.IsExitVisitConfirmationSettingAvailable(),
                        Enabled = _configurationService.Authorization.IsExitVisitConfirmationSettingModifiable(),
                        CheckedText = Resources.CommonTexts_Yes,
                        UncheckedText = Resources.CommonTexts_No
                    });
            // This item sets neither Visible nor Enabled, so it keeps the descriptor's defaults
            // and has no authorization gate.
            View.AddCheckBoxSetting(
                new DetailCheckBoxItemDescriptor(Resources.Settings_SearchCustomersByAddress, "SearchCustomersByAddress")
                    {
                        Description = Resources.Settings_SearchCustomersByAddressDescription,
                        CheckedText = Resources.CommonTexts_Yes,
                        UncheckedText = Resources.CommonTexts_No
                    });

            View.AddSettingsCategory(Resources.Settings_ProductsCategory);
            View.AddCheckBoxSetting(
                new DetailCheckBoxItemDescriptor(Resources.Settings_UseRecommendedProducts, "UseRecommendedProducts")
                    {
                        Description = Resources.Settings_UseRecommendedProductsDescription,
                        Visible = _configurationService.Authorization.IsRecommendedProductsSettingAvailable(),
                        Enabled = _configurationService.Authorization.IsRecommendedProductsSettingModifiable(),
                        CheckedText = Resources.CommonTexts_Yes,
                        UncheckedText = Resources.CommonTexts_No
                    });
            View.AddCheckBoxSetting(
                new DetailCheckBoxItemDescriptor(Resources.Settings_HideProductsWithoutStock, "HideProductsWithoutStock")
                {
                    Description = Resources.Settings_HideProductsWithoutStockDescription,
                    Visible = _configurationService.Authorization.IsHideProductsWithoutStockSettingAvailable(),
                    Enabled = _configurationService.Authorization.IsHideProductsWithoutStockSettingModifiable(),
                    CheckedText = Resources.CommonTexts_Yes,
                    UncheckedText = Resources.CommonTexts_No
                });
            // The RFID scanner option is added only on devices that report such a scanner.
            if (Device.Current.HasRFIDBarcodeScanner)
            {
                View.AddCheckBoxSetting(
                    new DetailCheckBoxItemDescriptor(Resources.Settings_UseRFIDBarcodeScanner, "UseRFIDBarcodeScanner")
                        {
                            Description = Resources.Settings_UseRFIDBarcodeScannerDescription,
                            CheckedText = Resources.CommonTexts_Yes,
                            UncheckedText = Resources.CommonTexts_No
                        });
            }

            View.AddSettingsCategory(Resources.Settings_SynchronizationCategory);
            // The profile may be null; the ?. operators then leave the user name and the server
            // address without text.
            var currentSyncProfile = LocalSettings.Instance.GetCurrentSyncProfile();
            View.AddLabelSetting(new DetailItemDescriptor(Resources.Settings_SyncProfileUser)
            {
                Description = Resources.Settings_SyncProfileUserDescription,
                Text = currentSyncProfile?.UserName,
                Enabled = false
            });
            // The server is looked up by the profile's server name among the configured sync
            // servers; both labels are display-only because Enabled is false.
            var syncServer = currentSyncProfile != null
                ? LocalSettings.Instance.SyncServers.Find(x => x.Name == currentSyncProfile.SyncServerName)
                : null;
            View.AddLabelSetting(new DetailItemDescriptor(Resources.Settings_SyncProfileServerAddress)
            {
                Description = Resources.Settings_SyncProfileServerAddressDescription,
                Text = syncServer?.Url,
                Enabled = false
            });

            View.AddSettingsCategory(Resources.Settings_PrintCategory);
            var printers = PrinterInfo.GetAll();
            // Binds MobilePrinterID to the printers' ID values and shows their Name in the list.
            View.AddComboBoxSetting(new DetailComboBoxItemDescriptor(
                Resources.Settings_MobilePrinter, "MobilePrinterID", "ID", "Name", printers)
                {
                    Description = Resources.Settings_MobilePrinterDescription
                });
            // The link displays the BluetoothName member and, when activated, runs the
            // ConfigureBluetooth command registered in ConfigureView.
            View.AddLinkSetting(new DetailLinkItemDescriptor(Resources.Settings_Bluetooth)
                {
                    Description = Resources.Settings_BluetoothDescription,
                    Text = string.Empty,
                    DataMember = "BluetoothName",
                    CommandName = "ConfigureBluetooth"
                });

            // All items are described before the data source is set, so binding applies to the
            // finished layout.
            View.EndUpdateSettings();

            _settingsData = _configurationService.GetSettingsData();
            View.SetDataSource(_settingsData);

            return Task.CompletedTask;
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            View.SetDataSource(null);
            DisposeHelper.DisposeAndNullify(ref _settingsData);
        }

        public override void RebindData()
        {
            View.SetDataSource(_settingsData);
        }

        public override bool IsDataChanged()
        {
            // When no data is loaded, the screen counts as unchanged.
            return _settingsData != null && _settingsData.State != ObjectState.Unchanged;
        }

        public override Task<Boolean> SaveDataAsync()
        {
            // Saves through the service first; AcceptChanges then resets the state so that
            // IsDataChanged reports false. The method always reports success.
            _configurationService.SaveSettingsData(_settingsData);
            _settingsData.AcceptChanges();
            return Task.FromResult(true);
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
            // The ?. operator lets a reject run even when no data is loaded.
            _settingsData?.RejectChanges();
        }
        #endregion

        #region Private methods
        private async Task ShowConfigureBluetoothAsync()
        {
            var view = GetView<IBluetoothSettingsView>();
            // The view receives the current Bluetooth name, address and printer ID, and
            // ShouldLoadSaveSettings is set to false before the view is shown.
            view.BluetoothName = _settingsData.BluetoothName;
            view.BluetoothAddress = _settingsData.BluetoothAddress;
            view.MobilePrinterID = _settingsData.MobilePrinterID;
            view.ShouldLoadSaveSettings = false;
            await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK, PresentationMode.Default);
            // After the dialog closes, only the name and the address are copied back; the printer
            // ID is passed in but not read back.
            _settingsData.BluetoothName = view.BluetoothName;
            _settingsData.BluetoothAddress = view.BluetoothAddress;
        }
        #endregion
    }
}
