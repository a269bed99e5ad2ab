using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// List of promotions for the selected customer.
    /// </summary>
    public interface IPromotionsView : IListView
    {
        #region Proprietati

        /// <summary>
        /// A tipului de client cu care se lucreaza.
        /// </summary>
        CustomerRowItem SelectedCustomer { get; set; }

        #endregion
    }
}
