/*
 * Proxy for the contacts view that holds a Customer and passes ContactsActivity to its base. Its
 * explicit UpdateNavigation implementation does nothing.
 */
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class ContactsViewProxy:EntityDetailViewProxy,
        IContactsView
    {
        public ContactsViewProxy()
            :base(typeof(ContactsActivity))
        {
        }

        public Customer Customer
        {
            get;
            set;
        }

        void IContactsView.UpdateNavigation(bool allowPrevious, bool allowNext, string counterText)
        {
        }
    }
}
