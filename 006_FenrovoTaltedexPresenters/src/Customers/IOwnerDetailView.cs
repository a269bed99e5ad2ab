/*
 * Combines the entity detail and customer detail view contracts and adds a read-write Customer.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IOwnerDetailView : IEntityDetailView, ICustomerDetailView
    {
        Customer Customer { get; set; }
    }
}
