/*
 * Holds the stock proposal filter state, which is a date period and an aggregate function stored
 * as its integer ID, and builds the filter controls for it. Both setters raise change
 * notifications under the property-name constants that ConfigureTargetView's descriptors bind to.
 * GetFilterKey hashes both values into one key. Resetting sets a today-to-today period and the Max
 * function.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Stocks
{
    public class StockProposalFilterData : FilterDataObject<StockProposalFilterData>
    {
        private TimePeriod _datePeriod = new TimePeriod(DateTime.Today, DateTime.Today,
            TimePeriodKind.Date);

        private int _aggregateFunction = 0;

        public override int GetFilterKey()
        {
            var period = _datePeriod;

            // The hashed string is the period's text with the function ID appended directly, so a
            // period text P and ID 2 give P2.
            return HashHelper.GetHashCode(period.ToString() + _aggregateFunction.ToString());
        }

        protected override void OnResetFilters()
        {
            DatePeriod = new TimePeriod(DateTime.Today, DateTime.Today);
            // It is stored as the enum's integer value so that it matches the IDs CreateItem gives
            // the combo-box items.
            AggregateFunction = (int)Business.Model.AggregateFunction.Max;
        }

        public const string DatePeriodProperty = "DatePeriod";

        public TimePeriod DatePeriod
        {
            get { return _datePeriod; }
            set
            {
                // Nothing is stored or announced when the value is unchanged or when
                // OnPropertyChanging returns false. Because value is passed by ref, the stored
                // value is whatever that call leaves in it.
                if (_datePeriod != value
                    && OnPropertyChanging(DatePeriodProperty, ref value))
                {
                    _datePeriod = value;
                    OnPropertyChanged(DatePeriodProperty);
                }
            }
        }

        public const string AggregateFunctionProperty = "AggregateFunction";

        public int AggregateFunction
        {
            get
            {
                return _aggregateFunction;
            }
            set
            {
                if (_aggregateFunction != value && OnPropertyChanging(AggregateFunctionProperty, ref value))
                {
                    _aggregateFunction = value;
                    OnPropertyChanged(AggregateFunctionProperty);
                }
            }
        }

        public void ConfigureTargetView(IFiltersView filtersView)
        {
            var datePeriodDescriptor = new DetailPeriodItemDescriptor(Resources.StockRequest_FilterPeriod,
                DatePeriodProperty,
                DateTimePickerStyle.Date);

            filtersView.AddFilter(datePeriodDescriptor);

            // The combo box binds the selected item's ID to AggregateFunction and shows each
            // item's name.
            var warehousesDescriptor = new DetailComboBoxItemDescriptor(Resources.StockRequest_FilterAggregate,
                AggregateFunctionProperty,
                NamedItem.IDProperty,
                NamedItem.NameProperty)
            { DataSource = GetAggregateFunctions() };

            filtersView.AddFilter(warehousesDescriptor);
        }

        public static List<NamedItem> GetAggregateFunctions()
        {
            // A new list is built on each call, and this order, with Max first, is the order of
            // the combo's data source.
            return new List<NamedItem>
            {
                CreateItem(Business.Model.AggregateFunction.Max),
                CreateItem(Business.Model.AggregateFunction.Count),
                CreateItem(Business.Model.AggregateFunction.Sum),
                CreateItem(Business.Model.AggregateFunction.Min),
                CreateItem(Business.Model.AggregateFunction.Avg)
            };
        }

        private static NamedItem CreateItem(Business.Model.AggregateFunction function)
        {
            // The ID is the enum's integer value, and the display text is its friendly name from
            // TypeHelper.
            return new NamedItem(Convert.ToInt32(function),
                TypeHelper.GetEnumFriendlyName(typeof(Business.Model.AggregateFunction), function));
        }
    }
}
