/*
 * Tabbed list view contract that carries the current employee as an IEmployeeInfoBO.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Organization;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface ICustomersView : IListView, ITabView
    {
        IEmployeeInfoBO CurrentEmployee { get; set; }
    }
}
