/*
 * Presents a form for entering one new city under a county and saving it. ConfigureView lays out a
 * mandatory county combo bound to CountyID, a mandatory name field and an Add button.
 * OnLoadDataAsync fills the combo with active counties, replaces any previous City with a fresh
 * one and binds it to the view. Validation adds a uniqueness check to the base checks.
 * SaveDataAsync stores the saved object in _city, which the City property exposes so the caller
 * can read the result after the dialog closes.
 */
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Properties;
using System;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    public class AddCityPresenter : DetailPresenter<IAddCityView>
    {
        private City _city;
        private RelayCommand _addNewCityCommand;

        public AddCityPresenter()
        {
            HandleErrorChanges = true;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.Cities_NewCity;

            // The name registered here must match the button's CommandName below, or the Add
            // button has no command to run.
            RegisterCommand("AddNewCityCommand", AddNewCityCommand);

            // The key "CountyID" is what OnLoadDataAsync later uses to look up this item's
            // properties and attach the county list.
            View.AddComboBoxItem(
                new DetailComboBoxItemDescriptor(Resources.CommonTexts_County, "CountyID", "ID", "Name", null)
                {
                    Mandatory = true,
                });

            View.AddTextItem(
                new DetailTextItemDescriptor(Resources.CommonTexts_City, "Name", 51)
                {
                    Mandatory = true,
                });

            View.AddButtonItem(
                new DetailButtonItemDescriptor("AddCity", Resources.CommonTexts_Add)
                {
                    CommandName = "AddNewCityCommand",
                });
        }

        protected override Task OnLoadDataAsync()
        {
            var countyProperties = View.GetItemProperties<DetailComboBoxItemDescriptor>("CountyID");

            // Only active counties are offered, so an inactive county cannot be chosen for a new
            // city.
            countyProperties.DataSource = County.GetByFilter(TaltedexBusinessObject<County>.ActiveObjectFilter);
            countyProperties.EditorStyle =
                    ComboBoxEditorStyle.List;
            // An empty selection shows the select-county prompt when no county is preset, even
            // though the item is marked Mandatory.
            countyProperties.AllowEmptySelection = true;
            countyProperties.EmptySelectionText = Resources.Cities_SelectCounty;

            View.UpdateItemProperties(countyProperties);

            // Releases the city left from an earlier load before creating a new one, so each load
            // edits a new record.
            DisposeHelper.DisposeAndNullify(ref _city);
            _city = City.CreateNew();
            // The name starts as an empty string rather than null.
            _city.Name = string.Empty;
            // When no county was preselected, CountyID defaults to 0, which shows the combo's
            // empty choice until a county is picked.
            _city.CountyID = View.SelectedCountyID.GetValueOrDefault();

            View.DataSource = _city;

            return Task.CompletedTask;
        }

        public override void RebindData()
        {
            // Rebinds the same instance without reloading, so edits made so far are kept.
            View.DataSource = _city;
        }

        public override bool IsDataChanged()
        {
            // Before the first load _city is null and this returns false; any state other than
            // Unchanged counts as a change.
            return _city != null && _city.State != CompactFramework.BusinessObjects.ObjectState.Unchanged;
        }

        public override Task<bool> SaveDataAsync()                        
        {            
            // _city is replaced with whatever SaveComplete returns, so the City property
            // afterwards yields the saved object.
            _city = City.SaveComplete(_city);
            // Returns true on every call; nothing here reports a failed save.
            return Task.FromResult(true);
        }

        public override async Task<ValidationResult> ValidateDataAsync() {
            
            var result = await base.ValidateDataAsync();

            /* do further validations */
            if (result.IsValid && !City.IsUnique(_city)) {
                result.IsValid = false;
                // The message reads the county name through _city.County, so the chosen county
                // must be reachable from the city.
                result.Message = string.Format( Resources.Cities_CityAlreadyExists, _city.Name, _city.County.Name);
            }

            return result;
        }

        public City City
        {
            get { return _city; }
        }

        protected RelayCommand AddNewCityCommand
        {
            get
            {
                // Created on first access and then cached, so every lookup returns the same
                // command.
                return _addNewCityCommand ?? (
                    _addNewCityCommand = new RelayCommand(async () => {
                        /* simulate NavigationAction.Save */
                        await View.HandlePredefinedButtonAsync(PredefinedButtons.OK);
                    }, null));
            }
        }
    }
}
