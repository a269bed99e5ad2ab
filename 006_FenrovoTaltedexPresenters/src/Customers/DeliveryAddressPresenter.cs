/*
 * Runs the detail screen for one delivery address of a customer. It edits an instance that the
 * list presenter passes in through SetEntityInstance before display and reads back through
 * EntityInstance afterwards. CreateEntityInstance either builds a new address for the view's
 * customer or reuses the one passed in, and SaveEntityInstance hands it back unchanged, so the
 * caller decides what to apply. ConfigureView adds two hidden actions, delete and geolocate, which
 * are shown after loading according to the view's permissions and the authorization settings.
 * Delete marks the address deleted and sets the view result to Yes; geolocate opens a map view and
 * copies a confirmed location back.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Organization;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public class DeliveryAddressPresenter : EntityDetailPresenter<IDeliveryAddressView, DeliveryAddress>
    {
        /// <summary>
        /// The address being edited, set from outside before loading; null means a new address is
        /// created on load.
        /// </summary>
        private DeliveryAddress _deliveryAddress;
        private readonly IConfigurationService _configurationService;
        private const String NavigationActionDelete = "Delete";
        private const String NavigationActionGeolocate = "Geolocate";

        public DeliveryAddressPresenter(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        public override void ConfigureView()
        {
            base.ConfigureView();
            View.SavingConfirmationMessage = Resources.CommonTexts_KeepDataChangesConfirmation;
            // Both actions start hidden because visibility depends on permissions that
            // UpdateNavigationActions checks only after data has loaded.
            View.AddNavigationActions(new NavigationAction[] { new NavigationAction(NavigationActionDelete, Resources.CommonActions_Delete, null, "ActionDeleteContact") { AlwaysShown = true, Visible = false }, 
                                                               new NavigationAction(NavigationActionGeolocate, Resources.Customers_VisitGpsInfoRead, null, "ActionUpdateLocation") { AlwaysShown = true, Visible = false } });
        }

        protected override EntityType EntityType => EntityType.DeliveryAddress;

        protected override DeliveryAddress CreateEntityInstance()
        {
            // Null means add mode, so a new address is created for View.CustomerID; otherwise the
            // copy that was passed in is accepted, so its change tracking starts from the values
            // it arrived with.
            if (_deliveryAddress == null)
                _deliveryAddress = DeliveryAddress.CreateNew(View.CustomerID);
            else
            {
                _deliveryAddress.AcceptChanges();
            }
            return _deliveryAddress;
        }

        protected override async Task OnLoadDataAsync()
        {
            await base.OnLoadDataAsync();
            await UpdateNavigationActions();
        }

        private Task UpdateNavigationActions()
        {
            // Notifications stay suppressed while both visibility flags change, so the view is not
            // notified once for each change.
            View.SuppressNavigationActionsChangeNotifications = true;
            // Geolocate needs update rights on the view plus either GPS permission; the narrower
            // empty-only permission is limited further in OnShowGpsInfoAsync.
            View.GetNavigationAction(NavigationActionGeolocate).Visible = View.AllowUpdate && (_configurationService.Authorization.CanUpdateCustomerGpsInfo() || _configurationService.Authorization.CanUpdateCustomerEmptyGpsInfo());
            View.GetNavigationAction(NavigationActionDelete).Visible = View.AllowDelete;
            View.SuppressNavigationActionsChangeNotifications = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Nothing is stored here; DeliveryAddressesPresenter takes the instance through
        /// EntityInstance and writes it into its own collection.
        /// </summary>
        protected override DeliveryAddress SaveEntityInstance(DeliveryAddress instance)
        {
            return instance;
        }

        public override async Task PerformActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case NavigationActionDelete:
                    await OnDeleteDeliveryAddressAsync();
                    break;
                case NavigationActionGeolocate:
                    await OnShowGpsInfoAsync();
                    break;
                default:
                    await base.PerformActionAsync(action);
                    break;
            }
        }

        /// <summary>
        /// Left empty; the list presenter sets the title before it displays the view.
        /// </summary>
        protected override void SetTitle()
        {
        }

        protected override async Task ShowLinkedEntityAsync(String dataMember)
        {
            // Only an editable location field opens the city picker, and CityID changes only when
            // the picker closes with OK.
            if (dataMember == nameof(DeliveryAddress.LocationInfo) && GetEntityField(dataMember).Editable)
            {
                using (var citiesView = GetView<ICitiesView>())
                {
                    citiesView.SelectedEntryID = Entity.CityID;
                    citiesView.AllowAddNew = true;
                    if (await View.DisplayPresentationViewAsync(citiesView, PredefinedButtons.OK) == ViewResult.OK)
                    {
                        Entity.CityID = citiesView.SelectedEntryID.Value;
                    }
                }
            }
        }

        public void SetEntityInstance(DeliveryAddress deliveryAddress)
        {
            _deliveryAddress = deliveryAddress;
        }

        public DeliveryAddress EntityInstance => _deliveryAddress;

        private async Task OnDeleteDeliveryAddressAsync()
        {
            // Synchronized addresses cannot be deleted from here, so nothing happens for them. A
            // confirmed deletion marks the address deleted and sets Result to Yes, which tells the
            // list presenter to apply it.
            if (!_deliveryAddress.IsSynchronized)
            {
                if (await View.ShowYesNoQuestionAsync(Resources.DeliveryAddresses_ConfirmDeleteAddress) == ViewResult.Yes)
                {
                    _deliveryAddress.SetDeleted();
                    View.Result = ViewResult.Yes;
                }
            }
        }

        private async Task OnShowGpsInfoAsync()
        {
            try
            {
                using (var geolocationView = GetView<IGeolocationView>())
                {
                    geolocationView.DeliveryAddress = _deliveryAddress;
                    // Full GPS permission allows any change. The empty-only permission allows a
                    // change only while the current coordinate is invalid, so an address that
                    // already has a valid coordinate stays read-only for that user.
                    geolocationView.AllowUpdateLocation = _configurationService.Authorization.CanUpdateCustomerGpsInfo() || (!_deliveryAddress.Coordinate2D.IsValid && _configurationService.Authorization.CanUpdateCustomerEmptyGpsInfo());
                    await View.DisplayPresentationViewAsync(geolocationView, PredefinedButtons.OK);
                    // The location is copied back only when the geolocation view reports a Yes
                    // saving result; any other outcome leaves the address as it was.
                    if (geolocationView.SavingResult == ViewResult.Yes)
                    {
                        _deliveryAddress.UpdateLocationFrom(geolocationView.DeliveryAddress);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from opening or using the geolocation view go to the view's handler and
                // do not propagate.
                await View.HandleExceptionAsync(ex);
            }
        }
    }
}
