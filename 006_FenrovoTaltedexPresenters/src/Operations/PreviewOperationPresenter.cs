/*
 * Builds a read-only preview of an operation for up to two document headers, a main one and a
 * retail one, each with totals shown in the header area and its detail lines shown in a product
 * list. SetHeaders stores the headers, and ConfigureView and OnLoadDataAsync read them, so it must
 * run before both. OnLoadDataAsync wraps each header's details in UDetailRowItem rows and sorts
 * them with PromotionComparer. RefreshHeaderDetails then swaps which list is bound. UDetailRowItem
 * turns one UDetail into display strings, choosing the currency and VAT from the "ShowPrice"
 * setting and quantities from the product's own measure unit when the cache has one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Operations
{
  /// <summary>
  /// Base presenter for previews of both parts of an operation; subclasses supply the concrete view
  /// type.
  /// </summary>
  public abstract class PreviewOperationPresenter<V> : BaseOperationPresenter<V>, IPreviewOperationPresenter
    where V : class, IPreviewOperationView
  {
    /// <summary>
    /// Either header may be null, and every method here checks for that before using it.
    /// </summary>
    UHeader _mainHeader;
    UHeader _retailHeader;
    protected BusinessObjectCollection<UDetailRowItem> _mainDetails;
    protected BusinessObjectCollection<UDetailRowItem> _retailDetails;

    protected PreviewOperationPresenter(IOperationService operationService) : base(operationService)
    {
    }

    public override void ConfigureView()
    {
      // The resource key is "Operations_", then the operation's name, then "Preview", so each
      // operation needs a matching resource entry.
      View.Title = Resources.ResourceManager.GetString($"Operations_{View.Operation.ToString()}Preview");
      View.SetHeaderListTitle(Resources.CommonTexts_ProductPlural);

      ConfigureHeaderView();
    }

    protected override void ConfigureHeaderView()
    {
      // All header items for both parts are added inside one Begin/End layout pair.
      View.BeginUpdateHeaderLayout(false);

      // If SetHeaders has not run yet, both fields are null and the header area stays empty.
      if (_mainHeader != null)
      {
        AddHeaderItems(_mainHeader);
      }
      if (_retailHeader != null)
      {
        AddHeaderItems(_retailHeader);
      }

      View.EndUpdateHeaderLayout(true);
    }

    protected override Task OnLoadDataAsync()
    {
      if (_mainHeader != null)
      {
        // Each call rebuilds the collections from the current headers, so a reload picks up any
        // headers set since.
        _mainDetails = GenerateDetails(_mainHeader);
      }
      if (_retailHeader != null)
      {
        _retailDetails = GenerateDetails(_retailHeader);
      }

      // The retail list is shown first only when there is no main part; when both exist the main
      // list is bound. With neither header both detail collections stay null and nothing is bound.
      bool preferRetail = _mainHeader == null && _retailHeader != null;

      if (_mainHeader != null || _retailHeader != null)
      {
        RefreshHeaderDetails(preferRetail);
      }

      return Task.CompletedTask;
    }

    protected override void ConfigureNavigationActions()
    {
    }

    protected override void OnRefreshNavigationActions(string category, bool isDetailsCategory)
    {
    }

    /// <summary>
    /// Either argument may be null; a null header gets no totals section and no detail list.
    /// </summary>
    public void SetHeaders(UHeader mainHeader, UHeader retailHeader)
    {
      _mainHeader = mainHeader;
      _retailHeader = retailHeader;
    }

    /// <summary>
    /// The chosen collection must already exist, or reading Count fails; OnLoadDataAsync builds a
    /// collection only for a non-null header.
    /// </summary>
    public void RefreshHeaderDetails(bool isRetail)
    {
      View.SetHeaderListDataBinding(isRetail ? _retailDetails : _mainDetails);
      // For example, a part with 12 rows gets the plural products text followed by " (12)".
      View.SetHeaderListTitle($"{Resources.CommonTexts_ProductPlural} ({(isRetail ? _retailDetails : _mainDetails).Count})");
    }

    public bool ShouldDisplayDiscounts
    {
      get { return View.Permissions.ShouldApplyDiscounts; }
    }

    public bool ShouldDisplayPromotions
    {
      get { return View.Permissions.ShouldDisplayPromotions; }
    }

    /// <summary>
    /// Only the two with-VAT modes of the "ShowPrice" setting give true; the setting is read again
    /// on every access.
    /// </summary>
    public bool ShowPriceWithVAT
    {
      get
      {
        ShowPriceMode mode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice", false);
        return (mode == ShowPriceMode.DefaultCurrencyWithVAT || mode == ShowPriceMode.CurrencyWithVAT);
      }
    }

    /// <summary>
    /// Adds a collapsible totals section with six label rows, then a page break titled by whether
    /// the header is the main or the retail order, so two headers give two pages.
    /// </summary>
    void AddHeaderItems(UHeader header)
    {
      View.AddHeaderSeparatorItem(
        new DetailSeparatorItemDescriptor(Resources.CommonTexts_TotalPlural)
        {
          Collapsible = true
        });

      View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Value)
      {
        Text = Utilities.FormatCurrencyValue(header.Value),
        ImageName = "OperationValue"
      });
      View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_VATValue)
      {
        Text = Utilities.FormatCurrencyValue(header.VATValue),
        ImageName = "OperationVAT"
      });
      View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_DiscountValue)
      {
        Text = Utilities.FormatCurrencyValue(header.DiscountValue),
        ImageName = "OperationDiscountValue"
      });
      View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.Operations_DiscountPercent)
      {
        Text = Utilities.FormatPercentValue(header.ComputeOverallDiscount()),
        ImageName = "OperationDiscountPercent"
      });
      View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_Weight)
      {
        Text = Utilities.FormatQuantityValue(header.Weight, MeasureUnitInfo.GetWeightMeasureUnit(), true),
        ImageName = "OperationWeight"
      });
      View.AddHeaderLabelItem(new DetailItemDescriptor(Resources.CommonTexts_TotalValue)
      {
        Text = Utilities.FormatCurrencyValue(header.TotalValue),
        ImageName = "OperationTotalValue"
      });

      View.AddHeaderPageBreakItem(new DetailItemDescriptor(header.Main ? Resources.Operations_MainOrder : Resources.Operations_RetailOrder));
    }

    /// <summary>
    /// Returns null for a null header; otherwise wraps every detail in a row item, keeping an empty
    /// list for a header without details.
    /// </summary>
    static BusinessObjectCollection<UDetailRowItem> GenerateDetails(UHeader header)
    {
      if (header == null)
      {
        return null;
      }

      BindingList<UDetailRowItem> list = new BindingList<UDetailRowItem>();
      foreach (var detail in header.Details)
      {
        list.Add(new UDetailRowItem(detail));
      }

      var result = new BusinessObjectCollection<UDetailRowItem>(list);

      // Rows with a promotion come before rows without one, and rows with the same promotion code
      // are ordered by product name.
      result.ApplySort(new UDetailRowItem.PromotionComparer());

      return result;
    }
  }

  /// <summary>
  /// Read-only display wrapper around one UDetail; every value is formatted on demand from the
  /// wrapped detail.
  /// </summary>
  public class UDetailRowItem : RowItem<UDetailRowItem, UDetail>
  {
    /// <summary>
    /// Both fields are filled on first use and kept for the row's lifetime.
    /// </summary>
    private ProductMeasureUnitInfo _productMeasureUnit;
    private string _promotion;

    /// <summary>
    /// These constants match the names of properties in this class.
    /// </summary>
    public const string DiscountProperty = "Discount";
    public const string PromotionProperty = "Promotion";
    public const string FormattedPriceProperty = "FormattedPrice";
    public const string FormattedPriceWithVATProperty = "FormattedPriceWithVAT";
    public const string FormattedValueProperty = "FormattedValue";
    public const string FormattedVATValueProperty = "FormattedVATValue";

    public UDetailRowItem(UDetail detail) : base(detail)
    {
    }

    public string Product
    {
      get { return BusinessObject.Product.Name; }
    }

    public string Code
    {
      get { return BusinessObject.Product.Code; }
    }

    public string FormattedQuantity
    {
      get
      {
        // Falls back to the basic quantity and unit when the cache has no unit for this product
        // and measure unit pair.
        if (ProductMeasureUnit != null)
        {
          return Utilities.FormatQuantityValue(this.BusinessObject.Quantity, ProductMeasureUnit, true);
        }
        return this.FormattedBasicQuantity;
      }
    }

    public string FormattedBasicQuantity
    {
      get
      {
        MeasureUnitInfo measureUnit = MeasureUnitInfo.GetByID(this.BusinessObject.BasicMeasureUnitID);
        return Utilities.FormatQuantityValue(this.BusinessObject.BasicQuantity, measureUnit, true);
      }
    }

    public bool HasDamaged
    {
      // Damage is tested on the basic quantity, while FormattedDamaged may show it in the
      // product's unit.
      get { return this.BusinessObject.BasicDamaged > decimal.Zero; }
    }

    public string FormattedDamaged
    {
      get
      {
        if (ProductMeasureUnit != null)
        {
          return Utilities.FormatQuantityValue(BusinessObject.Damaged, ProductMeasureUnit, true);
        }
        return FormattedBasicDamaged;
      }
    }

    public string FormattedBasicDamaged
    {
      get
      {
        MeasureUnitInfo measureUnit = MeasureUnitInfo.GetByID(this.BusinessObject.BasicMeasureUnitID);
        return Utilities.FormatQuantityValue(this.BusinessObject.BasicDamaged, measureUnit, true);
      }
    }

    public string MeasureUnit
    {
      get
      {
        if (ProductMeasureUnit != null)
        {
          return ProductMeasureUnit.Name;
        }
        return BasicMeasureUnit;
      }
    }

    public string BasicMeasureUnit
    {
      get
      {
        return MeasureUnitInfo.GetByID(this.BusinessObject.BasicMeasureUnitID).Name;
      }
    }

    public string FormattedPrice
    {
      get { return this.FormatPrice(false, false); }
    }

    public string FormattedPriceWithVAT
    {
      get { return this.FormatPrice(false, true); }
    }

    public string FormattedBasicPrice
    {
      get { return this.FormatPrice(true, false); }
    }

    public string FormattedBasicPriceWithVAT
    {
      get { return this.FormatPrice(true, true); }
    }

    public string Discount
    {
      get { return Utilities.FormatPercentValue(BusinessObject.Discount); }
    }

    public string FormattedValue
    {
      get { return Utilities.FormatCurrencyValue(this.BusinessObject.Value); }
    }

    public string FormattedVATValue
    {
      get { return Utilities.FormatCurrencyValue(this.BusinessObject.VATValue); }
    }

    public string FormattedTotalValue
    {
      // The sum is taken before formatting, so the total is rounded once rather than as two
      // rounded parts.
      get { return Utilities.FormatCurrencyValue(BusinessObject.Value + BusinessObject.VATValue); }
    }

    public bool HasRebate
    {
      get { return this.BusinessObject.BasicTotalRebate > decimal.Zero; }
    }

    public string FormattedTotalRebate
    {
      get
      {
        // This uses the detail's own measure unit directly, not the cached product measure unit
        // used by the quantity properties.
        MeasureUnitInfo measureUnit = MeasureUnitInfo.GetByID(this.BusinessObject.MeasureUnitID);
        return Utilities.FormatQuantityValue(this.BusinessObject.TotalRebate, measureUnit, true);
      }
    }

    public string FormattedBasicTotalRebate
    {
      get
      {
        MeasureUnitInfo measureUnit = MeasureUnitInfo.GetByID(this.BusinessObject.BasicMeasureUnitID);
        return Utilities.FormatQuantityValue(this.BusinessObject.BasicTotalRebate, measureUnit, false);
      }
    }

    public string Promotion
    {
      get
      {
        // Computed once; later changes to the detail's promotion links are not reflected.
        if (_promotion == null)
        {
          PromotionInfo pinfo = BusinessObject.GetAppliedPromotion();
          if (pinfo != null)
          {
            // A code is prefixed with "!" when a condition link exists and "*" when a bonus link
            // exists, e.g. "!*P1"; with no applied promotion the result is empty.
            string conditionHint = BusinessObject.GetPromotionConditionLink() != null ? "!" : string.Empty;
            string bonusHint = BusinessObject.GetPromotionBonusLink() != null ? "*" : string.Empty;
            _promotion = $"{conditionHint}{bonusHint}{pinfo.Code}";
          }
          else
          {
            _promotion = string.Empty;
          }
        }
        return _promotion;
      }
    }

    protected ProductMeasureUnitInfo ProductMeasureUnit
    {
      // A null from the cache is not stored, so a missing unit is looked up again on every access.
      get { return _productMeasureUnit ?? (_productMeasureUnit = ProductMeasureUnitInfoCache.Instance.GetProductMeasureUnit(BusinessObject.ProductID, BusinessObject.MeasureUnitID)); }
    }

    public bool HasDiscountsInfo()
    {
      return !BusinessObject.GetDiscountsInfo().IsNullOrEmpty();
    }

    /// <summary>
    /// Basic prices use factor 1; otherwise the price is scaled to the product's measure unit when
    /// the cache has one.
    /// </summary>
    decimal ComputePrice(bool basicPrice, bool withVAT)
    {
      decimal conversionFactor = decimal.One;
      if (!basicPrice)
      {
        conversionFactor = ProductMeasureUnit?.ConversionFactor ?? decimal.One;
      }

      ShowPriceMode mode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice", false);
      bool useClientCurrency = (mode == ShowPriceMode.Currency || mode == ShowPriceMode.CurrencyWithVAT);

      CurrencyInfo priceCurrency = (useClientCurrency ? CurrencyInfo.GetByID(this.BusinessObject.CurrencyID) : ApplicationContext.Current.DefaultCurrency);
      decimal price = (useClientCurrency ? this.BusinessObject.CurrencyPrice : this.BusinessObject.Price);

      // VAT is applied as a fraction: price 10, VAT 0.2 and conversion factor 6 give 10 × 1.2 × 6
      // = 72, then rounded to the currency's precision.
      if (withVAT)
      {
        price *= (decimal.One + this.BusinessObject.VAT);
      }

      return Fenrovo.CompactFramework.Utils.MathHelper.Round(price * conversionFactor, priceCurrency.Precision);
    }

    string FormatPrice(bool basicPrice, bool withVAT)
    {
      // Repeats ComputePrice's currency choice so the value is formatted in the same currency it
      // was rounded to.
      ShowPriceMode mode = ApplicationContext.Current.GetSetting<ShowPriceMode>("ShowPrice", false);
      bool useClientCurrency = (mode == ShowPriceMode.Currency || mode == ShowPriceMode.CurrencyWithVAT);

      CurrencyInfo priceCurrency = (useClientCurrency ? CurrencyInfo.GetByID(this.BusinessObject.CurrencyID) : ApplicationContext.Current.DefaultCurrency);

      return Utilities.FormatCurrencyValue(ComputePrice(basicPrice, withVAT), priceCurrency);
    }

    /// <summary>
    /// Orders rows by promotion code, ignoring the "!" and "*" hint prefixes, and uses product name
    /// to break ties.
    /// </summary>
    public class PromotionComparer : IComparer<UDetailRowItem>
    {
      public int Compare(UDetailRowItem x, UDetailRowItem y)
      {
        char[] charsToTrim = {'!', '*'};
        string xpromo = x.Promotion.TrimStart(charsToTrim);
        string ypromo = y.Promotion.TrimStart(charsToTrim);

        // String.Compare is culture-sensitive, and an empty string sorts before any code.
        int result = String.Compare(xpromo, ypromo);
        if (result == 0)
        {
          // Rows whose trimmed codes are equal, including two rows without a promotion, fall back
          // to product name.
          result = String.Compare(x.Product, y.Product);
        }
        else if (String.IsNullOrEmpty(xpromo) || String.IsNullOrEmpty(ypromo))
        {
          // Flipping the sign when one side has no code puts rows without a promotion after those
          // with one: comparing "" with "P1" turns a negative result positive.
          result *= -1;
        }

        return result;
      }
    }
  }
}
