/*
 * List view contract for products that carries the selected customer and current filters, and
 * reports whether barcode mode is on.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Products
{
    public interface IProductsView:IListView
    {
        CustomerRowItem SelectedCustomer { get; set; }
       
        UProductFilters ProductFilters { get; set; }
       
        bool IsBarcodeModeEnabled { get; }
       
        /// <summary>
        /// Receives the available filter set and the current one, plus two flags.
        /// </summary>
        void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isRecommendedFilterReadonly, bool useProductsBarcodes);
    }
}
