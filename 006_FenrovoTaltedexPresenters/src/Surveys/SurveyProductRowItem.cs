/*
 * Wraps a SurveyProduct as a list row that exposes its product fields, rounds edited stock and
 * price, and formats quantities with the product's measure unit. Stock is rounded to the unit's
 * precision on both read and write, and price to the default currency's precision. A change
 * notification is raised only when a non-null value really changes. Callers supply history
 * quantities through SetHistoryQuantities and fix text for chosen columns through
 * PrepareDisplayValues. Custom attribute values are read lazily through ILazyObject, from a
 * repository built for the row's ID on the first request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Surveys
{
  public class SurveyProductRowItem : RowItem<SurveyProductRowItem, SurveyProduct>, IProductBO, ILazyObject
  {
    /// <summary>
    /// Filled once by PrepareDisplayValues and never rebuilt, so later edits do not change what
    /// GetDisplayValue returns.
    /// </summary>
    private Dictionary<string, string> _displayValues = null;
    /// <summary>
    /// Set only by SetHistoryQuantities; a null value is shown as an empty string.
    /// </summary>
    private decimal? _previousStock = null;
    private decimal? _lastStock = null;
    private CustomAttributesRepository _customAttributesRepository;
    /// <summary>
    /// Cached on the first read of MeasureUnit and kept for the life of the row.
    /// </summary>
    private MeasureUnitInfo _measureUnitInfo;

    // Properties
    public const string CodeProperty = "Code";
    public const string NameProperty = "Name";
    public const string StockAsTextProperty = "StockAsText";
    public const string PriceAsTextProperty = "PriceAsText";
    public const string PackagingsAsTextProperty = "PackagingsAsText";
    public const string FormattedPreviousQuantityProperty = "FormattedPreviousQuantity";
    public const string FormattedLastQuantityProperty = "FormattedLastQuantity";

    #region Constructors

    public SurveyProductRowItem() { }

    public SurveyProductRowItem(SurveyProduct surveyProduct) : base(surveyProduct) { }

    #endregion

    #region Public Properties

    public string Code
    {
      get { return BusinessObject.Code; }
    }

    public string Name
    {
      get { return BusinessObject.Name; }
    }

    public bool IsFocus
    {
      get { return BusinessObject.IsFocus; }
    }

    public bool IsRecommended
    {
      get { return BusinessObject.IsRecommended; }
    }

    public bool IsUsed
    {
      // A row counts as used once a stock or a price has been entered; zero still counts, since
      // only null is tested.
      get { return BusinessObject.Stock != null || BusinessObject.Price != null; }
    }

    #region Properties On Editing

    public decimal? Stock
    {
      get
      {
        // Rounded on read as well, so a stored value with extra digits still shows at the unit's
        // precision; the unit is looked up by ID on every call rather than taken from the
        // MeasureUnit cache.
        return RoundValue(BusinessObject.Stock, MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID).Precision);
      }
      set
      {
        // Clearing writes null straight through without raising a change notification, unlike a
        // real value change.
        if (value == null)
        {
          BusinessObject.Stock = null;
          return;
        }

        // The rounded value is compared with the stored one, so entering 1.5 over a stored 1.50
        // writes nothing and raises no notification, because decimal equality ignores trailing
        // zeros.
        decimal? newValue = RoundValue(value, MeasureUnitInfo.GetByID(BusinessObject.MeasureUnitID).Precision);
        if (BusinessObject.Stock != newValue)
        {
          BusinessObject.Stock = newValue;
          OnPropertyChanged(nameof(Stock));
        }
      }
    }

    public decimal? Price
    {
      get
      {
        // Same pattern as Stock, but the precision comes from the application's default currency,
        // not from the product.
        return RoundValue(BusinessObject.Price, ApplicationContext.Current.DefaultCurrency.Precision);
      }
      set
      {
        if (value == null)
        {
          BusinessObject.Price = null;
          return;
        }

        decimal? newValue = RoundValue(value, ApplicationContext.Current.DefaultCurrency.Precision);
        if (BusinessObject.Price != newValue)
        {
          BusinessObject.Price = newValue;
          OnPropertyChanged(nameof(Price));
        }
      }
    }

    #endregion

    #region Properties For History Info

    public string FormattedPreviousQuantity
    {
      get { return FormatQuantity(_previousStock); }
    }

    public string FormattedLastQuantity
    {
      get { return FormatQuantity(_lastStock); }
    }

    #endregion

    #region Measure Unit Info

    public MeasureUnitInfo MeasureUnit
    {
      // Uses the wrapped object's MeasureUnitID at the first call; MeasureUnitName's ?. returns
      // null if that lookup returns null.
      get { return _measureUnitInfo ?? (_measureUnitInfo = MeasureUnitInfo.GetByID(MeasureUnitID)); }
    }

    public string MeasureUnitName
    {
      get { return MeasureUnit?.Name; }
    }

    #endregion

    #region Currency Info

    public string CurrencyName
    {
      get { return ApplicationContext.Current.DefaultCurrency.Name; }
    }

    public string CurrencyCode
    {
      get { return ApplicationContext.Current.DefaultCurrency.Code; }
    }

    #endregion

    public decimal? Packagings
    {
      get { return BusinessObject.Packagings; }
    }
    public string FormatPackagings
    {
      get 
      { 
        // Empty string when there is no packaging count; otherwise the count is formatted with the
        // product's measure unit.
        return !Packagings.HasValue ? string.Empty : 
                Utilities.FormatQuantityValue(Packagings.Value, MeasureUnit, true); 
      }
    }

    public int MeasureUnitID
    {
      get { return BusinessObject.MeasureUnitID; }
    }

    public string ImagePath { get; internal set; }

    #endregion

    #region Methods

    /// <summary>
    /// Lets callers tell which columns come from SetHistoryQuantities rather than from the business
    /// object.
    /// </summary>
    public static bool IsHistoryInfoProperty(string propertyName)
    {
      return propertyName == FormattedPreviousQuantityProperty || propertyName == FormattedLastQuantityProperty;
    }
    public void SetHistoryQuantities(decimal? previousStock, decimal? lastStock)
    {
      // No change notification is raised here for the two formatted history properties.
      _previousStock = previousStock;
      _lastStock = lastStock;
    }

    public void SaveBusinessObject()
    {
      // Notifications are switched off around the save, so BusinessObject is replaced by the
      // object that Save returns while SuppressChangeNotifications is set.
      SuppressChangeNotifications = true;
      BusinessObject = SurveyProduct.Save(BusinessObject);
      SuppressChangeNotifications = false;
    }

    public void PrepareDisplayValues(IEnumerable<string> propertyNames)
    {
      // Runs only on the first call, and later calls with other names are ignored; null or empty
      // names are skipped, and a repeated name would make Dictionary.Add throw.
      if (_displayValues == null)
      {
        _displayValues = new Dictionary<string, string>();
        foreach (string propertyName in propertyNames.Where(p => !string.IsNullOrEmpty(p)))
        {
          _displayValues.Add(propertyName, Convert.ToString(GetPropertyValue(propertyName)));
        }
      }
    }

    /// <summary>
    /// Returns null before PrepareDisplayValues has run, or for a name that was not prepared.
    /// </summary>
    public string GetDisplayValue(string propertyName)
    {
      string displayValue;
      return _displayValues != null && _displayValues.TryGetValue(propertyName, out displayValue) ? displayValue : null;
    }

    private string FormatQuantity(decimal? quantity)
    {
      return quantity != null ? Utilities.FormatQuantityValue(quantity.Value, MeasureUnit, true) : string.Empty;
    }
    private decimal? RoundValue(decimal? value, byte precision)
    {
      // Null passes through unchanged; otherwise the value is rounded with MathHelper.Round to the
      // given number of digits.
      return (value != null ? (decimal?)MathHelper.Round(value.Value, precision) : value);
    }

    #endregion

    #region CustomSort Support

    /// <summary>
    /// Text columns sort by the raw stored decimals, so 10 sorts after 9 rather than before it as
    /// it would in text order.
    /// </summary>
    public override object GetCustomSortValue(PropertyDescriptor descriptor)
    {
      switch (descriptor.Name)
      {
        case StockAsTextProperty:
          return BusinessObject.Stock;
        case PriceAsTextProperty:
          return BusinessObject.Price;
        default:
          return base.GetCustomSortValue(descriptor);
      }
    }

    #endregion

    #region Custom Attributes

    /// <summary>
    /// Static, so it registers product custom attributes marked for columns as extra properties on
    /// every row of this type; RemoveCustomAttributeProperties undoes this.
    /// </summary>
    public static void AddCustomAttributeProperties()
    {
      CustomAttributesHelper.AddCustomAttributeProperties<SurveyProductRowItem>(
        CustomAttributeInfo.GetColumnsAttributes(CustomAttributeEntity.Product), false);
    }

    public static void RemoveCustomAttributeProperties()
    {
      CustomAttributesHelper.RemoveCustomAttributeProperties<SurveyProductRowItem>();
    }

    object ILazyObject.InitializePropertyValue(string propertyName, Type propertyType)
    {
      // The repository is created on the first lazy property request and reused for every later
      // attribute on this row.
      if (this._customAttributesRepository == null)
        this._customAttributesRepository = new CustomAttributesRepository(ID, CustomAttributeEntity.Product);

      CustomAttributeInfo attributeInfo = CustomAttributeInfo.GetByPropertyName(propertyName);
      // Property names that match no custom attribute yield null.
      if (attributeInfo != null)
      {
        ICustomAttributeValue attributeValue = _customAttributesRepository.GetValue(attributeInfo);
        return attributeInfo.GetFormattedValue(attributeValue, ApplicationContext.Current.DefaultCurrency, MeasureUnit);
      }
      return null;
    }

    object ILazyObject.PreparePropertyValue(string propertyName, Type propertyType, object actualValue, object proposedValue)
    {
      // Any proposed value is accepted unchanged.
      return proposedValue;
    }

    #endregion
  }
}
