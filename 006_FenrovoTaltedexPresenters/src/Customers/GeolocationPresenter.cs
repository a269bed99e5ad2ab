/*
 * Shows the geolocation stored for a delivery address, a plain address or the selected customer's
 * address, and lets the user replace it with a fresh GPS fix. GeolocationInfoRowItem wraps a
 * GeolocationInfo and turns each nullable field into display text, which is empty when the value
 * is absent. The presenter binds that item as the view's data source and hides label items whose
 * text is empty. On load it picks the source address and queries the geolocation service when the
 * stored coordinate is not valid. A new fix marks the item as updated, which with the accuracy
 * check drives IsDataChanged, and SaveDataAsync writes the fix back to the same address the info
 * was built from.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Properties;
namespace Fenrovo.Taltedex.Presenters.Customers {
  public class GeolocationInfoRowItem : RowItem<GeolocationInfoRowItem, GeolocationInfo> {
    #region Constructors

    public GeolocationInfoRowItem() {
    }

    public GeolocationInfoRowItem(GeolocationInfo geolocationInfo)
      : base(geolocationInfo) {
    }

    #endregion
    #region Properties

    public string Latitude {
      // Latitude and Longitude both go through FormatGpsCoordinate with false as the second
      // argument. A null value yields an empty string, which AsText and UpdateItemsVisibility
      // treat as nothing to show.
      get { return BusinessObject.Latitude == null ? String.Empty : Utilities.FormatGpsCoordinate(BusinessObject.Latitude.Value, false); }
    }

    public string Longitude {
      get { return BusinessObject.Longitude == null ? String.Empty : Utilities.FormatGpsCoordinate(BusinessObject.Longitude.Value, false); }
    }

    public string Accuracy {
      get { return BusinessObject.Accuracy == null ? String.Empty : Utilities.FormatDistance(BusinessObject.Accuracy.Value); }
    }

    public string Altitude {
      get { return BusinessObject.Altitude == null ? String.Empty : Utilities.FormatDistance(BusinessObject.Altitude.Value); }
    }

    public string AltitudeAccuracy {
      get { return BusinessObject.AltitudeAccuracy == null ? String.Empty : Utilities.FormatDistance(BusinessObject.AltitudeAccuracy.Value); }
    }

    public string Provider {
      // Unlike the other text properties, Provider yields null rather than an empty string when
      // absent. Callers test with IsNullOrEmpty, so either result hides the field.
      get { return BusinessObject.Provider == null ? null : BusinessObject.Provider.ToString(); }
    }

    public string Speed {
      // The value passes through Convert.ToInt32, so a fractional speed becomes a whole number;
      // for a double this rounds to even, so 2.5 shows as "2 m/s" and 3.5 as "4 m/s".
      get { return BusinessObject.Speed == null ? String.Empty : Convert.ToInt32(BusinessObject.Speed.Value) + " m/s"; }
    }

    public string Time {
      // The time is converted to local time before it is formatted.
      get { return BusinessObject.Time == null ? String.Empty : Utilities.FormatShortDateAndTime(BusinessObject.Time.Value.LocalDateTime, false); }
    }

    /// <summary>
    /// This is the member the map item binds to through the "Coordinate2D" data member in
    /// ConfigureView. Its setter writes straight to the business object.
    /// </summary>
    public GpsPoint Coordinate2D {
      get { return BusinessObject.Coordinate2D; }
      set { BusinessObject.Coordinate2D = value; }
    } // Coordinate2D

    /// <summary>
    /// Only UpdateFrom sets this, and nothing resets it, so once a fix arrives the item stays
    /// marked as updated until it is disposed.
    /// </summary>
    public bool HasUpdatedPosition { get; private set; }

    #endregion
    #region Public methods

    /// <summary>
    /// Copies the new fix into the business object and sets the flag. It then fires a reset event
    /// so bound controls re-read every property.
    /// </summary>
    public void UpdateFrom(GpsPosition position) {
      BusinessObject.UpdateFrom(position);
      HasUpdatedPosition = true;
      FireResetEvent();
    } // UpdateFrom

    /// <summary>
    /// Adds one labelled line for each field that has text, in the order latitude, longitude,
    /// accuracy, altitude, altitude accuracy, speed, time. Provider is left out. The result is an
    /// empty string when every field is absent.
    /// </summary>
    public string AsText() {
      var result = new StringBuilder();
      var value = Latitude;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_Latitude) + value);
      value = Longitude;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_Longitude) + value);
      value = Accuracy;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_Accuracy) + value);
      value = Altitude;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_Altitude) + value);
      value = AltitudeAccuracy;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_AltitudeAccuracy) + value);
      value = Speed;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_Speed) + value);
      value = Time;
      if (!String.IsNullOrEmpty(value))
        result.AppendLine(Utilities.FormatLabelText(Resources.Geolocation_Time) + value);
      return result.ToString();
    } // AsText

    #endregion
  } // GeolocationInfoRowItem


  public class GeolocationPresenter : DetailPresenter<IGeolocationView> {
    #region Fields

    private readonly IGeolocationService _geolocationService;
    private GeolocationInfoRowItem _geolocationItem;
    /// <summary>
    /// This name links the action registered in ConfigureView, the visibility toggle in
    /// OnLoadDataAsync and the dispatch in PerformActionAsync.
    /// </summary>
    private const string NavigationActionUpdateLocation = "UpdateLocation";

    #endregion
    #region Constructors

    public GeolocationPresenter(IGeolocationService geolocationService) {
      _geolocationService = geolocationService;
    } // constructor

    #endregion
    #region Overriden methods

    public override void ConfigureView() {
      // The update action is registered hidden. OnLoadDataAsync shows it only when the view's
      // AllowUpdateLocation is true.
      View.AddNavigationActions(new[] {
        new NavigationAction(NavigationActionUpdateLocation, null, null, "ActionUpdateLocation") {AlwaysShown = true, Visible = false}
      });
      View.SavingConfirmationMessage = Resources.Geolocation_UpdateLocationConfirmation;

      View.BeginUpdateLayout(false);
      // These data member names must match GeolocationInfoRowItem properties and the names passed
      // to SetItemVisible and SetItemError. Latitude and longitude always show. Accuracy,
      // altitude, provider and time start hidden and appear once UpdateItemsVisibility finds text
      // for them. Speed and altitude accuracy have no item here.
      View.AddLabelItem(new DetailItemDescriptor(Resources.Geolocation_Latitude, "Latitude") {Enabled = false});
      View.AddLabelItem(new DetailItemDescriptor(Resources.Geolocation_Longitude, "Longitude") {Enabled = false});
      View.AddLabelItem(new DetailItemDescriptor(Resources.Geolocation_Accuracy, "Accuracy") {Enabled = false, Visible = false});
      View.AddLabelItem(new DetailItemDescriptor(Resources.Geolocation_Altitude, "Altitude") {Enabled = false, Visible = false});
      View.AddLabelItem(new DetailItemDescriptor(Resources.Geolocation_Provider, "Provider") {Enabled = false, Visible = false});
      View.AddLabelItem(new DetailItemDescriptor(Resources.Geolocation_Time, "Time") {Enabled = false, Visible = false});
      View.AddMapItem(new DetailMapItemDescriptor(string.Empty, "Coordinate2D") {RegionPerimeter = new SizeF(3000, 3000)});
      View.AddPageBreakItem(new DetailItemDescriptor(Resources.Geolocation_Localization, null));
      View.EndUpdateLayout(false);
    } // ConfigureView

    /// <summary>
    /// The source is chosen in this order: delivery address, then address, then the selected
    /// customer's address. SaveDataAsync writes back in the same order, so the save target matches
    /// the source. Each read builds a new GeolocationInfo.
    /// </summary>
    private GeolocationInfo CurrentGeolocationInfo {
      get {
        if (View.DeliveryAddress != null)
          return GeolocationInfo.CreateFrom(View.DeliveryAddress);
        return View.Address != null
          ? GeolocationInfo.CreateFrom(View.Address)
          : GeolocationInfo.CreateFrom(View.SelectedCustomer.BusinessObject.Address);
      } // get
    } // CurrentGeolocationInfo

    protected override async Task OnLoadDataAsync() {
      // The title follows the same order of precedence as CurrentGeolocationInfo.
      View.Title = View.DeliveryAddress != null
        ? View.DeliveryAddress.DeliveryInfo
        : View.Address != null
          ? View.Address.GetAddressInfo()
          : View.SelectedCustomer.Name;
      View.GetNavigationAction(NavigationActionUpdateLocation).Visible = View.AllowUpdateLocation;
      _geolocationItem = new GeolocationInfoRowItem(CurrentGeolocationInfo);

      GpsPosition position = null;
      // Only a stored coordinate that is not valid triggers an automatic GPS query. A valid stored
      // coordinate is shown as it is until the user runs the update action.
      if (!_geolocationItem.Coordinate2D.IsValid)
        position = await DiscoverCurrentLocationAsync();

      var coordinate2DItem = View.GetItemProperties<DetailMapItemDescriptor>("Coordinate2D");
      // When a fix was found, both the row item and the map item's value take it. The map item's
      // value is set only here, not in PerformActionAsync.
      if (position != null) {
        _geolocationItem.UpdateFrom(position);
        coordinate2DItem.Value = position;
      }

      // The map item's properties are read, retitled and then pushed back with
      // UpdateItemProperties.
      coordinate2DItem.Title = View.Title;
      View.UpdateItemProperties(coordinate2DItem);

      View.DataSource = _geolocationItem;
      // Visibility is computed after binding, so it reflects either the stored values or the new
      // fix.
      UpdateItemsVisibility();
    } // OnLoadDataAsync

    protected override void OnUnloadData() {
      base.OnUnloadData();
      // Disposes the row item and clears the field. OnLoadDataAsync builds a new one on the next
      // load.
      DisposeHelper.DisposeAndNullify(ref _geolocationItem);
    } // OnUnloadData

    public override void RebindData() {
      View.DataSource = _geolocationItem;
    } // RebindData

    public override bool IsDataChanged() {
      // Data counts as changed only after a new fix has arrived and its accuracy passes
      // ValidateAccuracy against the GPSMaxDistance setting. A fix that fails the check is shown
      // with an error but is not reported as a change.
      return _geolocationItem.HasUpdatedPosition && _geolocationItem.BusinessObject.ValidateAccuracy(ApplicationContext.Current.GetSetting<int>("GPSMaxDistance", false));
    } // IsDataChanged

    /// <summary>
    /// Uses the same precedence as CurrentGeolocationInfo. The delivery address and the address are
    /// only updated in memory. The customer's own address is also passed to Address.Save. Every
    /// branch returns true.
    /// </summary>
    public override Task<bool> SaveDataAsync() {
      if (View.DeliveryAddress != null) {
        View.DeliveryAddress.UpdateFrom(_geolocationItem.BusinessObject);
        return Task.FromResult(true);
      }

      if (View.Address != null) {
        View.Address.UpdateFrom(_geolocationItem.BusinessObject);
        return Task.FromResult(true);
      }

      var currentAddress = View.SelectedCustomer.BusinessObject.Address;
      currentAddress.UpdateFrom(_geolocationItem.BusinessObject);
      Address.Save(currentAddress);
      return Task.FromResult(true);
    } // SaveDataAsync

    public override async Task PerformActionAsync(NavigationAction action) {
      if (action.Name == NavigationActionUpdateLocation) {
        // A null position, meaning nothing was found or an error was already reported, leaves the
        // item and the visibility unchanged.
        var position = await DiscoverCurrentLocationAsync();
        if (position != null) {
          _geolocationItem.UpdateFrom(position);
          UpdateItemsVisibility();
        }
      } else {
        await base.PerformActionAsync(action);
      }
    } // PerformActionAsync

    #endregion
    #region Private methods

    /// <summary>
    /// Each item's visibility depends on its text property being non-empty. The accuracy error
    /// message embeds the GPSMaxDistance setting formatted as a distance. The error is cleared with
    /// an empty string when accuracy is hidden or valid.
    /// </summary>
    private void UpdateItemsVisibility() {
      View.BeginUpdateLayout(false);
      var accuracyVisible = !String.IsNullOrEmpty(_geolocationItem.Accuracy);
      View.SetItemVisible("Accuracy", accuracyVisible);
      var maxDistance = ApplicationContext.Current.GetSetting<int>("GPSMaxDistance", false);
      View.SetItemError("Accuracy", accuracyVisible && !_geolocationItem.BusinessObject.ValidateAccuracy(maxDistance) ? string.Format(Resources.Geolocation_InvalidAccuracy, Utilities.FormatDistance(maxDistance)) : string.Empty);
      View.SetItemVisible("Altitude", !String.IsNullOrEmpty(_geolocationItem.Altitude));
      View.SetItemVisible("Provider", !String.IsNullOrEmpty(_geolocationItem.Provider));
      View.SetItemVisible("Time", !String.IsNullOrEmpty(_geolocationItem.Time));
      View.EndUpdateLayout(false);
    } // UpdateItemsVisibility

    /// <summary>
    /// Returns null when no fix arrives or on any exception. Every path hides the overlay before
    /// any message is shown. Exceptions other than geolocation and cancellation errors go to the
    /// view's HandleExceptionAsync and are not logged here.
    /// </summary>
    private async Task<GpsPosition> DiscoverCurrentLocationAsync() {
      GpsPosition position = null;
      try {
        View.ShowOverlayView(Resources.Geolocation_DiscoveringCurrentLocation);
        // The desired accuracy comes from the same GPSMaxDistance setting that later validates the
        // fix.
        _geolocationService.DesiredAccuracy = ApplicationContext.Current.GetSetting<int>("GPSMaxDistance", false);
        position = await _geolocationService.GetPositionAsync(5000);
        await View.HideOverlayViewAsync();
        // A missing fix with no exception is reported as a notification, while the catch branches
        // use warnings.
        if (position == null)
          await View.ShowNotificationAsync(Resources.Geolocation_CurrentLocationWasNotFound);
      } catch (GeolocationException ex) {
        await View.HideOverlayViewAsync();
        // Unauthorized is reported with the not-allowed message; any other geolocation error uses
        // the not-found message.
        if (ex.Error == GeolocationError.Unauthorized)
          await View.ShowWarningAsync(Resources.ResourcesGeolocation_IsNotAllowed);
        else
          await View.ShowWarningAsync(Resources.Geolocation_CurrentLocationWasNotFound);
        // Handled geolocation errors, like cancellations below, are logged as warnings after the
        // user has been told.
        Log.Warning(ex.Message);
      } catch (OperationCanceledException ex) {
        await View.HideOverlayViewAsync();
        await View.ShowWarningAsync(Resources.Geolocation_CurrentLocationWasNotFound);
        Log.Warning(ex.Message);
      } catch (Exception ex) {
        await View.HideOverlayViewAsync();
        await View.HandleExceptionAsync(ex);
      }
      return position;
    } // DiscoverCurrentLocationAsync

    #endregion
  } // GeolocationPresenter
} // Fenrovo.Taltedex.Presenters.Customers
