/*
 * Stands in for the employee-choosing view, passing ChooseEmployeesActivity as the activity type
 * to the list proxy base.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Supervisors;

namespace Fenrovo.Taltedex.Supervisors
{
    public class ChooseEmployeesViewProxy : ListViewProxy, IChooseEmployeesView
    {
        public ChooseEmployeesViewProxy() : base(typeof(ChooseEmployeesActivity))
        {
        }
    }
}
