using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Customers;

namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    /// <summary>
    /// Product list for QR collection with the same filter toolbar as the products screen.
    /// </summary>
    public interface IProductsCollectQRView :IListView
    {
        CustomerRowItem SelectedCustomer { get; set; }

        UProductFilters ProductFilters { get; set; }

        bool IsBarcodeModeEnabled { get; }

        /// <summary>
        /// Configura el toolbar de la vista para poder filtrar los productos
        /// </summary>
        void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters, bool isFilterReadOnly, bool useProductsBarcodes);

        /// <summary>
        /// Listado de productos a mostrar
        /// </summary>
        int[] ProductInfoResultIDs { get; set; }

        /// <summary>
        /// Read-only and history are kept apart, as on the detail screen.
        /// </summary>
        bool IsReadOnly { get; set; }

        bool IsHistory { get; set; } 
    }
}
