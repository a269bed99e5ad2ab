/*
 * Lists employee days that can be closed. The business days arrive as JSON in the arguments, each
 * row uses the employee-day layout, and tapping a row hands its item to the presenter's
 * CloseDayAsync. The row click handler is attached once the widgets exist and detached when the
 * view is destroyed.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class CloseDaysFragment : ListFragment<CloseDaysPresenter>, ICloseDaysView
    {
        internal const string BusinessDaysKey = "BusinessDays";
        
        #region Constructors

        public CloseDaysFragment()
        {
            CloseButtonDefaultViewResult = ViewResult.OK;
        }

        #endregion


        #region Overriden Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // Must read the same key and type that CloseDaysActivity wrote with JsonConvert, a
            // list of DateTime values.
            BusinessDays = JsonConvert.DeserializeObject<IList<DateTime>>(args.GetString(BusinessDaysKey));
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);

            ListView.RowClick += OnListViewRowClick;
        }

        public override void OnDestroyView()
        {            
            ListView.RowClick -= OnListViewRowClick;

            base.OnDestroyView();
        }
        
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[]
            {
                new TabularDataRowInfo(Resource.Layout.employee_day_row_item, typeof(EmployeeDayRowItemHolder),
                    itemView => new EmployeeDayRowItemHolder(itemView)),
            };
        }

        #endregion


        #region ICloseDaysView Members

        public IList<DateTime> BusinessDays { get; set; }
        

        #endregion


        #region Private methods

        private async void OnListViewRowClick(object sender, RowClickEventArgs e)
        {
            // When no item of this type comes back for the tapped index, nothing is passed to the
            // presenter.
            EmployeeDayRowItem rowItem = GetRowItem<EmployeeDayRowItem>(e.RowIndex);
            if (rowItem != null)
            {
                await Presenter.CloseDayAsync(rowItem);
            }
        }

        #endregion
    }
}
