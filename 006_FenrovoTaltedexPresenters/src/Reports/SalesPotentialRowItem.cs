using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Reports;
using System.ComponentModel;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  /// <summary>Rappresenta la riga dell'elenco delle sales-potential.</summary>
  /// <remarks>2018-11-14</remarks>
  public class SalesPotentialRowItem : RowItem<SalesPotentialRowItem, SalesPotentialValueInfo>
  {
    public const string NameProperty = "Name";

    #region constructors
    /// <summary>Costruttore della classe.</summary>
    /// <remarks>2018-11-14</remarks>
    public SalesPotentialRowItem() { }

    /// <summary>Costruttore della classe.</summary>
    /// <param name="info">Entità di origine dei dati.</param>
    /// <remarks>2018-11-14</remarks>
    public SalesPotentialRowItem(SalesPotentialValueInfo info) : base(info) { }
    #endregion

    #region public properties

    /// <summary> Rappresenta il nome del customer, del mese e del quarter relativo.</summary>
    public string Name => this.BusinessObject.Name;

    /// <summary> Rappresenta il valore delle vendite.</summary>
    public decimal SalesValue => base.BusinessObject.Sales;

    /// <summary> Rappresenta il valore del potenziale.</summary>
    private decimal Potential => base.BusinessObject.Potential;

    private decimal PercentAchieved
    {
      get
      {
        // A zero potential gives 0 instead of a division error.
        return Potential != decimal.Zero ? (SalesValue / Potential) : decimal.Zero;
      }
    }

    /// <summary>Numero complessivo di giorni del periodo.</summary>
    public int NoTotalDays
    {
      // Set by the presenter from the month or quarter length; EnoughSales compares against it.
      get;
      set;
    }

    public int NoElapsedDays
    {
      get;
      set;
    }

    public bool EnoughSales
    {
      get
      {
        // Cross-multiplied form of sales/potential >= elapsed/total, which avoids dividing by
        // zero. Example: 10 of 30 days elapsed, potential 300, sales 100: 10*300 = 3000 <= 30*100
        // = 3000, so the pace is enough.
        return ((decimal)this.NoElapsedDays * this.Potential <= (decimal)this.NoTotalDays * this.SalesValue);
      }
    }

    #endregion

    #region Display Properties

    public string FormattedPercentAchieved
    {
      get
      {
        // Blank instead of "0%" when there is no potential, so a missing target is told apart from
        // no sales.
        return Potential != decimal.Zero ? Utilities.FormatPercentValue(PercentAchieved, 2, true) : string.Empty;
      }
    }

    public string FormattedSalesValue
    {
      get
      {
        return Utilities.FormatCurrencyValue(this.SalesValue);
      }
    }

    public string FormattedPotentialValue
    {
      get
      {
        return Utilities.FormatCurrencyValue(this.Potential);
      }
    }

    #endregion

    /// <summary>
    /// The formatted text columns sort by their raw numbers, so "9%" does not sort after "10%"; the
    /// keys must match the names given to SetSortingProperties.
    /// </summary>
    public override object GetCustomSortValue(PropertyDescriptor descriptor)
    {
      switch (descriptor.Name)
      {
        case "FormattedPercentAchieved":
          return PercentAchieved;
        case "FormattedSalesValue":
          return this.SalesValue;
        case "FormattedPotentialValue":
          return this.Potential;
        default:
          return base.GetCustomSortValue(descriptor);
      }
    }
  }
}
