/*
 * Lets the user move one fridge row to another warehouse. SetDatasource must supply the row before
 * loading, because OnBeginLoadViewDataAsync writes the preselected target warehouse into it and
 * binds it as the view's data source. ConfigureView builds the labels and a mandatory warehouse
 * combo. The load hooks then fill the combo with assigned warehouses and show the installation
 * place only for rows with a customer. SaveDataAsync writes the new warehouse locally and pushes
 * it through the asset manager, and the saved fridge is exposed through UpdatedFridge.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    /// <summary>
    ///     Presenter for the asset edit screen.
    /// </summary>
    public class EditAssetPresenter : DetailPresenter<IEditAssetView>
    {
        #region ctor

        /// <summary>
        ///     C-tor. Accepts input parameter.
        /// </summary>
        public EditAssetPresenter(IAssetManager assetManager)
        {
            _assetManager = assetManager;
        }

        private readonly IAssetManager _assetManager;

        #endregion

        #region fields

        /// <summary>
        ///     Configured asset names (plural and singular).
        /// </summary>
        private string _assetName, _assetSgName;

        /// <summary>
        /// Concerned fridge row.
        /// </summary>
        private FridgeInfoRowItem _assetRow;

        /// <summary>
        /// Assigned warehouses, filled in OnBeginLoadViewDataAsync; the same list instance becomes
        /// the combo's DataSource.
        /// </summary>
        List<WarehouseInfo> _warehouses;

        /// <summary>
        /// Stays null until SaveDataAsync runs; after that it holds the saved or modified fridge.
        /// </summary>
        private FridgeInfo _selectedFridge;

        #endregion

        /// <summary>
        ///     Method for configuring the view.
        /// </summary>
        public override void ConfigureView()
        {
            _assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName");
            // The singular name is lowercased into the save error message.
            _assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");
            View.NeedsSavingConfirmation = true;
            View.Title = Properties.Resources.CommonActions_Modify + " " + Properties.Resources.Assets_Warehouse.ToLower();
            View.BeginUpdateLayout(false);
            View.AddLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Type, "Type"));
            View.AddLabelItem(new DetailTextItemDescriptor(Properties.Resources.CommonTexts_Series, "SerialNo"));
            // Starts hidden; OnLoadDataAsync reveals it when the row has a customer.
            View.AddLabelItem(new DetailTextItemDescriptor(Properties.Resources.Assets_InstalledAt, "CustomerName") { Visible = false });
            View.AddLabelItem(new DetailTextItemDescriptor(Properties.Resources.Assets_Warehouse, "Warehouse"));
            View.AddComboBoxItem(new DetailComboBoxItemDescriptor(
                Properties.Resources.Assets_MoveToWarehouse, 
                "NewWarehouseID", 
                "ID", 
                "Name"
                ) { Name = "NewWarehouse", Mandatory = true });
            View.EndUpdateLayout(false);
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            _warehouses = WarehouseInfo.GetAll().Where(w => w.IsAssigned).ToList();
            // Preselects the first assigned warehouse, or null when none is assigned. For example,
            // with warehouses 3 and 7 and a row already in 3, the selection is 3 and IsDataChanged
            // stays false until the user picks 7.
            _assetRow.NewWarehouseID = (_warehouses.Count > 0 ? (int?) _warehouses[0].ID : null);
            View.DataSource = _assetRow;
            return base.OnBeginLoadViewDataAsync();
        }

        /// <summary>
        ///     Hook run after services started to load data.
        /// </summary>
        protected override Task OnLoadDataAsync()
        {
            //Set installation place visibility
            var item = View.GetItemProperties<DetailItemDescriptor>("CustomerName");
            if (item != null)
            {
                // Rows without a CustomerID keep the installation place hidden.
                item.Visible = _assetRow.CustomerID.HasValue;
                View.UpdateItemProperties(item);
            }

            //Update warehouse selector
            
            var newWarehouse = View.GetItemProperties<DetailComboBoxItemDescriptor>("NewWarehouseID");
            if (newWarehouse != null)
            {
                newWarehouse.DataSource = _warehouses;
                View.UpdateItemProperties(newWarehouse);
            }
            View.EndUpdateLayout(true);
            return Task.CompletedTask;
        }

        /// <summary>
        ///     Method to update the view's data.
        /// </summary>
        public override void RebindData()
        {
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();
            // Clearing also empties the combo's DataSource, because that is the same list.
            if (_warehouses != null)
            {
                _warehouses.Clear();
                _warehouses = null;
            }
        }

        /// <summary>
        ///     Checks if the data were changed.
        /// </summary>
        /// <returns></returns>
        public override bool IsDataChanged()
        {
            // Counts as changed only when a target is chosen and it differs from the current
            // WarehouseID.
            return this._assetRow.NewWarehouseID.HasValue
                   && this._assetRow.NewWarehouseID.Value != _assetRow.WarehouseID;
        }

        /// <summary>
        ///     Method to run when changes rejected.
        /// </summary>
        /// <remarks>
        ///     This method is used to execute additional code when after changes were
        ///     resetted in the UI.
        /// </remarks>
        public override void RejectDataChanges()
        {
            base.RejectDataChanges();
        }

        public override async Task<bool> SaveDataAsync()
        {
            _selectedFridge = _assetRow.BusinessObject;
            // Prefers a freshly loaded copy by ID, which is saved and replaces the result. Without
            // one, the row's own business object is modified instead.
            var fridge = FridgeInfo.GetByID(_assetRow.ID);
            if (fridge != null)
            {
                fridge.SetWarehouse(_assetRow.NewWarehouseID.Value);
                _selectedFridge = FridgeInfo.Save(fridge);
            }
            else
            {
                _selectedFridge.SetWarehouse(_assetRow.NewWarehouseID.Value);
            }

            // On failure the error is shown and false is returned; _selectedFridge keeps the
            // locally changed fridge.
            if (!await _assetManager.UpdateFridgeWarehouseAsync(_selectedFridge))
            {
                await View.ShowErrorAsync(String.Format(Properties.Resources.Assets_CouldNotUpdateSelected, _assetSgName.ToLower()));
                return false;
            }
            return true;
        }

        public FridgeInfo UpdatedFridge
        {
            get { return _selectedFridge; }
        }

        /// <summary>
        /// Must be called before the view loads, since loading dereferences _assetRow.
        /// </summary>
        public void SetDatasource(FridgeInfoRowItem assetRowItem)
        {
            this._assetRow = assetRowItem;
        }
    }
}
