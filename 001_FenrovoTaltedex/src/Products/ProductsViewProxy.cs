/*
 * View proxy that opens ProductsActivity, which reads its Title and SelectedCustomer. Filters are
 * a plain auto-property. Barcode mode is a get-only property that is never assigned, so it reads
 * false. Toolbar configuration does nothing.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Customers;
using Fenrovo.Taltedex.Presenters.Products;

namespace Fenrovo.Taltedex.Products
{
    public class ProductsViewProxy : ListViewProxy, IProductsView
    {
        // constructor

        public ProductsViewProxy()
            : base(typeof(ProductsActivity))
        {
        }

        #region IProductsView

        public CustomerRowItem SelectedCustomer { get; set; }

        UProductFilters IProductsView.ProductFilters { get; set; }

        bool IProductsView.IsBarcodeModeEnabled { get; }

        void IProductsView.ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isRecommendedFilterReadonly, bool useProductsBarcodes)
        {
        }

        #endregion
        
    }
}
