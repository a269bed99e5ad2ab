/*
 * Lists the packaging records of the customer the view points to. On load it asks the product
 * manager for that customer's packagings and wraps each one in a PackagingControlRowItem. It
 * titles the view with a fixed resource text and the customer's name.
 */
using System.Collections.Generic;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model.Customers;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public class PackagingsPresenter : ListPresenter<PackagingControlInfo, PackagingControlRowItem, IPackagingsView>
    {
        #region Private Members

        public readonly IProductManager _productManager;

        #endregion // Private Members

        #region Constructors

        public PackagingsPresenter(IProductManager productManager)
            : base()
        {
            _productManager = productManager;
        }

        #endregion // Constructors

        #region Public Overrides

        public override void ConfigureView()
        {
            View.Title = Resources.PackagingsView_Title;
            // The subtitle stays null when no customer is found for the view's CustomerID.
            View.Subtitle = CustomerInfo.GetByID(this.View.CustomerID, false)?.Name;

        }

        protected override BusinessObjectConnector<PackagingControlInfo> CreateConnector()
        {
            // No connector is created; the rows come from ProvideListItems.
            return null;
        }

        protected override BusinessObjectCollection<PackagingControlRowItem> ProvideListItems()
        {
            // The packagings are fetched again on every call, so the list follows the view's
            // current CustomerID; an empty result gives an empty collection.
            List<PackagingControlInfo> packagingInfos = _productManager.GetCustomerPackaging(this.View.CustomerID);
            System.ComponentModel.BindingList<PackagingControlRowItem> ret = new System.ComponentModel.BindingList<PackagingControlRowItem>();
            foreach (var packagingInfo in packagingInfos)
            {
                ret.Add(new PackagingControlRowItem(packagingInfo));
            }
            return new BusinessObjectCollection<PackagingControlRowItem>(ret);
        }

        #endregion // Public Overrides
    }
}
