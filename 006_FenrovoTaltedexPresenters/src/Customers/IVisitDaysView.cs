/*
 * Detail view contract bound to one read-write DaysMaskList.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IVisitDaysView : IDetailView
    {
        DaysMaskList DaysMaskList { get; set; }
    }
}
