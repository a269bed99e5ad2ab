using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Reports;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Documents;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  /// <summary>Presenter per la gestione della visualizzazione dell'elenco dei potenziali di vendita.</summary>
  /// <remarks>2018-11-14</remarks>
  public class SalesPotentialPresenter : DocumentsPresenter<SalesPotentialValueInfo, SalesPotentialRowItem, ISalesPotentialView>
  {
    #region private fields

    // attributi per la selezione del mese e/o del quarter correnti
    private MonthInfo _month;
    private QuarterInfo _quarterInfo;

    // quarter attuale
    private int _quarterYear;
    private byte? _quarterID;

    // Tab visualizzati nella view
    private const string CurrentMonthTab = "CurrentMonth";
    private const string CurrentQuarterTab = "CurrentQuarter";

    // Numero di giorni del quarter complessivo
    private int _noDaysTotalQuarter = 90;
    // Numero di giorni trascorsi del quarter
    private int _noDaysElapsedQuarter = 5;
    // Numero di giorni del mese complessivo
    private int _noDaysTotalMonth = 30;
    // Numero di giorni trascorsi del mese
    private int _noDaysElapsedMonth = 5;

    #endregion

    #region public methods
    /// <summary>Costruttore della classe.</summary>
    /// <remarks>2018-11-14</remarks>
    public SalesPotentialPresenter() { }

    #endregion

    #region IPresenter Members
    /// <summary>Configura le proprietà generali della view.</summary>
    /// <remarks>2018-12-03</remarks>
    public override void ConfigureView()
    {
      View.Title = Resources.NavigationItem_ViewSalesPotential;
      View.AllowSort = true;
      View.SetSortingProperties(new List<PropertyNameInfo>
      {
        new PropertyNameInfo("Name", Resources.CommonTexts_Name),
        new PropertyNameInfo("FormattedPercentAchieved", Resources.Targets_AchievedPercent),
        new PropertyNameInfo("FormattedSalesValue", Resources.CommonTexts_Value),
        new PropertyNameInfo("FormattedPotentialValue", Resources.NavigationItem_ViewSalesPotential)
      },
        new PropertySortDescriptor("Name", SortDirection.Ascending));
    }

    protected override Task OnBeginLoadViewDataAsync()
    {
      // prepara i dati relativi a data e quarter attuali
      LoadDateInfo();
      // Configurazione dei tab
      View.AddTab(new TabInfo(CurrentMonthTab, this.CurrentMonthName));
      View.AddTab(new TabInfo(CurrentQuarterTab, this.CurrentQuarterName));
      View.SelectTab(CurrentMonthTab);

      return base.OnBeginLoadViewDataAsync();
    }

    /// <summary>Fornisce gli oggetti da visualizzare.</summary>
    /// <returns> Oggetto contenente gli elementi da visualizzare.</returns>
    /// <remarks>2018-12-03</remarks>
    protected override BusinessObjectCollection<SalesPotentialRowItem> ProvideListItems()
    {
      var rowItems = new BindingList<SalesPotentialRowItem>();
      List<SalesPotentialValueInfo> items = null;

      DateTime today = ApplicationContext.Current.CurrentEmployeeDay.Date;

      SalesPotentialRowItem totalItem = null;
      // The month day counts are set by LoadDateInfo, which OnBeginLoadViewDataAsync calls before
      // the base load; before that the field defaults (30 and 5) would be used.
      int noTotalDays = this._noDaysTotalMonth;
      int noElapsedDays = this._noDaysElapsedMonth;

      items = SalesPotentialValueInfo.GetListByMonth(today.Year, today.Month, View.SelectedCustomer.ID);
      // With no month data no total row is added, so an empty month yields no rows at all rather
      // than a zero total.
      if (!items.IsNullOrEmpty())
      {
        // The total row goes first and the detail rows follow sorted by name, so the default view
        // order puts the total on top.
        totalItem = new SalesPotentialRowItem(SalesPotentialValueInfo.CreateTotal(items, 0, Resources.CommonTexts_All))
        {
          NoTotalDays = noTotalDays,
          NoElapsedDays = noElapsedDays
        };
        rowItems.Add(totalItem);

        foreach (var item in items.OrderBy(p => p.Name))
        {
          rowItems.Add(new SalesPotentialRowItem(item) { NoTotalDays = noTotalDays, NoElapsedDays = noElapsedDays });
        }
      }

      // The quarter block runs only when LoadDateInfo found a quarter for the current month;
      // otherwise only month rows exist.
      if (_quarterID != null)
      { 
        noTotalDays = this._noDaysTotalQuarter;
        noElapsedDays = this._noDaysElapsedQuarter;
        // The quarter year can differ from the calendar year when the quarter straddles January,
        // so _quarterYear is passed instead of today.Year.
        items = SalesPotentialValueInfo.GetListByQuarter(_quarterYear, (int)_quarterID.Value, View.SelectedCustomer.ID);
        if (!items.IsNullOrEmpty())
        {
          totalItem = new SalesPotentialRowItem(SalesPotentialValueInfo.CreateTotal(items, 0, Resources.CommonTexts_All))
          {
            NoTotalDays = noTotalDays,
            NoElapsedDays = noElapsedDays
          };
          rowItems.Add(totalItem);
          foreach (var item in items.OrderBy(p => p.Name))
          {
            rowItems.Add(new SalesPotentialRowItem(item) { NoTotalDays = noTotalDays, NoElapsedDays = noElapsedDays });
          }
        }
      }

      return new BusinessObjectCollection<SalesPotentialRowItem>(rowItems);
    }

    /// <summary>Applica il filtro agli elementi da visualizzare.</summary>
    /// <remarks>2018-12-03</remarks>
    protected override void ApplyFilterCore()
    {
      base.ApplyFilterCore();

      IFilterSpecification<SalesPotentialRowItem> filter = null;

      // Only the selected tab decides the filter; a tab with another name removes the filter and
      // shows month and quarter rows together.
      if (base.View.GetSelectedTab().Name == CurrentMonthTab)
        filter = new ExpressionFilterSpecification<SalesPotentialRowItem>(item => item.BusinessObject.MonthID != null);

      if (base.View.GetSelectedTab().Name == CurrentQuarterTab)
        filter = new ExpressionFilterSpecification<SalesPotentialRowItem>(item => item.BusinessObject.QuarterID != null);

      if (filter != null)
        this.Items.ApplyFilter(filter);
      else
        this.Items.RemoveFilter();
    }

    #endregion

    #region DocumentPresenter<SalesPotentialValueInfo, SalesPotentialRowItem, ISalesPotentialView> override
    /// <summary>Non supportato: il presenter non utilizza un connettore.</summary>
    /// <remarks>2018-12-12</remarks>
    protected override BusinessObjectConnector<SalesPotentialValueInfo> CreateConnector()
    {
      // Rows come from ProvideListItems, so no connector is ever built.
      throw new NotSupportedException();
    }

    /// <summary>Apre la view corretta in base al documento selezionato.</summary>
    /// <param name="documentItem">Riga relativa al documento.</param>
    /// <remarks>2018-12-12</remarks>
    protected override Task OnShowDocumentAsync(SalesPotentialRowItem documentItem)
    {
      return Task.CompletedTask;
    }
    #endregion

    #region private methods
    /// <summary>Carica le informazioni sulla data e quarter correnti.</summary>
    /// <remarks>2018-11-15</remarks>
    private void LoadDateInfo()
    {
      DateTime today = ApplicationContext.Current.CurrentEmployeeDay.Date;

      // Starts as the calendar year and is shifted below only for a quarter that crosses the year
      // end.
      this._quarterYear = today.Year;
      var startDay = today;

      this._quarterInfo = null;
      this._quarterID = null;
      this._month = MonthInfo.GetByID(today.Month);

      if (this._month != null)
      {
        if (this._month.QuarterID != null)
        {
          this._quarterInfo = QuarterInfo.GetByID((int)this._month.QuarterID.Value);
        }
      }

      if (this._quarterInfo != null)
      {
        this._quarterID = this._month.QuarterID;

        var monthsInQuarter = MonthInfo.GetList(MonthInfo.PropertyEquals("QuarterID", this._month.QuarterID.Value));
        var startMonth = monthsInQuarter.Min(p => p.ID);
        var endMonth = monthsInQuarter.Max(p => p.ID);

        // Three consecutive months give max = min + 2; any other spread means the quarter wraps
        // from December to January, e.g. months 12, 1, 2 give min 1 and max 12.
        if (startMonth + 2 != endMonth)
        {
          // il min non è il primo mese del quarter: I quarters passano d'anno a cavallo di gennaio

          // se sono nel primo quarter e il mese è successivo a giugno, l'anno quarter è quello successivo
          if (this._month.QuarterID.Value == 1 && today.Month > 6)
            this._quarterYear++;

          // se sono nell'ultimo quarter e il mese è precedente a giugno, l'anno quarter è quello precedente
          if (this._month.QuarterID.Value == 4 && today.Month < 6)
            this._quarterYear--;

          // Months before June are shifted by 12 so the December start wins: for 12, 1, 2 the
          // values become 12, 13, 14 and the minimum is 12.
          startMonth = monthsInQuarter.Min(p => p.ID < 6 ? p.ID + 12 : p.ID);

          // Se sono nel primo quarter, il quarter è iniziato nell'anno precedente
          if (this._month.QuarterID.Value == 1)
            startDay = new DateTime(this._quarterYear - 1, startMonth, 1);
          else
            startDay = new DateTime(this._quarterYear, startMonth, 1);
        }
        else
        {
          startDay = new DateTime(this._quarterYear, startMonth, 1);
        }

        // Aggiornamento del numero di giorni trascorsi e del totale numero di giorni del quarter
        _noDaysElapsedQuarter = (today - startDay).Days;
        // Length of three calendar months from the start, e.g. 1 December to 1 March is 90 or 91
        // days depending on leap year.
        _noDaysTotalQuarter = (startDay.AddMonths(3) - startDay).Days;
      }

      // Aggiornamento del numero di giorni trascorsi e del totale numero di giorni del mese
      var firstDayOfMonth = new DateTime(today.Year, today.Month, 1);
      // Today itself is not counted as elapsed: on the 1st this is 0, so every row then passes
      // EnoughSales.
      _noDaysElapsedMonth = today.Day - 1;
      // Real month length, e.g. 28 or 29 for February, 31 for January.
      _noDaysTotalMonth = (firstDayOfMonth.AddMonths(1) - firstDayOfMonth).Days;
    }

    #endregion

    #region properties
    /// <summary>
    /// Tab captions fall back to fixed text when no month or quarter record is found.
    /// </summary>
    private string CurrentMonthName => this._month == null ? "Month" : this._month.Name;
    private string CurrentQuarterName => this._quarterInfo == null ? "Quarter" : this._quarterInfo.Name;
    #endregion
  }
}
