using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Presenters.Organization;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// Edits the address of the view's customer on a copy; the customer's detail screen takes the
    /// copy back through Entity when the view is saved, and nothing is stored here.
    /// </summary>
    public class AddressPresenter : EntityDetailPresenter<IAddressView, Address>
    {
        private readonly IConfigurationService _configurationService;

        public AddressPresenter(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        protected override EntityType EntityType => EntityType.Address;

        protected override Address CreateEntityInstance()
        {
            var address = View.Customer.Address.DeepClone();
            // Only the edits made on this screen count as changes.
            address.AcceptChanges();
            return address;
        }

        protected override Address SaveEntityInstance(Address instance)
        {
            return instance;
        }

        /// <summary>
        /// The caller sets the title from the field's caption.
        /// </summary>
        protected override void SetTitle()
        {
        }

        protected override async Task ShowLinkedEntityAsync(String dataMember)
        {
            // The city picker opens only for the location field, and only when it is editable.
            if (dataMember == nameof(Address.Location) && GetEntityField(dataMember).Editable)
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
    }
}
