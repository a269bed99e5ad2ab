/*
 * Shows the targets active today in an Employee tab and, only when the view has a CustomerID, a
 * Customer tab. Each tab's rows are built on the first ProvideListItems call with that tab
 * selected, then kept in a field. OnBeginLoadViewDataAsync and OnUnloadData clear those fields.
 * Every row gets its daily values from LoadDailyAchieved using a count of days since the server
 * date, computed once per load. ApplyFilterCore re-sorts with the view's sort descriptor, and
 * NavigateToTargetDetailsAsync opens a details view for one row.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ComponentModel;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Targets;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.Taltedex.Presenters.Targets
{
    public class TargetsPresenter : ListPresenter<TargetInfo, TargetInfoRowItem, ITargetsView>
    {
        /// <summary>
        /// Tabs for targets
        /// </summary>
        public enum TabTargets
        {
            /// <summary>
            /// Customer target
            /// </summary>
            Customer = 1,
            /// <summary>
            /// Agent target
            /// </summary>
            Employee = 2
        }
        /// <summary>
        /// _planningManager is used only to count Saturday planning items; _targetManager supplies
        /// the customer targets.
        /// </summary>
        public readonly ITargetManager _targetManager;
        public readonly IPlanningManager _planningManager;
        /// <summary>
        /// Per-tab row caches; switching tabs reuses a built list instead of querying again.
        /// </summary>
        private BusinessObjectCollection<TargetInfoRowItem> _agentTargets;
        private BusinessObjectCollection<TargetInfoRowItem> _customerTargets;
        /// <summary>
        /// Shared by both tabs so their rows use the same day count.
        /// </summary>
        private int _daysPassedAfterServerDate;

        public TargetsPresenter(ITargetManager targetManager, IPlanningManager planningManager)
        {
            _targetManager = targetManager;
            _planningManager = planningManager;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.Targets_TargetPlural;
            // A customer lookup that returns null leaves the subtitle null.
            View.Subtitle =
                View.CustomerID.HasValue ?
                CustomerInfo.GetByID(View.CustomerID.Value, false)?.Name :
                string.Empty;
            View.ShowSingleTab = false;
            
            // Crea le tab
            View.AddTab(new TabInfo(TabTargets.Employee.ToString(), Resources.CommonTexts_Employee));
            // Because Employee is always added first, index 0 below is always the Employee tab.
            if (View.CustomerID.HasValue) View.AddTab(new TabInfo(TabTargets.Customer.ToString(), Resources.CommonTexts_Customer));

            View.SelectTab(0); // Seleziona la prima tab (Employee tab)

            // Sort choices are keyed by the row item's property-name constants; the default sort
            // is by Name, ascending.
            var sortingProperties = new List<PropertyNameInfo>()
            {
                new PropertyNameInfo(TargetInfoRowItem.NameProperty, Resources.CommonTexts_Name),
                new PropertyNameInfo(TargetInfoRowItem.TargetProperty, Resources.Targets_Target),
                new PropertyNameInfo(TargetInfoRowItem.DailyTargetProperty, Resources.Targets_DailyTarget),
                new PropertyNameInfo(TargetInfoRowItem.AchievedProperty, Resources.Targets_Achieved),
                new PropertyNameInfo(TargetInfoRowItem.DailyAchievedProperty, Resources.Targets_DailyAchieved),
                new PropertyNameInfo(TargetInfoRowItem.AchievedPercentProperty, Resources.Targets_AchievedPercent),
                new PropertyNameInfo(TargetInfoRowItem.DailyAchievedPercentProperty, Resources.Targets_DailyAchievedPercent),
            };

            View.SetSortingProperties(
                sortingProperties, 
                new PropertySortDescriptor(TargetInfoRowItem.NameProperty, SortDirection.Ascending));
            View.AllowSort = true;
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            // Computed before the caches are dropped, so the rows rebuilt for this load use the
            // new count.
            _daysPassedAfterServerDate = GetDaysPassedAfterServerDate();
            _agentTargets?.Clear();
            _customerTargets?.Clear();
            _agentTargets = null;
            _customerTargets = null;
            return base.OnBeginLoadViewDataAsync();
        }

        protected override BusinessObjectCollection<TargetInfoRowItem> ProvideListItems()
        {
            // The tab is identified by comparing its name with the enum member's string.
            bool tabCustomersSelected = View.GetSelectedTab().Name == TabTargets.Customer.ToString();
            DateTime serverDate = ApplicationContext.Current.GetSetting<DateTime>("ServerDate").Date;
            #region "Employee targets"
            // Employee rows are built only when the cache fails IsNullOrEmpty(); otherwise the
            // cached collection is returned at the end.
            if (!tabCustomersSelected && _agentTargets.IsNullOrEmpty())
            {
                // Every type except SalesPerCustomer, with today falling between StartDate and
                // EndDate inclusive.
                var targets =
                    TargetInfo.GetByFilter(
                        TargetInfo.PropertyNotEquals("Type", Convert.ToByte(TargetType.SalesPerCustomer)).
                        And(TargetInfo.PropertyLessOrEqualThan("StartDate", DateTime.Today)).
                        And(TargetInfo.PropertyGreaterOrEqualThan("EndDate", DateTime.Today))
                        );
                BindingList<TargetInfoRowItem> items = new BindingList<TargetInfoRowItem>();
                foreach (var target in targets)
                {
                    var rowItem = new TargetInfoRowItem(target);
                    // Passing the view's CustomerID also fills the per-customer flags on each row.
                    rowItem.LoadDailyAchieved(_daysPassedAfterServerDate, View.CustomerID);
                    items.Add(rowItem);
                }
                _agentTargets = new BusinessObjectCollection<TargetInfoRowItem>(items);
                // The employee list starts out ordered by EndDate, not by the view's default Name
                // sort.
                _agentTargets.ApplySort(new PropertySortDescriptor(TargetInfoRowItem.EndDateProperty));
                return _agentTargets;
            }
            #endregion
            #region "Customer targets"
            else if (tabCustomersSelected && _customerTargets.IsNullOrEmpty())
            {
                // Without a CustomerID nothing is built here, and the field is returned unchanged
                // below.
                if (View.CustomerID.HasValue)
                {
                    var targets = _targetManager.GetCustomerTargets(View.CustomerID.Value);
                    var items = new BindingList<TargetInfoRowItem>();
                    foreach (var target in targets)
                    {
                        var rowItem = new TargetInfoRowItem(target);
                        rowItem.LoadDailyAchieved(_daysPassedAfterServerDate, View.CustomerID);
                        items.Add(rowItem);
                    }
                    _customerTargets = new BusinessObjectCollection<TargetInfoRowItem>(items);
                    return _customerTargets;
                }
            }
            #endregion
            // Reached when the selected tab's cache is already built.
            if (!tabCustomersSelected)
            {
                return _agentTargets;
            }
            else
            {
                return _customerTargets;
            }
        }

        protected override void ApplyFilterCore()
        {
            base.ApplyFilterCore();
            // Re-sorts after the base filtering so the list follows the sort the user chose.
            Items.ApplySort(View.SortDescriptor);
        }

        protected override void OnUnloadData()
        {
            _customerTargets?.Clear();
            _customerTargets = null;
            _agentTargets?.Clear();
            _agentTargets = null;
            base.OnUnloadData();
        }

        /// <summary>
        /// A details view is created for each navigation, given the customer and the row, and
        /// disposed once the awaited display completes.
        /// </summary>
        public async Task NavigateToTargetDetailsAsync(TargetInfoRowItem rowItem)
        {
            using (var targetDetailsView = GetView<ITargetDetailsView>())
            {
                targetDetailsView.CustomerID = View.CustomerID;
                (targetDetailsView.Presenter as TargetDetailsPresenter).TargetRowItem = rowItem;
                await View.DisplayPresentationViewAsync(targetDetailsView);
            }
        }

        #region Helper methods
        /// <summary>
        /// Counts days from the server date (inclusive) up to today (exclusive), skipping Sundays,
        /// and skipping Saturdays unless the current planning has Saturday items. For example, a
        /// server date on Friday with today on Monday counts Friday, plus Saturday only when
        /// Saturday is planned: 1 or 2. A server date of today or later gives 0.
        /// </summary>
        private int GetDaysPassedAfterServerDate()
        {
            var saturday = DayInfo.GetByDayOfWeek(DayOfWeek.Saturday);
            bool saturdayPlanningExists =
                _planningManager.GetPlanningItemsCount(ApplicationContext.Current.CurrentPlanningID, saturday.ID) > 0;

            DateTime serverDate = ApplicationContext.Current.GetSetting<DateTime>("ServerDate").Date;
            int result = 0;
            if (serverDate.Date < DateTime.Today)
            {
                for (DateTime day = serverDate.Date; day < DateTime.Today; day = day.AddDays(1))
                {
                    if (day.DayOfWeek != DayOfWeek.Sunday)
                    {
                        if (saturdayPlanningExists || day.DayOfWeek != DayOfWeek.Saturday)
                            result++;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the TargetAchievedInfo records for this target and the view's customer; with no
        /// customer in the view it returns false before any query.
        /// </summary>
        private bool IsTarget3AchievedOnCurrentCustomer(TargetInfoRowItem target)
        {
            if (!View.CustomerID.HasValue)
                return false;

            var targetAchievedInfoList = TargetAchievedInfo.GetByFilter(
                TargetAchievedInfo.PropertyEquals(
                    "TargetID", target.BusinessObject.ID
                ).And(
                    TargetAchievedInfo.PropertyEquals("CustomerID", View.CustomerID.Value)
                )
            );

            // Caso in cui il cliente è skippato
            if (targetAchievedInfoList.Count == 1 && targetAchievedInfoList[0].ProductID == -1)
                return false;

            // Caso in cui il cliente non è skippato e l'obbiettivo è a quantità
            if (targetAchievedInfoList.Count == 1 && targetAchievedInfoList[0].ProductID == 0)
                return true;

            // Caso in cui il cliente non è skippato e target 3 normale
            var productsCountInfo = _targetManager.GetCountProducts3(target.BusinessObject.ID);

            return true;
        }
        #endregion
    }
}
