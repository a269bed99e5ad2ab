/*
 * Proxy for ICustomerDetailView. Its only code passes CustomerDetailActivity to the base
 * constructor, which ties this view to that activity.
 */
using Newtonsoft.Json.Bson;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Customers
{
    public class CustomerDetailViewProxy:EntityDetailViewProxy,
        ICustomerDetailView

    {
        public CustomerDetailViewProxy()
            :base(typeof(CustomerDetailActivity))
        {
        }
    }
}
