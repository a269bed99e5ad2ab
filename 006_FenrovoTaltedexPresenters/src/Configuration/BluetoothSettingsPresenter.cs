/*
 * Lists the paired Bluetooth devices, preselects the one whose address matches the view's stored
 * address, and on save copies the chosen row's address and name back to the view and, when the
 * view opts in, to local settings. Loading builds the row collection that ProvideListItems hands
 * out and that PrintTestPage searches, so both rely on OnBeginLoadListDataAsync having run first.
 * The navigation actions either open the system Bluetooth settings or print a test page on the
 * selected printer after a yes/no prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Connectivity;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Printing;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Configuration
{
    public class BluetoothSettingsPresenter: ListPresenter<BluetoothDeviceInfo, BluetoothInfoRowItem, IBluetoothSettingsView>
	{
        private readonly IBluetoothService _bluetoothService;
        /// <summary>
        /// Rebuilt by OnBeginLoadListDataAsync and null until the first load completes.
        /// </summary>
        private BusinessObjectCollection<BluetoothInfoRowItem> _rowItemsCollection;
        private IPrintingService _printingService;
        /// <summary>
        /// These names are the switch keys in PerformActionAsync, and the system-settings name is
        /// also that action's image name.
        /// </summary>
        public const string ActionBluetoothSystemSettings = "ActionBluetoothSystemSettings";
        public const string ActionPrintTestPage = "ActionPrintTestPage";

        public BluetoothSettingsPresenter(IBluetoothService bluetoothService, IPrintingService printingService)
        {
            _bluetoothService = bluetoothService;
            _printingService = printingService;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.Settings_ChooseBluetoothTitle;
            View.NeedsSavingConfirmation = false;

            View.AddNavigationActions(
                new[] { new NavigationAction(ActionBluetoothSystemSettings, Resources.Settings_BluetoothSystemSettings) { AlwaysShown = true, ImageName = ActionBluetoothSystemSettings },
                        new NavigationAction(ActionPrintTestPage, Resources.Settings_PrintTestPage) { AlwaysShown = false, ImageName = "ActionPrint" }});

            // The stored printer ID, address and name are read only when the view asks for it;
            // otherwise the view keeps whatever values it already holds.
            if(View.ShouldLoadSaveSettings)
            {
                View.MobilePrinterID = ApplicationContext.Current.GetSetting<int>("MobilePrinterID");
                View.BluetoothAddress = LocalSettings.Instance.BluetoothAddress;
                View.BluetoothName = LocalSettings.Instance.BluetoothName;
            }
        }

        protected override async Task OnBeginLoadListDataAsync()
        {
            await base.OnBeginLoadListDataAsync();

            // The header shows whether the adapter was on at the moment of loading and is not
            // refreshed afterwards.
            View.UpdateHeaderText(_bluetoothService.IsEnabled ? Resources.Settings_BluetoothIsOn : Resources.Settings_BluetoothIsOff);

            var list = new List<BluetoothInfoRowItem>();
            foreach(IBluetoothDevice device in await _bluetoothService.GetPairedDevices())
            {
                // Matching is by address, not name, so a device with the same name but a different
                // address is not preselected; LastSelected and Selected start out equal.
                bool isSelected = device.Address == View.BluetoothAddress;
                list.Add(new BluetoothInfoRowItem(new BluetoothDeviceInfo(device.Name, device.Address, true)) { LastSelected = isSelected, Selected = isSelected });
            }

            // The collection is replaced on every load, so row flags from the previous list are
            // not carried over.
            _rowItemsCollection = new BusinessObjectCollection<BluetoothInfoRowItem>(list);
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            // Action names that match neither constant fall through and do nothing.
            switch(action.Name)
            {
                case ActionBluetoothSystemSettings:
                    View.OpenSystemSettings();
                    break;
                case ActionPrintTestPage:
                    // The success flag returned by PrintTestPage is ignored here because it
                    // already shows any error itself.
                    await PrintTestPage();
                    break;
            }
        }

        protected override BusinessObjectConnector<BluetoothDeviceInfo> CreateConnector()
        {
            return null;
        }

        protected override BusinessObjectCollection<BluetoothInfoRowItem> ProvideListItems()
        {
            return _rowItemsCollection;
        }

        public override bool IsDataChanged()
        {
            // Reports a change unconditionally, whatever the selection.
            return true;
        }

        public override Task<bool> SaveDataAsync()
        {
            BluetoothInfoRowItem item = null;
            // Only the first selected item counts; if nothing is selected or it is not a row item,
            // the view's address and name stay as they were and only the base save runs.
            object[] selectItems = View.GetSelectedItems();
            if(selectItems != null && selectItems.Length > 0)
                item = selectItems[0] as BluetoothInfoRowItem;
            if(item != null)
            {
                View.BluetoothAddress = item.BusinessObject.Address;
                View.BluetoothName = item.BusinessObject.Name;
                // Without this flag the chosen device is kept only on the view and is not written
                // to the local settings file.
                if(View.ShouldLoadSaveSettings)
                {
                    LocalSettings.Instance.BluetoothAddress = View.BluetoothAddress;
                    LocalSettings.Instance.BluetoothName = View.BluetoothName;
                    LocalSettings.SaveJson();
                }
            }
            return base.SaveDataAsync();
        }

        private async Task<bool> PrintTestPage()
        {
            bool isSucces = true;
            // Reads the Selected flag on the loaded rows rather than View.GetSelectedItems as
            // SaveDataAsync does; no selected row gives a null address and leads to the error
            // branch.
            string selectedDeviceAddress = _rowItemsCollection.FirstOrDefault(p => p.Selected)?.BusinessObject.Address;
            try
            {
                if (!String.IsNullOrEmpty(selectedDeviceAddress))
                {
                    ViewResult result = await View.ShowYesNoQuestionAsync(Resources.Settings_QuestionPrintTestPage);
                    // Answering No skips printing and leaves isSucces true.
                    if (result == ViewResult.Yes)
                        await Task.Run(() =>
                        {
                            _printingService.Initialize(selectedDeviceAddress, Business.Model.PrintMode.Bluetooth);
                            isSucces = _printingService.TestPage(View.MobilePrinterID);
                        });
                }
                else
                {
                    isSucces = false;
                    await View.ShowErrorAsync(Resources.Settings_NoPrinterSelected);
                }
            }
            catch (PrintingException printingException)
            {
                isSucces = false;
                await View.ShowErrorAsync(printingException.Message);
            }
            catch (Exception ex)
            {
                isSucces = false;
                await View.ShowErrorAsync(ex.Message);
                await View.HandleExceptionAsync(ex);
            }
            return isSucces;
        }
    }
}
