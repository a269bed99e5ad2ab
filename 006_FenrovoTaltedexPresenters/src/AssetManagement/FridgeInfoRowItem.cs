/*
 * Wraps a FridgeInfo business object for list and detail binding. It exposes the object's fields
 * as read-only text or IDs and adds a selectable flag. Most properties read straight through
 * base.BusinessObject: nested lookups become friendly names, and numbers or dates become display
 * text, so values follow the wrapped object instead of being stored here. The string constants
 * name the properties for filters, sort options and detail descriptors, and each must match its
 * property name exactly. The starting Selected value depends on which constructor is used, and the
 * UpdateFrom overloads later reset it from inventory or survey details.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.AssetManagement;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
  /// <summary>
  /// Class representing a row item from the BindingListView, basically to enrich the model with presentation functionality.
  /// </summary>
  public class FridgeInfoRowItem : RowItem<FridgeInfoRowItem, FridgeInfo>, ISelectableObject
  {
    #region Private fields

    /// <summary>
    /// Starts false. The survey constructor and its UpdateFrom overload set it to true, and the
    /// inventory ones set it to the inventory result.
    /// </summary>
    private bool _selected;
    /// <summary>
    /// Set only by the two-argument constructor, so CustomerName is null for every other
    /// construction.
    /// </summary>
    private string _customerName;

    #endregion

    #region Property names _____________________________________________________

    /// <summary>
    /// Each value is the name of the property it labels; note that UnderProcessingProperty maps to
    /// IsUnderProcessing.
    /// </summary>
    public const string SelectedProperty = "Selected";
    public const string SerialNoProperty = "SerialNo";
    public const string TypeProperty = "Type";
    public const string InventoryNoProperty = "InventoryNo";
    public const string CategoryProperty = "Category";
    public const string SubcategoryProperty = "Subcategory";
    public const string WarehouseProperty = "Warehouse";
    public const string ManufacturerProperty = "Manufacturer";
    public const string ProductionCountryProperty = "ProductionCountry";
    public const string FormattedCapacityProperty = "FormattedCapacity";
    public const string RefrigerantTypeProperty = "RefrigerantType";
    public const string FormattedEnergyConsumptionProperty = "FormattedEnergyConsumption";
    public const string FormattedPurchaseDateProperty = "FormattedPurchaseDate";
    public const string FormattedMonthlyTargetProperty = "FormattedMonthlyTarget";
    public const string FormattedInstallationDateProperty = "FormattedInstallationDate";
    public const string HierarchyItemProperty = "HierarchyItem";
    public const string FormattedLastInventoryDateProperty = "FormattedLastInventoryDate";
    public const string StatusProperty = "Status";
    public const string UnderProcessingProperty = "IsUnderProcessing";

    #endregion

    #region Constructors ________________________________________________________

    /// <summary>
    /// Default constructor.
    /// </summary>
    public FridgeInfoRowItem()
      : base()
    {
    }

    /// <summary>
    /// Initializes a instance from the provided business object.
    /// </summary>
    /// <param name="fridge"></param>
    public FridgeInfoRowItem(FridgeInfo fridge)
      : base(fridge)
    {
    }

    /// <summary>
    /// Initializes a instance from the provided business object.
    /// </summary>
    /// <param name="fridge"></param>
    /// <param name="customerName">Name of the customer owner of the fridge.</param>
    public FridgeInfoRowItem(FridgeInfo fridge, string customerName)
      : base(fridge)
    {
      _customerName = customerName;
    }

    /// <summary>
    /// Initializes a instance from an inventory fridge
    /// </summary>
    /// <param name="inventoryFridge"></param>
    public FridgeInfoRowItem(AssetInventoryDetail inventoryFridge)
      : base (inventoryFridge.Fridge)
    {
      // A fridge from an inventory detail starts selected exactly when its InventoryResult is
      // true.
      _selected = inventoryFridge.InventoryResult;
    }

    /// <summary>
    /// Initializes a instance from a survey fridge
    /// </summary>
    /// <param name="surveyFridge"></param>
    public FridgeInfoRowItem(AssetSurveyDetail surveyFridge)
      : base(surveyFridge.Fridge)
    {
      // A fridge from a survey detail always starts selected.
      _selected = true;
    }

    #endregion

    #region Public properties ___________________________________________________

    public bool Selected
    {
      get { return _selected; }
      set 
      { 
        // Equal values change nothing. Otherwise OnPropertyChanging gets the value by reference,
        // so it can block the change by returning false or replace the value that gets stored.
        // OnPropertyChanged fires only after the field is updated.
        if (_selected != value && OnPropertyChanging(SelectedProperty, ref value))
        {
          _selected = value;
          OnPropertyChanged(SelectedProperty);
        }
      }
    }

    public string SerialNo
    {
      get { return base.BusinessObject.SerialNo; }
    }

    public string Type
    {
      get { return base.BusinessObject.FridgeType.GetFriendlyName(); }
    }

    public string Category
    {
      get { return base.BusinessObject.FridgeCategory.GetFriendlyName(); }
    }

    public string Subcategory
    {
      get { return base.BusinessObject.FridgeSubcategory.GetFriendlyName(); }
    }

    public string Warehouse
    {
      get { return base.BusinessObject.Warehouse.GetFriendlyName(); }
    }

    /// <summary>
    /// Writes the field directly instead of going through Selected, so neither OnPropertyChanging
    /// nor OnPropertyChanged runs for this update.
    /// </summary>
    internal void UpdateFrom(AssetInventoryDetail inventoryFridge)
    {
      _selected = inventoryFridge.InventoryResult;
    }

    internal void UpdateFrom(AssetSurveyDetail surveyFridge)
    {
      _selected = true;
    }

    public string Manufacturer
    {
      get { return base.BusinessObject.Manufacturer.GetFriendlyName(); }
    }

    public string ProductionCountry
    {
      get { return base.BusinessObject.ProductionCountry; }
    }

    public string FormattedCapacity
    {
      // Capacity gets a litre suffix, so 350 becomes "350 L"; the number uses the current
      // culture's default formatting.
      get { return string.Format("{0} L", base.BusinessObject.Capacity); }
    }

    public string RefrigerantType
    {
      get { return base.BusinessObject.RefrigerantType; }
    }

    public string FormattedEnergyConsumption
    {
      // Same pattern with a kWh suffix: 1.5 becomes "1.5 kWh" under a culture that uses a dot as
      // the decimal separator.
      get { return string.Format("{0} kWh", base.BusinessObject.EnergyConsumption); }
    }

    public string FormattedPurchaseDate
    {
      get { return Utilities.FormatShortDate(base.BusinessObject.PurchaseDate); }
    }

    public string FormattedMonthlyTarget
    {
      get { return Utilities.FormatDecimalValue(base.BusinessObject.MonthlyTarget, 2); }
    }

    public string FormattedInstallationDate
    {
      get
      {
        // A missing installation date is shown as an empty string instead of a formatted date.
        if (base.BusinessObject.InstallationDate == null)
        {
          return string.Empty;
        }

        return Utilities.FormatShortDate(base.BusinessObject.InstallationDate.Value);
      }
    }

    public string HierarchyItem
    {
      get 
      {
        // Returns null, not an empty string, when there is no hierarchy item ID or when GetByID
        // finds no Product hierarchy item for it. The null-conditional operator skips
        // GetFriendlyName on a failed lookup.
        if (base.BusinessObject.HierarchyItemID != null)
        {
          return CustomAttributeHierarchyItem.GetByID(base.BusinessObject.HierarchyItemID.Value, CustomAttributeEntity.Product)?.GetFriendlyName();
        }

        return null;
      }
    }


    public string InventoryNo
    {
      get { return base.BusinessObject.InventoryNo; }
    }

    public string FormattedLastInventoryDate
    {
      get 
      {
        // Unlike the other dates, the last inventory date includes the time through
        // FormatShortDateAndTime; a missing value gives an empty string.
        if (base.BusinessObject.LastInventoryDate == null)
        {
          return string.Empty;
        }

        return Utilities.FormatShortDateAndTime(base.BusinessObject.LastInventoryDate.Value); 
      }
    }

    public string Status
    {
      get { return base.BusinessObject.FridgeStatus.GetFriendlyName(); }
    }

    public bool IsUnderProcessing
    {
      get { return base.BusinessObject.UnderProcessing; }
    }

    /// <summary>
    /// WarehouseID and TypeID give the raw IDs of the nested objects whose friendly names appear in
    /// Warehouse and Type.
    /// </summary>
    public int WarehouseID
    {
      get { return base.BusinessObject.Warehouse.ID; }
    }

    public int TypeID
    {
      get { return base.BusinessObject.FridgeType.ID; }
    }

    /// <summary>
    /// ID of the fridge's customer. 
    /// </summary>
    /// <remarks>
    /// Nullable so this can be used with the lookup field.
    /// </remarks>
    public int? CustomerID
    {
      get { return base.BusinessObject.CustomerID; }
    }

    /// <summary>
    /// Name of the fridge's customer
    /// </summary>
    public string CustomerName
    {
      get { return _customerName; }
    }

    /// <summary>
    /// New warehouse where the fridge should be moved to
    /// </summary>
    public int? NewWarehouseID { get; set; }
    #endregion
  }
}
