/*
 * Holds the period and the exclude-invalidated flag behind the totals filters. Each setter raises
 * a property change only when the value really changes. GetFilterKey combines both values, so
 * equal settings give the same key. A new object starts with a period of Now to Now and the flag
 * set. Resetting sets the period to Today to Today and sets the flag again.
 */
using System;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Presenters.Reports
{
  internal class ReportsFilterData : FilterDataObject<ReportsFilterData>
  {
    public const string DatePeriodProperty = "DatePeriod";
    public const string ExcludeInvalidatedProperty = "ExcludeInvalidated";

    private TimePeriod _datePeriod = new TimePeriod(DateTime.Now, DateTime.Now);

    private bool _excludeInvalidated = true;

    public TimePeriod DatePeriod
    {
      get => _datePeriod;
      set
      {
        // The equality check stops repeated assignments of the same value from raising change
        // notifications.
        if (_datePeriod != value)
        {
          _datePeriod = value;
          OnPropertyChanged(DatePeriodProperty);
        }
      }
    }

    public bool ExcludeInvalidated
    {
      get => _excludeInvalidated;
      set
      {
        if (_excludeInvalidated != value)
        {
          _excludeInvalidated = value;
          OnPropertyChanged(ExcludeInvalidatedProperty);
        }
      }
    }

    public override int GetFilterKey()
    {
      // The period's hash is combined with the flag, so changing either value normally changes the
      // key.
      return HashHelper.GetHashCode(HashHelper.GetHashCode(DatePeriod), ExcludeInvalidated);
    }

    protected override void OnResetFilters()
    {
      // DateTime.Today has no time of day, unlike the DateTime.Now used to start the period.
      DatePeriod = new TimePeriod(DateTime.Today, DateTime.Today);
      ExcludeInvalidated = true;
    }
  }
}
