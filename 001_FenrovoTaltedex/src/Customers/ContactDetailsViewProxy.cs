/*
 * Proxy whose base is given ContactDetailsActivity as the activity for the contact details view.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class ContactDetailsViewProxy : DetailViewProxy, IContactDetailsView
    {
        public ContactDetailsViewProxy ()
            : base(typeof(ContactDetailsActivity))
        {
        }
    }
}
