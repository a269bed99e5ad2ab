/*
 * Lists asset inventories for the selected customer, or for all customers when none is selected,
 * and lets the user view, modify or delete them. ConfigureView sets up sorting and the document
 * categories, ProvideListItems wraps each AssetInventory in an AssetInventoryRowItem, and
 * ApplyFilterCore then narrows the list to the chosen Today or History tab. OnEndLoadViewDataAsync
 * opens the view on Today once loading ends. GetDocumentActions offers row actions only for
 * inventories of the current visit, and PerformActionAsync carries them out, reloading the list
 * after a confirmed delete or a saved modification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.AssetManagement {
   public class AssetInventoriesPresenter : DocumentsPresenter<AssetInventory, AssetInventoryRowItem, IAssetInventoriesView> {
      private const string DeleteInventoryAction = "DeleteInventory";
      private const string ModifyInventoryAction = "ModifyInventory";
      public AssetInventoriesPresenter() {}

      public override void ConfigureView() {
         View.Title = Resources.Assets_InventoryPlural;
         View.NeedsSavingConfirmation = false;
         View.DelayLoad = false;
         View.AllowSort = true;

         var sortableProperties = new List<PropertyNameInfo>();
         // The customer column is sortable only when inventories of every customer are listed;
         // with one customer selected it would hold a single value.
         if (View.SelectedCustomer == null) {
            sortableProperties.Add(new PropertyNameInfo("CustomerName", Resources.CommonTexts_Customer));
         }
         sortableProperties.Add(new PropertyNameInfo("FormattedInventoryDate", Resources.CommonTexts_Date));
         // The default sort is newest first; the row item sorts this column by the full date and
         // time rather than by its text.
         View.SetSortingProperties(sortableProperties, new PropertySortDescriptor("FormattedInventoryDate", SortDirection.Descending));

         View.SetSearchMode(SearchMode.None);

         AddDocumentsCategories();
      }

      protected override Task OnEndLoadViewDataAsync() {
         View.SelectTab(DocumentsCategory.Today.ToString());
         return Task.CompletedTask;
      }

      protected override void ApplyFilterCore() {
         base.ApplyFilterCore();
         IFilterSpecification<AssetInventoryRowItem> documentCategoryFilter = default;
         switch (View.SelectedCategory) {
            case DocumentsCategory.Today:
               // The row's InventoryDate has its time stripped, so equality with DateTime.Today
               // matches every inventory taken today, whatever the hour.
               documentCategoryFilter = AssetInventoryRowItem.PropertyEquals("InventoryDate", DateTime.Today);
               break;
            case DocumentsCategory.History:
               // Earlier days only; any category other than these two leaves the filter at its
               // null default.
               documentCategoryFilter = AssetInventoryRowItem.PropertyLessThan("InventoryDate", DateTime.Today);
               break;
         }
         Items.ApplyFilter(documentCategoryFilter);
      }

      protected override BusinessObjectCollection<AssetInventoryRowItem> ProvideListItems() {
         var query = View.SelectedCustomer != null
                        ? AssetInventory.GetByCustomerID(View.SelectedCustomer.ID)
                        :  AssetInventory.GetAll();
         return new BusinessObjectCollection<AssetInventoryRowItem>(query.Select((inventory) => new AssetInventoryRowItem(inventory)).ToList());
      }

      protected override string FormatFooter(long count) {
         return Utilities.FormatCount(count, Resources.Assets_Inventory, Resources.Assets_InventoryPlural, false);
      }

      /// <summary>
      /// A null item opens nothing; otherwise the inventory is shown read-only in a modal view that
      /// is disposed afterwards.
      /// </summary>
      protected override async Task OnShowDocumentAsync(AssetInventoryRowItem documentItem) {
         if (documentItem != null) {
            using (var displayInventoryView = GetView<IMakeNewAssetInventoryView>()) {
               displayInventoryView.AllowEdit = false;
               (displayInventoryView.Presenter as MakeNewAssetInventoryPresenter)?.SetDatasource(documentItem.BusinessObject);
               await View.DisplayPresentationViewAsync(displayInventoryView);
            }
         }
      }

      protected override NavigationGroup GetDocumentActions(AssetInventoryRowItem documentItem) {
         // The group can come back empty when the row allows neither action.
         var actions = new NavigationGroup("AssetInventoryOptions");
         if (IsActionSupported(documentItem, DeleteInventoryAction)) {
            actions.Items.Add(new NavigationAction(DeleteInventoryAction, Resources.CommonActions_Delete));
         }
         if (IsActionSupported(documentItem, ModifyInventoryAction)) {
            actions.Items.Add(new NavigationAction(ModifyInventoryAction, Resources.CommonActions_Modify));
         }
         return actions;
      }

      public async Task PerformActionAsync(NavigationItem action, AssetInventoryRowItem rowItem) {
         switch (action.Name) {
            case DeleteInventoryAction:
               if (await View.ShowYesNoQuestionAsync(Resources.Assets_ConfirmDeleteInventory) == ViewResult.Yes) {
                  // The inventory is marked deleted and then saved, and the list is reloaded so
                  // the removed row disappears.
                  rowItem.BusinessObject.SetDeleted();
                  AssetInventory.SaveComplete(rowItem.BusinessObject);
                  await LoadListDataAsync();
               }
               break;
            case ModifyInventoryAction:
               using (var displayInventoryView = GetView<IMakeNewAssetInventoryView>()) {
                  displayInventoryView.AllowEdit = true;
                  (displayInventoryView.Presenter as MakeNewAssetInventoryPresenter)?.SetDatasource(rowItem.BusinessObject);
                  await View.DisplayPresentationViewAsync(displayInventoryView, (PredefinedButtons.OK | PredefinedButtons.Cancel));
                  // The list is reloaded only when the edit view reports it saved; a cancel leaves
                  // the list as it was.
                  if (displayInventoryView.SavingResult == ViewResult.Yes) {
                     await LoadListDataAsync();
                  }
               }
               break;
         }
      }

      private bool IsActionSupported(AssetInventoryRowItem rowItem, string actionName) {
         switch (actionName) {
            case DeleteInventoryAction:
               // Deleting also requires that the inventory has not yet been synchronized.
               return AllowEdit(rowItem) && !rowItem.BusinessObject.IsSynchronized;
            case ModifyInventoryAction:
               return AllowEdit(rowItem);
            default: return false;
         }
      }

      private bool AllowEdit(AssetInventoryRowItem rowItem) {
         if (rowItem == null) {
            return false;
         }
         // Editing needs a selected customer and an inventory recorded in the current visit; with
         // no current visit the right-hand side is null.
         return (View.SelectedCustomer != null
                 && rowItem.BusinessObject.VisitID == ApplicationContext.Current.CurrentVisit?.ID);
      }
   }
}
