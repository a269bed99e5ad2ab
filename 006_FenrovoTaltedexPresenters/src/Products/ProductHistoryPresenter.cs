/*
 * Reads the history entries for the view's customer and product synchronously and wraps each one
 * as a ProductHistoryRowItem. The list is shown under a fixed title, with no saving confirmation
 * and no delayed load.
 */
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Products;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Products
{
    /// <summary>
    /// The history of the view's product at the view's customer, newest date first.
    /// </summary>
    public class ProductHistoryPresenter : ListPresenter<ProductHistoryInfo, ProductHistoryRowItem, IProductHistoryView>
    {
        public override void ConfigureView()
        {
            View.Title = Resources.ProductHistoryView_Title;
            View.NeedsSavingConfirmation = false;
            View.DelayLoad = false;
        }

        protected override BusinessObjectCollection<ProductHistoryRowItem> ProvideListItems()
        {
            // No sorting happens here; the rows keep the order in which
            // GetListByCustomerAndProduct returns them.
            return CreateBusinessObjectCollection(
                ProductHistoryInfo.GetListByCustomerAndProduct(View.CustomerID, View.ProductID),
                history => new ProductHistoryRowItem(history));
        }
    }
}
