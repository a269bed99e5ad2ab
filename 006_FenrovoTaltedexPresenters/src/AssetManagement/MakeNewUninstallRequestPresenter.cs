/*
 * Lets the user fill in and save a request to uninstall an asset, optionally naming a customer the
 * asset is relocated to. ConfigureView lays out the form items and registers three commands.
 * OnBeginLoadViewDataAsync either creates a request or, for one passed in through SetDatasource,
 * looks up a linked relocation customer; OnLoadDataAsync then fills the item texts and the reason
 * list. _uninstallRequest and _relocationCustomer are shared by these steps, the command handlers,
 * IsDataChanged, ValidateDataAsync and SaveDataAsync, and OnUnloadData disposes and clears them.
 * Each command handler opens a sub-view under the view lock and releases the lock in a finally
 * block.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    /// Represents the presentation logic for new uninstall request creation.
    /// </summary>
    public class MakeNewUninstallRequestPresenter : DetailPresenter<IMakeNewUninstallRequestView>
    {
        #region Fields

        /// <summary>
        /// Null until SetDatasource supplies a request or OnBeginLoadViewDataAsync creates one;
        /// after a save it is replaced by the object SaveComplete returns.
        /// </summary>
        private UninstallRequest _uninstallRequest;
        private string _assetName;
        private RelayCommand _chooseCustomerCommand;
        private RelayCommand _displayFridgeCommand;
        private RelayCommand _chooseWarehouseCommand;
        /// <summary>
        /// Read from settings in ConfigureView; when it is false, the relocation customer link is
        /// never added to the layout.
        /// </summary>
        private bool _assetRelocation;
        /// <summary>
        /// Customer shown on the relocation link; it is set from a linked install request on load
        /// or from the choose-customer dialog, and disposed on unload.
        /// </summary>
        private Customer _relocationCustomer;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MakeNewUninstallRequestPresenter"/> type.
        /// </summary>
        public MakeNewUninstallRequestPresenter()
            : base()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the command choosing the customer.
        /// </summary>
        protected RelayCommand ChooseCustomerCommand
        {
            get
            {
                // Created on first access and then cached, so the instance registered in
                // ConfigureView is the one used from then on.
                if (_chooseCustomerCommand == null)
                    _chooseCustomerCommand = new RelayCommand(async () => await ChooseCustomerAsync());

                return _chooseCustomerCommand;
            }
        }

        /// <summary>
        /// Gets the command displaying the fridge.
        /// </summary>
        protected RelayCommand DisplayFridgeCommand
        {
            get
            {
                if (_displayFridgeCommand == null)
                    _displayFridgeCommand = new RelayCommand(async () => await DisplayFridgeAsync());

                return _displayFridgeCommand;
            }
        }

        /// <summary>
        /// Gets the command for choosing warehouse.
        /// </summary>
        protected RelayCommand ChooseWarehouseCommand
        {
            get
            {
                if (_chooseWarehouseCommand == null)
                    _chooseWarehouseCommand = new RelayCommand(async () => await ChooseWarehouseAsync());

                return _chooseWarehouseCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Configure the view.
        /// </summary>
        public override void ConfigureView()
        {
            View.NeedsSavingConfirmation = true;
            View.Title = Resources.Assets_UninstallRequestDetails;

            // register all required commands
            RegisterCommand("ChooseCustomerCommand", ChooseCustomerCommand);
            RegisterCommand("DisplayFridgeCommand", DisplayFridgeCommand);
            RegisterCommand("ChooseWarehouseCommand", ChooseWarehouseCommand);

            View.BeginUpdateLayout(false);

            // The configured asset name is the fridge link label, part of the relocation separator
            // title and, lowercased, part of the unknown-fridge text.
            _assetName = ApplicationContext.Current.GetSetting<String>("AssetManagementSgName", false);

            // The fridge link starts with the none text; OnLoadDataAsync replaces it with the
            // serial number or the unknown text.
            View.AddLinkItem(new DetailLinkItemDescriptor(_assetName, "FridgeID") { TextDetached = true, Text = Resources.CommonTexts_NoneM, TextColor = UXColor.PrimaryColor, CommandName = "DisplayFridgeCommand" });
            View.AddLinkItem(new DetailLinkItemDescriptor(Resources.Assets_Warehouse, "Warehouse") { TextDetached = true, Text = String.Empty, TextColor = UXColor.PrimaryColor, CommandName = "ChooseWarehouseCommand" });

            // Mandatory and allows an empty selection; its list is filled in OnLoadDataAsync, and
            // ValidateDataAsync rejects the data while no reason is chosen.
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(Resources.Assets_UninstallReason, "UninstallReasonID", "ID", "Name", null) { AllowEmptySelection = true, EmptyItemText = Resources.CommonTexts_NoneM, EmptySelectionText = Resources.CommonTexts_NoneM, Mandatory = true, Enabled = View.AllowUpdate });
            View.AddTextItem(new DetailTextItemDescriptor(Resources.Assets_Condition, "Condition", 255) { Enabled = View.AllowUpdate });
            // This item has no bound property, only the name OtherInfo, so its text is copied from
            // the request in OnLoadDataAsync and back into it in IsDataChanged.
            View.AddTextItem(new DetailTextItemDescriptor(Resources.CommonTexts_Comment, null, 255) { Name = "OtherInfo", Enabled = View.AllowUpdate});

            _assetRelocation = ApplicationContext.Current.GetSetting<bool>("AssetRelocation", false);
            // The customer link exists only in this branch, which is why later lookups of the
            // CustomerID item are null-checked.
            if (_assetRelocation)
            {
                View.AddSeparatorItem(new DetailSeparatorItemDescriptor(String.Format(Resources.Assets_Relocation, _assetName), null));
                View.AddLinkItem(new DetailLinkItemDescriptor(Resources.CommonTexts_Customer, "CustomerID") { Enabled = View.AllowUpdate, TextDetached = true, Text = String.Format(Resources.Assets_Choose, Resources.CommonTexts_Customer.ToLower()), TextColor = UXColor.PrimaryColor, CommandName = "ChooseCustomerCommand" });
            }

            View.EndUpdateLayout(false);
        }
        
        /// <summary>
        /// Gets the data to be acccessed by the view.
        /// </summary>
        protected override async Task OnBeginLoadViewDataAsync()
        {
            // No request was supplied through SetDatasource, or OnUnloadData cleared the previous
            // one, so a new request is built for the selected customer and the current visit.
            if (_uninstallRequest == null)
            {
                _uninstallRequest = UninstallRequest.CreateNew(View.SelectedCustomerID, ApplicationContext.Current.CurrentVisit.ID);
                _uninstallRequest.Detail.FridgeID = View.FridgeID;
            }
            else
            {
                // Check if the request came from relocation menu
                var installRequestDetail = InstallRequestDetail.GetList(InstallRequestDetail.PropertyEquals("RelocationNo", _uninstallRequest.ID))
                                             .FirstOrDefault();
                // Reached only for a supplied request, where an install request detail whose
                // RelocationNo equals the request's ID marks a relocation; for example, uninstall
                // request 42 found in a detail with AssetRequestID 7 takes the customer of install
                // request 7.
                if (installRequestDetail != null)
                {
                    // Find the related installation request
                    var installRequest = InstallRequest.GetList(InstallRequest.PropertyEquals("ID", installRequestDetail.AssetRequestID))
                                                   .FirstOrDefault() as InstallRequest;
                    // If either lookup finds nothing, this branch changes neither
                    // _relocationCustomer nor Detail.CustomerID.
                    if (installRequest != null)
                    {
                        // Get customer detail for the display purposes
                        _relocationCustomer = Customer.GetByID(installRequest.CustomerID);

                        // Register the customer as a removal customer.
                        _uninstallRequest.Detail.CustomerID = _relocationCustomer.ID;
                    }
                }
            }

            // The detail, not the request itself, is the view's data source, so bound items such
            // as UninstallReasonID and Condition edit the detail; it is set before the base load
            // step runs.
            View.DataSource = _uninstallRequest.Detail;

            await base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        /// Loads the data.
        /// </summary>
        /// <returns></returns>
        protected override Task OnLoadDataAsync()
        {
            DetailComboBoxItemDescriptor uninstallReasonCombobox = View.GetItemProperties<DetailComboBoxItemDescriptor>("UninstallReasonID");
            if (uninstallReasonCombobox != null)
            {
                uninstallReasonCombobox.DataSource = UninstallReasonInfo.GetAll(View.AllowUpdate);
                View.UpdateItemProperties(uninstallReasonCombobox);
            }

            // Fridge, warehouse and comment texts are filled only when a request exists; the
            // customer link below is updated either way.
            if (_uninstallRequest != null)
            {
                DetailTextItemDescriptor otherinfoText = View.GetItemProperties<DetailTextItemDescriptor>("OtherInfo");
                if (otherinfoText != null)
                {
                    otherinfoText.Text = _uninstallRequest.OtherInfo;
                    View.UpdateItemProperties(otherinfoText);
                }

                DetailLinkItemDescriptor fridgeInfo = View.GetItemProperties<DetailLinkItemDescriptor>("FridgeID");
                if (fridgeInfo != null)
                {
                    var fridgeInfoModel = FridgeInfo.GetByID(_uninstallRequest.Detail.FridgeID);
                    if (fridgeInfoModel != null)
                    {
                        fridgeInfo.Text = fridgeInfoModel.SerialNo;
                    }
                    else
                    {
                        fridgeInfo.Text = string.Format(Resources.Assets_Unknown, _assetName.ToLower());
                    }

                    View.UpdateItemProperties(fridgeInfo);
                }

                DetailLinkItemDescriptor warehouseInfo = View.GetItemProperties<DetailLinkItemDescriptor>("Warehouse");
                if (warehouseInfo != null)
                {
                    // The fridge is looked up again; when it is unknown, the warehouse link is
                    // disabled and shows the unknown-warehouse text.
                    var fridgeInfoModel = FridgeInfo.GetByID(_uninstallRequest.Detail.FridgeID);
                    warehouseInfo.Text = fridgeInfoModel != null ? fridgeInfoModel.Warehouse.GetFriendlyName() : string.Format(Resources.Assets_Unknown, Resources.Assets_Warehouse);
                    warehouseInfo.Enabled = fridgeInfoModel != null;
                    View.UpdateItemProperties(warehouseInfo);
                }
            }

            DetailLinkItemDescriptor customerLinkItem = View.GetItemProperties<DetailLinkItemDescriptor>("CustomerID");
            if (customerLinkItem != null)
            {
                // Shows the relocation customer's name if one is known; otherwise an editable view
                // shows a choose-customer prompt and a read-only view shows the none text.
                customerLinkItem.Text = _relocationCustomer != null ? _relocationCustomer.Name : (View.AllowUpdate ? String.Format(Resources.Assets_Choose, Resources.CommonTexts_Customer.ToLower()) : Resources.CommonTexts_NoneM);
                View.UpdateItemProperties(customerLinkItem);
            }

            View.EndUpdateLayout(true);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Called when data is being unloaded.
        /// </summary>
        protected override void OnUnloadData()
        {
            // The base unload runs first; then both objects are disposed and nulled, so the next
            // load takes the create-new branch unless SetDatasource is called again.
            base.OnUnloadData();

            if (_uninstallRequest != null)
            {
                DisposeHelper.DisposeAndNullify(ref _uninstallRequest);
            }

            if (_relocationCustomer != null)
            {
                DisposeHelper.DisposeAndNullify(ref _relocationCustomer);
            }
        }

        /// <summary>
        /// Does the necessary rebinding required after a save cycle.
        /// </summary>
        public override void RebindData()
        {

        }

        /// <summary>
        /// Determines whether the data in the view contains unsaved changes.
        /// </summary>
        /// <returns>True if the data is changed, otherwise false.</returns>
        public override bool IsDataChanged()
        {
            // A read-only view reports no changes, whatever the state of the request.
            if (!View.AllowUpdate)
                return false;

            // OtherInfo is not data-bound, so the comment text is pushed into the request here
            // before its state is read.
            var otherNoteItem = View.GetItemProperties<DetailTextItemDescriptor>("OtherInfo");
            string otherInfo = otherNoteItem.Text;
            _uninstallRequest.OtherInfo = otherInfo;

            // A change to either the request or its detail counts, because the bound items edit
            // the detail and the comment edits the request.
            return _uninstallRequest != null && (_uninstallRequest.State != ObjectState.Unmodified || _uninstallRequest.Detail.State != ObjectState.Unmodified);
        }

        /// <summary>
        /// Rejects data changes.
        /// </summary>
        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
        }
    
        /// <summary>
        /// Validates the content of the edit form.
        /// </summary>
        public override async Task<ValidationResult> ValidateDataAsync()
        {
            ValidationResult result = await base.ValidateDataAsync();
            // The reason check runs only when the base validation passed, so it never overwrites a
            // base message.
            if (result.IsValid)
            {
                // Matches the Mandatory flag on the reason combo box: a null UninstallReasonID
                // fails with the mandatory-field message naming that field.
                if (_uninstallRequest.Detail.UninstallReasonID == null)
                {
                    result.IsValid = false;
                    result.Message = string.Format(Resources.ValidationMessages_MandatoryField, Resources.Assets_UninstallReason);
                }
            }
            return result;
        }

        #region User Commands

        /// <summary>
        /// Saves the form data.
        /// </summary>
        public override Task<bool> SaveDataAsync()
        {
            // The field is replaced by the object SaveComplete returns, so later calls work on the
            // saved instance; the result is true whenever SaveComplete returns.
            _uninstallRequest = UninstallRequest.SaveComplete(_uninstallRequest);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Sets the datasource.
        /// </summary>
        /// <param name="request">Request to view.</param>
        public void SetDatasource(UninstallRequest request)
        {
            // To edit an existing request, this must be called before the data is loaded;
            // otherwise OnBeginLoadViewDataAsync creates a new request.
            _uninstallRequest = request;
        }

        /// <summary>
        /// Choose customer for the relocation
        /// </summary>
        private async Task ChooseCustomerAsync()
        {
            // Choosing a relocation customer does nothing on a read-only view.
            if (!this.View.AllowUpdate)
                return;

            // If the view lock cannot be taken, nothing is shown; once taken, the lock is released
            // in finally even if the dialog throws.
            if (!AquireViewLock(true))
                return;

            try
            {
                await DisplayChooseCustomersViewAsync();
            }
            finally
            {
                ReleaseViewLock();
            }
        }

        /// <summary>
        /// Displays the <see cref="IChooseCustomersView"/> view.
        /// </summary>
        private async Task DisplayChooseCustomersViewAsync()
        {
            using (IChooseCustomersView chooseCustomersView = GetView<IChooseCustomersView>())
            {
                ChooseCustomersPresenter chooseCustomersPresenter = (ChooseCustomersPresenter)chooseCustomersView.Presenter;
                chooseCustomersView.CurrentEmployee = ApplicationContext.Current.CurrentEmployeeInfo;
                chooseCustomersView.SelectionMode = Fenrovo.CompactFramework.Presentation.SelectionMode.Single;
                // The request's own customer is excluded from the list, so it cannot be picked as
                // its relocation target.
                chooseCustomersView.ExcludedCustomerID = this.View.SelectedCustomerID;

                // Only an OK result changes anything; any other result leaves the customer and the
                // link text as they were.
                if (await View.DisplayPresentationViewAsync(chooseCustomersView, (PredefinedButtons.OK | PredefinedButtons.Cancel)) == ViewResult.OK)
                {
                    var selectedCustomerIDs = chooseCustomersPresenter.SelectedCustomerIDs.ToList();
                    // The first selected ID is used; an empty selection clears both the relocation
                    // customer and Detail.CustomerID.
                    if(selectedCustomerIDs.Count > 0)
                    {
                        var id = selectedCustomerIDs.FirstOrDefault();
                        _relocationCustomer = Customer.GetByID(id);
                        _uninstallRequest.Detail.CustomerID = id;
                    }
                    else
                    {
                        _relocationCustomer = null;
                        _uninstallRequest.Detail.CustomerID = null;
                    }
                    
                    DetailLinkItemDescriptor customerLinkItem = View.GetItemProperties<DetailLinkItemDescriptor>("CustomerID");
                    if (customerLinkItem != null)
                    {
                        // After clearing, the link shows the choose prompt rather than the none
                        // text, since this path runs only on an editable view.
                        customerLinkItem.Text = _relocationCustomer != null ? _relocationCustomer.Name : String.Format(Resources.Assets_Choose, Resources.CommonTexts_Customer.ToLower());
                        View.UpdateItemProperties(customerLinkItem);
                    }
                }
            }
        }

        /// <summary>
        /// Displays the <see cref="IFridgeInfoView"/> view.
        /// </summary>
        private async Task DisplayFridgeAsync()
        {
            if (!AquireViewLock(true))
                return;

            try
            {
                using (IFridgeInfoView fridgeInfoView = GetView<IFridgeInfoView>())
                {
                    // The fridge view is shown for the request's fridge with only a Cancel button,
                    // and its result is not used.
                    fridgeInfoView.SelectedFridgeID = _uninstallRequest.Detail.FridgeID;

                    await View.DisplayPresentationViewAsync(fridgeInfoView, PredefinedButtons.Cancel);
                }
            }
            finally
            {
                ReleaseViewLock();
            }
        }

        /// <summary>
        /// Called when warehouse has been asked to choose.
        /// </summary>
        private async Task ChooseWarehouseAsync()
        {
            if (!AquireViewLock(true))
                return;

            try
            {
                await DisplayEditAssetViewAsync();
            }
            finally
            {
                ReleaseViewLock();
            }
        }

        /// <summary>
        /// Displays <see cref="IEditAssetView"/> view.
        /// </summary>
        private async Task DisplayEditAssetViewAsync()
        {
            var fridgeInfo = FridgeInfo.GetByID(_uninstallRequest.Detail.FridgeID);
            // Without a known fridge, the warehouse editor is not opened at all.
            if (fridgeInfo == null)
            {
                return;
            }

            // The row shown in the asset editor carries the name of the view's selected customer.
            var customer = Customer.GetByID(View.SelectedCustomerID);

            FridgeInfoRowItem fridgeRow = new FridgeInfoRowItem(fridgeInfo, customer.Name);

            using (IEditAssetView editAsetView = GetView<IEditAssetView>())
            {
                var presenter = (editAsetView.Presenter as EditAssetPresenter);
                presenter.SetDatasource(fridgeRow);

                await View.DisplayPresentationViewAsync(editAsetView, (PredefinedButtons.Save | PredefinedButtons.Cancel), Fenrovo.CompactFramework.Presentation.PresentationMode.Default);

                // Only a Yes saving result refreshes the warehouse link from the editor's
                // UpdatedFridge; a null fridge disables the link and shows the unknown-warehouse
                // text.
                if (editAsetView.SavingResult == ViewResult.Yes)
                {
                    // Get the updated fridge object
                    var fridge = (editAsetView.Presenter as EditAssetPresenter).UpdatedFridge;

                    DetailLinkItemDescriptor warehouseInfo = View.GetItemProperties<DetailLinkItemDescriptor>("Warehouse");
                    if (warehouseInfo != null)
                    {
                        warehouseInfo.Enabled = fridge != null;
                        warehouseInfo.Text = fridge != null ? fridge.Warehouse.GetFriendlyName() : string.Format(Resources.Assets_Unknown, Resources.Assets_Warehouse);
                        View.UpdateItemProperties(warehouseInfo);
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
