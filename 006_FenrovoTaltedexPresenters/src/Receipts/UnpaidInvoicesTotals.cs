/*
 * Computes the counts and money totals for a set of unpaid document rows once, at construction,
 * and exposes them as display strings. Each row's unpaid and total value goes to either the
 * produce sum or the packaging sum, depending on its business object's Packaging flag. The overall
 * unpaid, total, unconfirmed and cash sums take every row. Formatting reads the application's
 * default currency each time a property is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Receipts
{
  public class UnpaidInvoicesTotals
  {
    private int _totalCounter;
    private int _selectionCounter;
    private decimal _produceUnpaid;
    private decimal _produceValue;
    private decimal _packagingUnpaid;
    private decimal _packagingValue;
    private decimal _unpaid;
    private decimal _totalValue;
    private decimal _unconfirmed;
    private decimal _cash;

    /// <summary>
    /// totalCounter is the full number of unpaid documents, and the list's Count is taken as the
    /// number selected.
    /// </summary>
    public UnpaidInvoicesTotals(IList<UnpaidDocumentRowItem> unpaidDocuments, int totalCounter)
    {
      _totalCounter = totalCounter;
      _selectionCounter = unpaidDocuments.Count;
      // Example: a packaging row with unpaid 5 and total 8, plus a produce row with unpaid 10 and
      // total 20, gives produce unpaid 10, packaging unpaid 5 and overall unpaid 15. Produce plus
      // packaging always equals the overall sum.
      _produceUnpaid = unpaidDocuments.Sum(ui => ui.BusinessObject.Packaging ? decimal.Zero : ui.UnpaidValue);
      _produceValue = unpaidDocuments.Sum(ui => ui.BusinessObject.Packaging ? decimal.Zero : ui.TotalValue);
      _packagingUnpaid = unpaidDocuments.Sum(ui => ui.BusinessObject.Packaging ? ui.UnpaidValue : decimal.Zero);
      _packagingValue = unpaidDocuments.Sum(ui => ui.BusinessObject.Packaging ? ui.TotalValue : decimal.Zero);
      _unpaid = unpaidDocuments.Sum(ui => ui.UnpaidValue);
      _totalValue = unpaidDocuments.Sum(ui => ui.TotalValue);
      _unconfirmed = unpaidDocuments.Sum(ui => ui.UnconfirmedValue);
      _cash = unpaidDocuments.Sum(ui => ui.CashValue);
    }

    public string FormattedCounter
    {
      get
      {
        // When every document is in the list, a singular or plural count is shown. Otherwise, 3
        // out of 10 gives "<selected text>: 3 / 10 <lowercased plural>".
        return (_totalCounter == _selectionCounter) ?
          Utilities.FormatCount(_totalCounter, Resources.CommonTexts_UnpaidInvoice, Resources.CommonTexts_UnpaidInvoicePlural, true) :
          string.Format("{0}: {1} / {2} {3}",
            Resources.CommonTexts_SelectedPlural, _selectionCounter, _totalCounter,
            Resources.CommonTexts_UnpaidInvoicePlural.ToLower());
      }
    }

    public string FormattedProduceUnpaidValue
    {
      get { return Utilities.FormatCurrencyValue(_produceUnpaid, ApplicationContext.Current.DefaultCurrency); }
    }

    public string FormattedProduceValue
    {
      get { return Utilities.FormatCurrencyValue(_produceValue, ApplicationContext.Current.DefaultCurrency); }
    }

    public string FormattedPackagingUnpaidValue
    {
      get { return Utilities.FormatCurrencyValue(_packagingUnpaid, ApplicationContext.Current.DefaultCurrency); }
    }

    public string FormattedPackagingValue
    {
      get { return Utilities.FormatCurrencyValue(_packagingValue, ApplicationContext.Current.DefaultCurrency); }
    }

    public string FormattedTotalUnpaidValue
    {
      get { return Utilities.FormatCurrencyValue(_unpaid, ApplicationContext.Current.DefaultCurrency); }
    }

    public string FormattedTotalValue
    {
      get { return Utilities.FormatCurrencyValue(_totalValue, ApplicationContext.Current.DefaultCurrency); }
    }

    public string FormattedUnconfirmedValue
    {
      get
      {
        // The unconfirmed value is shown only while the TradeEffectsInCredit setting is false,
        // which is its default. When the setting is true, an empty string is returned.
        return (!ApplicationContext.Current.GetSetting<bool>("TradeEffectsInCredit", false)) ?
          Utilities.FormatCurrencyValue(_unconfirmed, ApplicationContext.Current.DefaultCurrency) :
          string.Empty;
      }
    }

    public string FormattedCashValue
    {
      get { return Utilities.FormatCurrencyValue(_cash, ApplicationContext.Current.DefaultCurrency); }
    }
  }
}
