/*
 * Proxy whose base is given ContactDetailActivity as the activity for the contact detail view.
 */
using Android.App;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class ContactDetailViewProxy : DetailViewProxy, IContactDetailView
    {
        public ContactDetailViewProxy ()
            : base(typeof(ContactDetailActivity))
        {
        }
    }
}
