/*
 * A custom-attribute filter object set to the Customer attribute entity.
 */
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Configuration;

namespace Fenrovo.Taltedex.Presenters.Customers
{
  public class CustomersFilterData : CustomAttributesFilterDataObject<CustomersFilterData>
  {
    #region ctor

    public CustomersFilterData()
      : base(CustomAttributeEntity.Customer)
    {
    }

    #endregion
  }
}
