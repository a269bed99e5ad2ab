using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// Contact details of a customer.
    /// </summary>
    public interface IContactDetailsView : IDetailView
    {
    }
}
