/*
 * Detail presenter contract exposing the current IEntityBO read-only and a method to reset it.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IEntityDetailPresenter: IDetailPresenter
    {
        IEntityBO Entity { get; }
        void ResetEntity();
    }
}
