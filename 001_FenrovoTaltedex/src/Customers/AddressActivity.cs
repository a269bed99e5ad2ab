/*
 * Hosts the address detail fragment. When the launching view is an AddressViewProxy with a
 * customer, it also writes that customer as JSON into the fragment's arguments under the
 * fragment's customer key.
 */
using Android.App;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.Taltedex.Business.Model.Customers;

namespace Fenrovo.Taltedex.Customers
{
    [Activity]
    public class AddressActivity : EntityDetailActivity<AddressFragment>
    {
        protected override Android.OS.Bundle CreateEntityFragmentArguments(EntityDetailViewProxy entityDetailView)
        {
            Android.OS.Bundle args = base.CreateEntityFragmentArguments(entityDetailView);

            // The customer key is written only when a customer exists, so the fragment may find
            // the key missing.
            if (entityDetailView is AddressViewProxy view && view.Customer != null)
                args.PutString(AddressFragment.CustomerKey, JsonHelper.SerializeObject<Customer>(view.Customer));

            return args;
        }
    }
}
