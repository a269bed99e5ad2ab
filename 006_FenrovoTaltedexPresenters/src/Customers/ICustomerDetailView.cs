using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// Detail of a customer.
    /// </summary>
    public interface ICustomerDetailView : IEntityDetailView
    {
    }
}
