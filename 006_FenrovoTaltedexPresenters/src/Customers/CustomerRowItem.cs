/*
 * Presents a Customer as a list row and adds visit and planning state kept in three private info
 * objects. Callers feed that state through SetLastVisitInfo, SetPlanningInfo and UpdateVisitInfo.
 * The visited, supervisor-visit and explicit-plan flags are read from bit masks in that state. The
 * same three objects are written to JSON and read back under matching property names, so a stored
 * row keeps its state. Custom attribute columns can be registered on the type as a whole and are
 * then filled lazily from the customer through ILazyObject. DefaultComparer orders rows by their
 * planning data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Newtonsoft.Json;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Geolocation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  public class CustomerRowItem : RowItem<CustomerRowItem, Customer>, ICustomerRowItem, ILazyObject
  {
    #region Fields

    private CustomerLastVisitInfo _lastVisitInfo;
    private CustomerPlanningInfo _planningInfo;
    private CustomerPlanningInfo _supervisorPlanningInfo;

    #endregion

    #region ctor

    public CustomerRowItem()
    {
    }

    public CustomerRowItem(Customer customer)
      : base(customer)
    {
    }

    #endregion

    #region Properties

    public string Name => BusinessObject.Name;

    public string AddressInfo => BusinessObject.AddressInfo;

    /// <summary>
    /// Rows without planning info get -1, so in ascending order they come before every row that has
    /// a position.
    /// </summary>
    public int PlanningPosition => _planningInfo?.Position ?? -1;

    /// <summary>
    /// If planning info is null, the lifted AND gives null, which is not equal to the flag, so the
    /// result is false.
    /// </summary>
    public bool IsExplicitlyPlanned => (_planningInfo?.VisitedMask & VisitedMask.ExplicitNextVisit) == VisitedMask.ExplicitNextVisit;

    /// <summary>
    /// Supervisor planning info is checked first when present; otherwise the row's own planning
    /// info decides.
    /// </summary>
    public bool IsVisited => ((_supervisorPlanningInfo ?? _planningInfo)?.VisitedMask & VisitedMask.Visited) == VisitedMask.Visited;

    /// <summary>
    /// True only when supervisor planning info exists and the row's own mask carries the
    /// SupervisorVisit flag.
    /// </summary>
    public bool IsContravisited =>
      _supervisorPlanningInfo != null && (_planningInfo?.VisitedMask & VisitedMask.SupervisorVisit) == VisitedMask.SupervisorVisit;

    public bool IsEmployeeVisited => _supervisorPlanningInfo != null &&
      (_planningInfo?.VisitedMask & VisitedMask.Visited) == VisitedMask.Visited;

    public string LastVisitBy => _lastVisitInfo?.EmployeeName;

    /// <summary>
    /// Returns null when no last-visit info has been set.
    /// </summary>
    public string LastVisitDate => _lastVisitInfo?.Date == null ? null :
      Utilities.FormatShortDateAndTime(_lastVisitInfo.Date, true);

    public bool HasEmptyGpsInfo => !BusinessObject.Address.Coordinate2D.IsValid;

    public bool IsCurrentVisitPositionValidated { get; set; }

    public GpsPosition CurrentVisitPosition { get; set; }

    public bool IsSynchronized => BusinessObject.IsSynchronized;

    public string ImagePath { get; internal set; }

    public bool HasOffers { get; internal set; }

    bool ICustomerRowItem.Selected => false;

    public bool HasOrdersTaken { get; internal set; }

    public bool HasSalesTaken { get; internal set; }

    #endregion

    #region Methods

    /// <summary>
    /// Writes the three info objects after the base properties; their names must match the cases in
    /// OnReadJson, or the values are lost on reload.
    /// </summary>
    protected override void OnWriteJson(JsonTextWriter writer)
    {
      base.OnWriteJson(writer);
      writer.WritePropertyObject("_lastVisitInfo", _lastVisitInfo);
      writer.WritePropertyObject("_planningInfo", _planningInfo);
      writer.WritePropertyObject("_supervisorPlanningInfo", _supervisorPlanningInfo);
    }

    protected override void OnReadJson(JsonTextReader reader, string currentProperty)
    {
      // Property names not handled here go to the base class, so the base class still reads its
      // own properties.
      switch (currentProperty)
      {
        case "_lastVisitInfo":
          _lastVisitInfo = reader.ReadPropertyObject<CustomerLastVisitInfo>();
          break;
        case "_planningInfo":
          _planningInfo = reader.ReadPropertyObject<CustomerPlanningInfo>();
          break;
        case "_supervisorPlanningInfo":
          _supervisorPlanningInfo = reader.ReadPropertyObject<CustomerPlanningInfo>();
          break;
        default:
          base.OnReadJson(reader, currentProperty);
          break;
      }
    }

    protected override void OnPropertyChanged(string propertyName)
    {
      base.OnPropertyChanged(propertyName);
      // When the business object is replaced, ResetDynamicPropertiesValues is called so values
      // tied to the previous customer are reset.
      if (propertyName == nameof(BusinessObject))
        ResetDynamicPropertiesValues();
    }

    /// <summary>
    /// Raises a change for the name "LastVisitInfo", not for LastVisitBy or LastVisitDate.
    /// </summary>
    public void SetLastVisitInfo(CustomerLastVisitInfo lastVisitInfo)
    {
      _lastVisitInfo = lastVisitInfo;
      OnPropertyChanged("LastVisitInfo");
    }

    /// <summary>
    /// Sets both objects without raising any property change, so bound views have to refresh by
    /// other means.
    /// </summary>
    public void SetPlanningInfo(CustomerPlanningInfo planningInfo, CustomerPlanningInfo supervisorPlanningInfo)
    {
      _planningInfo = planningInfo;
      _supervisorPlanningInfo = supervisorPlanningInfo;
    }

    /// <summary>
    /// Flags are ORed into the existing masks, so they can be added but never cleared here. A
    /// missing info object is skipped and its flags are dropped.
    /// </summary>
    public void UpdateVisitInfo(VisitedMask visitedMask, VisitedMask supervisorVisitedMask = VisitedMask.None)
    {
      if (_planningInfo != null)
        _planningInfo.VisitedMask |= visitedMask;
      if (_supervisorPlanningInfo != null)
        _supervisorPlanningInfo.VisitedMask |= supervisorVisitedMask;
    }

    /// <summary>
    /// Returns VisitedMask.None when the chosen info object has not been set.
    /// </summary>
    public VisitedMask GetVisitedMask(bool forSupervisor = false)
    {
      return forSupervisor ? (_supervisorPlanningInfo?.VisitedMask ?? VisitedMask.None) :
        (_planningInfo?.VisitedMask ?? VisitedMask.None);
    }

    /// <summary>
    /// Registers one dynamic property per customer filter attribute on the CustomerRowItem type;
    /// RemoveCustomAttributeProperties takes them off again.
    /// </summary>
    public static void AddCustomAttributeProperties()
    {
      var attributeDescriptors = CustomAttributeInfo.GetFiltersAttributes(CustomAttributeEntity.Customer);
      CustomAttributesHelper.AddCustomAttributeProperties<CustomerRowItem>(attributeDescriptors, false);
    }

    public static void RemoveCustomAttributeProperties()
    {
      CustomAttributesHelper.RemoveCustomAttributeProperties<CustomerRowItem>();
    }

    #endregion

    #region ILazyObject members

    object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
    {
      // Initializing of property and return actual value
      var value = BusinessObject.GetPropertyValue(propertyName);
      // Values that are not ICustomAttributeValue, including null, give null.
      var customAttributeValue = value as ICustomAttributeValue;
      return customAttributeValue?.Value;
    }

    object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType,
      object actualValue, object proposedValue)
    {
      // Accepts the proposed value unchanged.
      return proposedValue;
    }

    #endregion

    #region Sortable

    public override object GetCustomSortValue(PropertyDescriptor descriptor)
    {
      if (descriptor.Name == nameof(LastVisitDate))
      {
        // Rows without last-visit info sort as DateTime.MinValue, so in ascending order they come
        // before any dated visit.
        return _lastVisitInfo != null ? _lastVisitInfo.Date : DateTime.MinValue;
      }
      return base.GetCustomSortValue(descriptor);
    }

    #endregion

    public class DefaultComparer : IComparer<CustomerRowItem>
    {
      public int Compare(CustomerRowItem x, CustomerRowItem y)
      {
        // Explicitly planned rows get group 0 and the rest group 1. Example: x explicit at
        // position 5 and y not explicit at position 2 gives -1, so x comes first. Within one group
        // the order follows PlanningPosition.
        var xIndex = x.IsExplicitlyPlanned ? 0 : 1;
        var yIndex = y.IsExplicitlyPlanned ? 0 : 1;
        if (xIndex == yIndex)
          return x.PlanningPosition.CompareTo(y.PlanningPosition);
        return xIndex.CompareTo(yIndex);
      }
    }
  }
}
