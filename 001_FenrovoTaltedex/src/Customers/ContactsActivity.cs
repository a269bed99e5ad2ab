/*
 * Hosts ContactsFragment as an entity detail screen, adding the proxy's customer to the fragment
 * arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Customers
{
    [Activity]
    public class ContactsActivity : EntityDetailActivity<ContactsFragment>
    {
        /// <summary>
        /// Extends the base arguments with the customer as JSON. This happens only when the proxy
        /// is a ContactsViewProxy that has a customer.
        /// </summary>
        protected override Bundle CreateEntityFragmentArguments (EntityDetailViewProxy entityDetailView)
        {
            var args = base.CreateEntityFragmentArguments (entityDetailView);
            var proxy = entityDetailView as ContactsViewProxy;
            if (proxy?.Customer != null)
                args.PutString("Customer", JsonHelper.SerializeObject<Customer>(proxy.Customer));
            return args;
        }
    }
}
