using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    /// <summary>
    /// Editor of one contact.
    /// </summary>
    public interface IContactDetailView : IDetailView
    {
    }
}
