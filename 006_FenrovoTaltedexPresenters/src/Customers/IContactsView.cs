/*
 * Entity detail view contract for a Customer, with a method that sets previous/next navigation
 * availability and a counter text.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Presenters.Customers
{
    public interface IContactsView : IEntityDetailView
    {
        Customer Customer { get; set;  }

        void UpdateNavigation(bool allowPrevious, bool allowNext, string counterText);
    }
}
