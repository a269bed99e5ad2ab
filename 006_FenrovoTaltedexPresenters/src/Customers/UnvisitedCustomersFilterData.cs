/*
 * A customer custom-attribute filter that adds a "from" date for the last visit, starting at the
 * first day of the previous month. The date is part of the filter key, so changing it yields a
 * different key. ConfigureTargetView adds a date picker bound to FromDate, and resetting the
 * filters puts the date back to its starting value.
 */
using System;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Configuration;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  public class UnvisitedCustomersFilterData : CustomAttributesFilterDataObject<UnvisitedCustomersFilterData>
  {
    private DateTime _fromDate;

    #region ctor

    public UnvisitedCustomersFilterData()
      : base(CustomAttributeEntity.Customer)
    {
      _fromDate = GetInitFromDate();
    }

    /// <summary>
    /// Example: on the 15th, going back one month gives the 15th of the previous month, and adding
    /// -15 + 1 = -14 days gives the 1st of that month.
    /// </summary>
    private DateTime GetInitFromDate()
    {
      var result = DateTime.Today.AddMonths(-1);
      result = result.AddDays((-result.Day) + 1);
      return result;
    }

    #endregion

    #region Instance abstract properties

    public DateTime FromDate
    {
      get
      {
        return _fromDate;
      }
      set
      {
        if (_fromDate != value)
        {
          _fromDate = value;
          OnPropertyChanged("FromDate");
        }
      }
    }

    #endregion

    #region Methods

    public override int GetFilterKey()
    {
      var result = base.GetFilterKey();
      // Mixes the date into the base key, so two filters that differ only in FromDate get
      // different keys.
      return HashHelper.GetHashCode(_fromDate, result);
    }

    public void ConfigureTargetView()
    {
      var targetView = GetTargetView();
      if (targetView != null)
      {
        // The property name "FromDate" must match the property above for the picker to bind; an
        // empty date is not allowed.
        targetView.AddFilter(new DetailDateTimeItemDescriptor(Resources.Customers_FilterFromLastVisitedDate, "FromDate", DateTimePickerStyle.Date)
        {
          Visible = true,
          AllowEmptyDate = false
        });
      }
      // The base attribute filters are configured only when dynamic filters exist.
      if (HasDynamicFilters)
        base.ConfigureTargetView();
    }

    protected override void OnResetFilters()
    {
      // Sets the field directly, so no FromDate change is raised before the base reset runs.
      _fromDate = GetInitFromDate();
      base.OnResetFilters();
    }

    #endregion
  }
}
