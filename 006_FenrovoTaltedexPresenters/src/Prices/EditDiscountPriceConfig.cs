/*
 * Carries the dialog texts, currency ID and initial price for editing a discounted price, with
 * Newtonsoft.Json ignoring the cached currency. It computes and formats prices rounded to that
 * currency's precision.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Business.Model.Orders;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Orders;

using System;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Properties;


using Newtonsoft.Json;

namespace Fenrovo.Taltedex.Presenters.Prices
{
  public class EditDiscountPriceConfig
  {
    public string TitleDialog;
    public string LabelDiscountPercent;
    public string HelperTextDiscountPercent;
    public string ProposedPercent;
    public string LabelPrice ;
    public string  HelperTextPrice ;
    public int CurrencyID;
    public decimal InitialPrice;


    [JsonIgnore]
    private CurrencyInfo  _currencyInfo;
    /// <summary>
    /// Resolved on first use and cached. The application's default currency is reused when the IDs
    /// match, and other currencies are looked up by ID.
    /// </summary>
    [JsonIgnore]
    public CurrencyInfo Currency 
    {
      get
      {
        if(_currencyInfo == null)
        {
          if(this.CurrencyID == ApplicationContext.Current.DefaultCurrency.ID)
            _currencyInfo =  ApplicationContext.Current.DefaultCurrency;
          else
            _currencyInfo =  CurrencyInfo.GetByID(this.CurrencyID);
        }
        return _currencyInfo;
      }
    }

    /// <summary>
    /// Formats the same value that ComputeDiscountedPrice returns, using the resolved currency.
    /// </summary>
    public string FormatedDiscountedPrice(decimal discount)
    {
      return Utilities.FormatCurrencyValue(
      MathHelper.Round((Decimal.One - discount) * InitialPrice, Currency.Precision),Currency
      );
    }

    /// <summary>
    /// The discount is a fraction, e.g. 0.15 on an InitialPrice of 200 gives (1 − 0.15) × 200 =
    /// 170, rounded to Currency.Precision.
    /// </summary>
    public decimal ComputeDiscountedPrice(decimal discount)
    {
      return MathHelper.Round((Decimal.One - discount) * InitialPrice, Currency.Precision);
    }

    public string FormatPrice(decimal value)
    {
      return Utilities.FormatCurrencyValue(value, Currency);
    }

  }
}
