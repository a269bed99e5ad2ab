/*
 * Shows the customers whose IDs the view supplies as pins on a single map item, together with the
 * device's current position. ConfigureView must add that map item first, because OnLoadDataAsync
 * later finds it by the same key and updates it. Loading keeps only customers with valid
 * coordinates and then asks for the device's location. A failed location request is reported and
 * drawing goes on without it. Unloading drops the built locations.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  public class CustomersMapPresenter : DetailPresenter<ICustomersMapView>
  {
    #region Declarations

    MapLocation[] _locations;
    readonly IGeolocationService _geolocationService;

    const string MapItemKey = "MapItem";

    #endregion

    #region ctor

    public CustomersMapPresenter(IGeolocationService geolocationService)
    {
      _geolocationService = geolocationService;
    }

    #endregion

    #region Methods 

    public override void ConfigureView()
    {
      View.Title = Resources.CustomersMap_PlannedCustomers;
      View.BeginUpdateLayout(false);
      // The item key MapItemKey is the one OnLoadDataAsync later looks up to replace the item's
      // locations and position.
      View.AddMapItem(new DetailMapItemDescriptor(string.Empty)
      {
        RegionPerimeter = new SizeF(3000, 3000),
        Name = MapItemKey
      });
      View.EndUpdateLayout(false);
    }

    public override void RebindData()
    {

    }

    protected override async Task OnLoadDataAsync()
    {
      View.Subtitle = DayInfo.GetByID((int)View.DayID).Name;

      var customers = Customer.GetByFilter(BusinessObjectBase<Customer>.PropertyIn("ID", View.CustomersIDs.ToList()))
        .Where(a => a.Address?.Coordinate2D?.IsValid == true).ToList();
      // When no customer has valid coordinates, the method returns and the map item keeps its
      // previous content.
      if (customers.IsNullOrEmpty())
        return;

      GpsPoint currentPosition = null;

      try
      {
        View.ShowOverlayView(Resources.Geolocation_DiscoveringCurrentLocation);
        var currentPos = await _geolocationService.GetPositionAsync();
        await View.HideOverlayViewAsync();
        if (currentPos != null)
          currentPosition = new GpsPoint(currentPos.Latitude, currentPos.Longitude);
      }
      catch (Exception exc) when (exc is OperationCanceledException || exc is GeolocationException)
      {
        await View.HideOverlayViewAsync();
        await View.ShowWarningAsync(Resources.Geolocation_CurrentLocationWasNotFound);

        Log.Warning(exc.Message);
      }
      catch (Exception exc)
      {
        // Any other error is passed to the view's handler, and the map is still filled without a
        // current position.
        await View.HideOverlayViewAsync();
        await View.HandleExceptionAsync(exc);
      }

      _locations = new MapLocation[customers.Count];
      // Every remaining customer has a valid coordinate, so each gets a pin titled with its name
      // and described by its address.
      for (var i = 0; i < customers.Count; i++)
      {
        _locations[i] = new MapLocation(customers[i].Address.Coordinate2D)
        {
          Title = customers[i].Name,
          Description = customers[i].AddressInfo
        };
      }

      View.BeginUpdateLayout(false);
      var itemProperties =
        View.GetItemProperties<DetailMapItemDescriptor>(MapItemKey);
      itemProperties.Locations = _locations;
      itemProperties.CurrentPosition = currentPosition;
      View.UpdateItemProperties(itemProperties);
      // The true argument is passed only here, after new data was set, while ConfigureView passes
      // false.
      View.EndUpdateLayout(true);
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();
      _locations = null;
    }

    #endregion
  }
}
