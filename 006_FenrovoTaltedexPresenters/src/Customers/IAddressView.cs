/*
 * Entity detail view, so it already has the entity ID, add-new flag and metadata type; it adds a
 * read-write Customer.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IAddressView: IEntityDetailView
    {
        Customer Customer { get; set; }
    }
}
