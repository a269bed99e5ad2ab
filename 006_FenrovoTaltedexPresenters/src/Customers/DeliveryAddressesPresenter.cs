/*
 * Lists a customer's delivery addresses from a working deep copy of the customer's collection and
 * opens DeliveryAddressPresenter to add or edit them. The copy is made on the first load and kept
 * until RejectDataChanges or ResetDeliveryAddresses drops it, so detail edits build up in the copy
 * across reloads. Each edit works on a clone of the row's address and is written back with
 * AddOrReplaceItem, after which the list reloads. When ShouldSaveDataChanges is set, the list also
 * acts as a picker: one row is selected, its DeliveryInfo is kept in SelectedAddressInfo, and
 * saving fails without a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class DeliveryAddressesPresenter : ListPresenter<DeliveryAddress, DeliveryAddressRowItem, IDeliveryAddressesView>
    {
        /// <summary>
        /// The working copy; null before the first load and after a reject or reset.
        /// </summary>
        private DeliveryAddressCollection _deliveryAddresses;
        private const String NavigationActionAdd = "Add";

        public override void ConfigureView()
        {
            View.Title = Resources.CommonTexts_DeliveryAddressPlural;
            View.DelayLoad = false;
            View.AllowSort = false;
            if (View.AllowAddNew)
                View.AddNavigationActions(new List<NavigationAction>() { new NavigationAction(NavigationActionAdd, Resources.CommonTexts_Add, null, "ActionNewMessage") { AlwaysShown = true, Visible = true } }, null); 
        }

        
        protected override Task OnBeginLoadListDataAsync()
        {
            if (_deliveryAddresses == null)
            {
                // Cloning keeps edits off the customer's own collection, and AcceptChanges makes
                // HasChanges report only changes made on this screen.
                _deliveryAddresses = View.Customer.DeliveryAddresses.DeepClone();
                _deliveryAddresses.AcceptChanges();
            }
            return base.OnBeginLoadListDataAsync();
        }

        protected override BusinessObjectCollection<DeliveryAddressRowItem> ProvideListItems()
        {
            return CreateBusinessObjectCollection(_deliveryAddresses, address =>
            {
                return new DeliveryAddressRowItem(address);
            });
        }

        protected override Task OnEndLoadListDataAsync()
        {
            // In picker mode with a remembered selection, the row whose DeliveryInfo text matches
            // is reselected, and the first match wins if texts repeat; otherwise the default
            // address is preselected.
            var selectedRow = View.ShouldSaveDataChanges && !String.IsNullOrEmpty(SelectedAddressInfo) ? Items.FirstOrDefault(r => r.BusinessObject.DeliveryInfo == SelectedAddressInfo) : Items.FirstOrDefault(r => r.BusinessObject.IsDefault);
            if (selectedRow != null)
                selectedRow.Selected = true;
            return base.OnEndLoadListDataAsync();
        }

        protected override string FormatFooter(long count)
        {
            return Utilities.FormatCount(count, Resources.CommonTexts_DeliveryAddress, Resources.CommonTexts_DeliveryAddressPlural, true);
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            if (action.Name == NavigationActionAdd)
            {
                await OnShowDeliveryAddressAsync(null);
            }
            else
                await base.PerformActionAsync(action);
        }

        public override bool IsDataChanged()
        {
            // Reports a change if the base reports one or the working copy has changes; otherwise,
            // only in picker mode, changes on the rows themselves count.
            if (!base.IsDataChanged())
            {
                if (_deliveryAddresses == null || !_deliveryAddresses.HasChanges())
                    return View.ShouldSaveDataChanges && Items.HasChanges();
            }
            return true;
        }

        public override void RejectDataChanges()
        {
            // The copy is rejected and then dropped, so the next load clones the customer's
            // collection again.
            base.RejectDataChanges();
            if (_deliveryAddresses != null)
            {
                _deliveryAddresses.RejectChanges();
                _deliveryAddresses = null;
            }
        }

        public override Task<bool> SaveDataAsync()
        {
            // Outside picker mode nothing is saved and the result is true. In picker mode the
            // collection is saved before the selection is checked, so a false result comes after
            // the save.
            if (View.ShouldSaveDataChanges)
            {
                _deliveryAddresses.Save();
                var selectedRow = Items.Where(a => a.Selected).FirstOrDefault();
                if (selectedRow != null)
                    SelectedAddressInfo = selectedRow.DeliveryInfo;
                else
                {
                    View.ShowNotificationAsync(Resources.DeliveryAddresses_MandatorySelection);
                    return Task.FromResult(false);
                }
            }
            return Task.FromResult(true);
        }

        public DeliveryAddressCollection DeliveryAddresses => _deliveryAddresses;

        public String SelectedAddressInfo { get; set; }

        /// <summary>
        /// Drops the copy without rejecting its changes; the next load clones it again.
        /// </summary>
        public void ResetDeliveryAddresses()
        {
            if (_deliveryAddresses != null)
            {
                _deliveryAddresses = null;
            }
        }

        public async Task ShowAddressAsync(DeliveryAddressRowItem deliveryAddressRowItem)
        {
            await OnShowDeliveryAddressAsync(deliveryAddressRowItem);
        }

        /// <summary>
        /// A null row means adding a new address; otherwise the given row is edited.
        /// </summary>
        private async Task OnShowDeliveryAddressAsync(DeliveryAddressRowItem deliveryAddressRowItem)
        {
            using (var deliveryAddressView = GetView<IDeliveryAddressView>())
            {
                deliveryAddressView.CustomerID = View.Customer.ID;
                deliveryAddressView.Title = Resources.CommonTexts_DeliveryAddress;
                // Delete starts off and is turned on only for an existing row that has not been
                // synchronized.
                deliveryAddressView.AllowDelete = false;
                deliveryAddressView.AllowUpdate = View.AllowUpdate;
                deliveryAddressView.MetadataType = View.MetadataType;
                if (deliveryAddressRowItem != null)
                {
                    // The detail view receives a deep clone, so Cancel leaves the row's address
                    // untouched.
                    deliveryAddressView.AllowDelete = !deliveryAddressRowItem.IsSynchronized;
                    (deliveryAddressView.Presenter as DeliveryAddressPresenter).SetEntityInstance(deliveryAddressRowItem.BusinessObject.DeepClone());
                }
                else
                {
                    (deliveryAddressView.Presenter as DeliveryAddressPresenter).SetEntityInstance(null);
                }
                // A read-only view gets only OK, so it cannot return a Yes saving result.
                await View.DisplayPresentationViewAsync(deliveryAddressView, deliveryAddressView.AllowUpdate ? (PredefinedButtons.OK | PredefinedButtons.Cancel) : PredefinedButtons.OK);

                // Only a confirmed save, or the delete action (which closes with Yes without
                // saving), applies the edited copy; Cancel applies nothing.
                if (deliveryAddressView.SavingResult == ViewResult.Yes || deliveryAddressView.Result == ViewResult.Yes)
                {
                    var deliveryAddress = (deliveryAddressView.Presenter as DeliveryAddressPresenter).EntityInstance;
                    // The detail presenter accepts changes on the clone, which can clear its Added
                    // state; an address that was new in the working copy is set back to Added
                    // unless it was deleted.
                    if (deliveryAddressRowItem != null && deliveryAddressRowItem.BusinessObject.State == ObjectState.Added && deliveryAddress.State != ObjectState.Deleted)
                        deliveryAddress.SetAdded();
                    // For a new address the old item is null, so the clone is added; otherwise it
                    // replaces the row's original object.
                    _deliveryAddresses.AddOrReplaceItem(deliveryAddressRowItem?.BusinessObject, deliveryAddress);
                    if (View.ShouldSaveDataChanges)
                    {
                        // If the edited row was selected, the remembered selection follows its new
                        // DeliveryInfo, or is cleared if it was deleted; otherwise whichever row
                        // is currently selected is kept.
                        if (deliveryAddressRowItem != null && deliveryAddressRowItem.Selected)
                        {
                            if (deliveryAddress.State != ObjectState.Deleted)
                                SelectedAddressInfo = deliveryAddress.DeliveryInfo;
                            else
                                SelectedAddressInfo = null;
                        }
                        else
                        {
                            var selectedRow = Items.Where(a => a.Selected).FirstOrDefault();
                            if (selectedRow != null)
                                SelectedAddressInfo = selectedRow.DeliveryInfo;
                            else
                                SelectedAddressInfo = null;
                        }
                    }
                    // The reload rebuilds rows from the working copy, and OnEndLoadListDataAsync
                    // then reselects a row by SelectedAddressInfo.
                    await LoadListDataAsync();
                }
            }
        }
    }
}
