/*
 * Builds the screen for taking a fridge asset inventory for one customer: a header with the
 * inventory date and a comment, and a details list of fridge rows that the user marks as found. A
 * caller may pass an existing inventory through SetDatasource; otherwise OnLoadDataAsync creates a
 * new one before binding the header. ProvideDetailsItems builds the rows, and in edit mode it
 * merges all of the customer's fridges with the inventory's existing details. ValidateDataAsync
 * copies each row's Selected flag back into the inventory's details, and SaveDataAsync then
 * persists the inventory. The row collection and the inventory are the shared state, and
 * OnUnloadData releases both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Activities;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    // ReSharper disable once InheritdocConsiderUsage
    public class MakeNewAssetInventoryPresenter : BaseOperationPresenter<IMakeNewAssetInventoryView>
    {
        /// <summary>
        /// Rows shown in the details list. ProvideDetailsItems rebuilds them on each call, and they
        /// are null after unload.
        /// </summary>
        private BusinessObjectCollection<FridgeInfoRowItem> _customerFridges;
        private AssetInventory _assetInventory;

        /// <summary>
        /// Plural and singular asset names from the application settings. They label the tab and
        /// the footer count.
        /// </summary>
        private string _assetName;
        private string _assetSgName;

        public MakeNewAssetInventoryPresenter(IOperationService operationService) : base(operationService)
        {
        }

        public override void ConfigureView()
        {
            View.Title = Resources.Assets_Inventory;
            View.NeedsSavingConfirmation = true;

            _assetName = ApplicationContext.Current.GetSetting<string>("AssetManagementName");
            _assetSgName = ApplicationContext.Current.GetSetting<string>("AssetManagementSgName");
            AddTabs(null, _assetName);

            ConfigureHeaderView();

            View.SetSortingProperties(
                new List<PropertyNameInfo>
                {
                    new PropertyNameInfo(nameof(FridgeInfo.Type), Resources.CommonTexts_Type),
                    new PropertyNameInfo(nameof(FridgeInfo.Status), Resources.CommonTexts_Status),
                },
                new PropertySortDescriptor(nameof(FridgeInfo.Type), SortDirection.Ascending));
        }

        protected override void ConfigureHeaderView()
        {
            View.BeginUpdateHeaderLayout();

            View.AddHeaderDateTimeItem(new DetailDateTimeItemDescriptor(Resources.CommonTexts_Date, nameof(AssetInventory.InventoryDate)) { Enabled = false });
            // The comment is limited to 255 characters and can be changed only when the view
            // allows editing.
            View.AddHeaderTextItem(new DetailTextItemDescriptor(Resources.CommonTexts_Comment, nameof(AssetInventory.Comment), 255) { Enabled = View.AllowEdit });


            View.EndUpdateHeaderLayout(false);
        }

        protected override IBindingListViewEx ProvideDetailsItems()
        {
            if (View.AllowEdit)
            {
                // Edit mode starts from every fridge registered to the customer, so fridges that
                // have no detail yet can still be checked.
                var allCustomerFridges = FridgeInfo.GetByCustomerID(_assetInventory.CustomerID);

                _customerFridges =
                    new BusinessObjectCollection<FridgeInfoRowItem>(allCustomerFridges.Select(fridge => new FridgeInfoRowItem(fridge)).ToList());

                // Merges the existing details into the rows. A detail whose fridge is not among
                // the customer's fridges gets its own row, so it is not lost. Example: the
                // customer has fridges A and B, and the inventory holds details for B and C; the
                // rows become A, B (updated from its detail) and C.
                foreach (var fridge in _assetInventory.Details)
                {
                    var fridgeRowItem = _customerFridges.GetByID(fridge.FridgeID);

                    if (fridgeRowItem == null)
                    {
                        fridgeRowItem = new FridgeInfoRowItem(fridge);
                        _customerFridges.Add(fridgeRowItem);
                    }
                    else
                    {
                        fridgeRowItem.UpdateFrom(fridge);
                    }
                }
            }
            else
            {
                // Read-only mode shows only the fridges already recorded in the inventory.
                _customerFridges = new BusinessObjectCollection<FridgeInfoRowItem>(_assetInventory.Details.Select(fridge => new FridgeInfoRowItem(fridge)).ToList());
            }

            return _customerFridges;
        }


        protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
        {
            View.SuppressNavigationActionsChangeNotifications = true;
            // Sorting and simple search are offered only on the details tab.
            View.AllowSort = isDetailsCategory;
            View.SetSearchMode(isDetailsCategory ? SearchMode.Simple : SearchMode.None);
            View.SuppressNavigationActionsChangeNotifications = false;
        }

        public async Task OnShowFridgeAsync(FridgeInfoRowItem fridge)
        {
            // A null selection is ignored.
            if (fridge != null)
            {
                // The fridge view is disposed when the dialog closes.
                using (var view = GetView<IFridgeInfoView>())
                {
                    view.SelectedFridgeID = fridge.ID;
                    await View.DisplayPresentationViewAsync(view, PredefinedButtons.OK);
                }
            }
        }

        protected override async Task OnLoadDataAsync()
        {
            View.ShowOverlayView(Resources.CommonTexts_Loading);

            View.BeginUpdateHeaderLayout(false);

            // Runs before SetHeaderDataSource so that a new inventory exists to bind when none was
            // supplied.
            InitializeHeader();

            View.EndUpdateHeaderLayout(false);
            View.SetHeaderDataSource(_assetInventory);

            await LoadDetailsDataAsync();

            await View.HideOverlayViewAsync();

            View.SelectTab(0);
        }

        protected override void OnUnloadData()
        {
            base.OnUnloadData();

            if (_customerFridges != null)
            {
                _customerFridges.Clear();
                _customerFridges = null;
            }

            if (_assetInventory != null)
            {
                DisposeHelper.DisposeAndNullify(ref _assetInventory);
            }
        }

        public override bool IsDataChanged()
        {
            if (View.AllowEdit && _assetInventory != null)
            {
                // An unchanged header can still have edited rows, so the rows are checked as well.
                if (_assetInventory.State == ObjectState.Unchanged)
                {
                    return _customerFridges.Any(d => d.State != ObjectState.Unchanged);
                }
                else
                {
                    return true;
                }
            }
            else
            {
                // Read-only mode, or nothing loaded, reports no changes.
                return false;
            }
        }

        public override async Task<ValidationResult> ValidateDataAsync()
        {
            var result = await base.ValidateDataAsync();

            if (result.IsValid)
            {
                if (_assetInventory != null)
                {
                    // Moves the on-screen choices into the inventory. A row without a detail gets
                    // a new one, and a row with a detail has its InventoryResult overwritten with
                    // Selected. Validation therefore must run before saving.
                    foreach (var fridge in _customerFridges)
                    {
                        if (_assetInventory.Details.GetByFridgeID(fridge.ID) == null)
                        {
                            _assetInventory.Details.Add(AssetInventoryDetail.CreateNew(_assetInventory.ID, fridge.ID, fridge.Selected));
                        }
                        else
                        {
                            _assetInventory.Details.GetByFridgeID(fridge.ID).InventoryResult = fridge.Selected;
                        }
                    }
                }

                // An inventory that has no detail rows fails validation and shows the inventory
                // title followed by the without-details text.
                if (_assetInventory.Details.Count == 0)
                {
                    result.IsValid = false;
                    result.Message = Resources.Assets_Inventory + " " + Resources.CommonTexts_WithoutDetails;
                }
            }

            return result;
        }

        public override Task<bool> SaveDataAsync()
        {
            base.SaveDataAsync();

            if (_assetInventory != null)
            {
                // SaveComplete returns the saved inventory, which replaces the field. The method
                // returns false only when no inventory is loaded.
                _assetInventory = AssetInventory.SaveComplete(_assetInventory);

                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        public override void RejectDataChanges()
        {
            base.RejectDataChanges();

            if (_assetInventory != null)
            {
                // The detail changes are rejected and the details are then emptied before the
                // header's own changes are undone.
                _assetInventory.Details.RejectChanges();
                _assetInventory.Details.Clear();

                _assetInventory.RejectChanges();
            }
        }

        protected override string FormatFooter(long count)
        {
            return FormattingHelper.FormatCount(count, _assetSgName, _assetName);
        }

        protected override void ApplyFilterCore()
        {
            // The old filter is removed first, so each search runs against the full list, and an
            // empty search text leaves the list unfiltered.
            _customerFridges.RemoveFilter();

            IFilterSpecification<FridgeInfoRowItem> filter = null;

            if (!string.IsNullOrEmpty(View.SearchBarText))
            {
                // A row matches when the search text appears in its serial number, its type or its
                // inventory number.
                filter = BusinessObjectBase<FridgeInfoRowItem>
                        .PropertyContains(nameof(FridgeInfo.SerialNo), View.SearchBarText)
                        .Or(BusinessObjectBase<FridgeInfoRowItem>.PropertyContains(nameof(FridgeInfo.Type),
                            View.SearchBarText))
                        .Or(BusinessObjectBase<FridgeInfoRowItem>.PropertyContains(nameof(FridgeInfo.InventoryNo),
                            View.SearchBarText));
            }

            if (filter != null)
            {
                _customerFridges.ApplyFilter(filter);
            }
        }

        private void InitializeHeader()
        {
            if (_assetInventory == null)
            {
                // A new inventory is created for the selected customer within the current visit
                // only when SetDatasource supplied none.
                _assetInventory = AssetInventory.CreateNew(View.SelectedCustomer.ID, ApplicationContext.Current.CurrentVisit.ID);
            }
        }

        public void SetDatasource(AssetInventory assetInventory)
        {
            // Must be called before the data loads so that an existing inventory is edited instead
            // of a new one being created.
            _assetInventory = assetInventory;
        }

        protected override void ConfigureNavigationActions()
        {
        }
    }
}
