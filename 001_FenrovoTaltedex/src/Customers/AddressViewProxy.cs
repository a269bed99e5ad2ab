/*
 * View proxy that names AddressActivity as the screen to open and carries the Customer that
 * activity serializes for its fragment.
 */
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class AddressViewProxy : EntityDetailViewProxy, IAddressView
    {
        public AddressViewProxy()
            : base(typeof(AddressActivity))
        {
        }

        public Customer Customer { get; set; }
    }
}
