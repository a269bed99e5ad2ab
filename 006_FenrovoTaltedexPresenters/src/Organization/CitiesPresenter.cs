/*
 * Shows counties and cities as a two-level hierarchy and adds new cities to it.
 * GetCurrentLevelEntries builds the entries for whichever level is current. At the city level,
 * cities are narrowed to the selected parent counties and their counties are fetched in one batch.
 * Cities whose county is not in that batch are dropped. The Add action opens the add-city dialog
 * and, when it is accepted, inserts the saved city as a leaf without reloading the level.
 * GetParentEntryID maps a city to its county.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Business.Model;

namespace Fenrovo.Taltedex.Presenters.Organization
{
    public class CitiesPresenter : HierarchyPresenter<ICitiesView>
    {
        public override void ConfigureView()
        {
            base.ConfigureView();

            // Level numbers 1 and 2 are compared with the (byte)FileLevel values in the switch
            // below and in GetParentEntryID, so both must agree.
            var hierarchyInfo = new HierarchyInfo(Properties.Resources.Cities_OrganizationalStructure,
                new[]
                {                            
                    new HierarchyLevel( 1 , Properties.Resources.CommonTexts_CountyPlural, Properties.Resources.CommonTexts_County ), 
                    new HierarchyLevel( 2 , Properties.Resources.CommonTexts_CityPlural, Properties.Resources.CommonTexts_City)
                });

            View.HierarchyInfo = hierarchyInfo;
        }

        protected override List<HierarchyEntry> GetCurrentLevelEntries()
        {
            switch (CurrentLevel.LevelNo)
            {
                case (byte)FileLevel.County:
                    // Only active counties are listed, and each entry carries the county's
                    // Children.
                    return County.GetByFilter(TaltedexBusinessObject<County>.ActiveObjectFilter)
                        .Select(county => new HierarchyEntry()
                        {
                            ID = county.ID,
                            Name = county.Name,
                            Children = county.Children,
                            IsActive = county.IsActive,
                        }).ToList();

                case (byte)FileLevel.City:
                    var filter = TaltedexBusinessObject<City>.ActiveObjectFilter;

                    // With no parent selected, every active city is listed.
                    if (!CurrentParentIDs.IsNullOrEmpty())
                    {
                        // One parent uses an equality test and several use an IN test: parents [4]
                        // give CountyID equal to 4, while [4, 7] give CountyID in (4, 7).
                        filter = filter.And(CurrentParentIDs.Length == 1 ?
                            BusinessObjectBase<City>.PropertyEquals("CountyID", CurrentParentIDs[0]) :
                            BusinessObjectBase<City>.PropertyIn("CountyID", CurrentParentIDs));
                    }

                    var cities = City.GetByFilter(filter);

                    // Counties for all listed cities are fetched in one call with distinct IDs,
                    // and the result is then looked up by county ID.
                    var countyList = County.GetByIDs(
                        cities.Select( x => x.CountyID ).Distinct().ToArray(), true);

                    List<HierarchyEntry> hierarchyEntryList = new List<HierarchyEntry>();

                    foreach (var city in cities)
                    {
                        // A city whose county is missing from the fetched set is skipped.
                        // Assigning County lets CreateHierarchyEntry read the county name.
                        if (countyList.ContainsKey(city.CountyID))
                        {
                            city.County = countyList[city.CountyID];
                            hierarchyEntryList.Add(CreateHierarchyEntry(city));
                        }
                    }

                    return hierarchyEntryList;

                // Any other level number yields null rather than an empty list.
                default: return null;
            }
        }

        /// <summary>
        /// Only cities have a parent. The result is null when the city is not found or when the
        /// level is not the city level.
        /// </summary>
        protected override int? GetParentEntryID(int entryID, byte levelNo)
        {
            if (levelNo == (byte)FileLevel.City)
            {
                var city = City.GetByID(entryID);

                return city != null ? (int?)city.CountyID : null;
            }

            return null;
        }

        public async override Task PerformActionAsync(NavigationAction action)
        {                        
            if (action.Name == "Add")
            {
                using (var view = GetView<IAddCityView>())
                {
                    // A county is preset only when exactly one parent is selected: [5] gives 5,
                    // while [] or [5, 8] give null.
                    view.SelectedCountyID = CurrentParentIDs.IsNullOrEmpty() || CurrentParentIDs.Length != 1 ?
                        (int?) null : CurrentParentIDs[0];                    

                    await View.DisplayPresentationViewAsync(view, 
                        (PredefinedButtons.OK | PredefinedButtons.Cancel), PresentationMode.Default, null);                        
                    
                    // Only a Yes result adds the entry. The presenter's City then holds the object
                    // returned by SaveDataAsync.
                    if (view.SavingResult == ViewResult.Yes)
                    {
                        var city = ((AddCityPresenter)view.Presenter).City;
                        AddHierarchyEntryLeaf(CreateHierarchyEntry(city));                        
                    }
                }
            }
            else await base.PerformActionAsync(action);
        }

        /// <summary>
        /// Reads city.County.Name, so County must be set on the city before this is called.
        /// </summary>
        private HierarchyEntry CreateHierarchyEntry(City city)
        {
            return new HierarchyEntry()
            {
                ID = city.ID,
                Name = city.Name,
                ParentID = city.CountyID,
                ParentInfo = city.County.Name,
                IsActive = city.IsActive,
            };
        }
    }
}
