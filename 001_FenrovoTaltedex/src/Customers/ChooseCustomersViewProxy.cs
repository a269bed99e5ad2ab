/*
 * Stands in for the choose-customers view before its activity runs. It carries the launch values
 * that ChooseCustomersActivity copies into the fragment's bundle. The category and day methods
 * throw NotSupportedException and the selection getters return null, so these work only on the
 * real fragment.
 */
using Android.App;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Business.Model.Organization;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class ChooseCustomersViewProxy : TabListViewProxy, IChooseCustomersView
    {
        public ChooseCustomersViewProxy ()
            : base(typeof(ChooseCustomersActivity))
        {
        }

        void IChooseCustomersView.AddCustomerCategories(IList<TabInfo> categories)
        {
            throw new System.NotSupportedException();
        }

        void IChooseCustomersView.AddDays(IList<DayInfo> days)
        {
            throw new System.NotSupportedException();
        }

        public TabInfo SelectedCustomerCategory
        {
            get { return null; }
        }

        public DayInfo SelectedDay {
            get { return null; }
        }

        public IEmployeeInfoBO CurrentEmployee { get; set; }
        public DayInfo PlanningDay { get; set; }
        public int? ExcludedCustomerID { get; set; }
    }
}
