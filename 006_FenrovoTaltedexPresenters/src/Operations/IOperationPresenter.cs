using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Main controller of an operation screen: product quantities, damaged quantities, customer
    /// stock, batches, series, navigation and barcode scanning, plus the discounts of the
    /// operation.
    /// </summary>
    public interface IOperationPresenter : IBaseOperationPresenter, IDiscountsHolder
    {
        /// <summary>
        /// Metoda de encapsulare a modificarilor intervenite in PF
        /// </summary>
        /// <returns></returns>
        Task HandleProductsFilterChangedAsync(UProductFilters source);

        /// <summary>
        /// Daca ordinul va fi in forma compacta pentru o afisare rapida.
        /// </summary>
        bool UseProductsMinimalLayout { get; }

        /// <summary>
        /// Daca presenterul cere ca sa fie afisat campul cantitatilor principale.
        /// </summary>
        bool ShouldDisplayMainQuantities { get; }

        /// <summary>
        /// Daca presenterul cere ca sa fie afisat campul cantitatilor retail.
        /// </summary>
        bool ShouldDisplayRetailQuantities { get; }

        /// <summary>
        /// Daca presenterul cere ca sa fie afisat campul cantitatilor deteriorate.
        /// </summary>
        bool ShouldDisplayDamagedQuantities { get; }

        /// <summary>
        /// Daca presenterul cere ca sa fie afisat campul stocului clientului.
        /// </summary>
        bool ShouldDisplayCustomerStock { get; }

        /// <summary>
        /// Avand in vedere criteriile impuse de layout-ul OperationView, putem sa 
        /// nu editam cantitatea in anumite conditii.
        /// </summary>
        /// <param name="productItem"></param>
        /// <param name="isRetail"></param>
        /// <returns></returns>
        bool CanEditProductQuantity(UProductRowItem productItem, bool isRetail);

        /// <summary>
        /// Avand in vedere criteriile impuse de layout-ul OperationView, putem sa 
        /// nu editam cantitatea deteriorata  in anumite conditii.
        /// </summary>
        /// <param name="productItem"></param>
        /// <returns></returns>
        bool CanEditProductDamaged(UProductRowItem productItem);

        /// <summary>
        /// Salvatul in operatie al unei cantitati.
        /// </summary>
        /// <param name="productItem"></param>
        /// <param name="proposedQuantity"></param>
        /// <param name="isRetail"></param>
        /// <returns></returns>
        Task<ValidatedValue> SaveProductQuantityAsync(UProductRowItem productItem, decimal proposedQuantity, bool isRetail);

        /// <summary>
        /// Salvatul in operatie a unei cantitati deteriorate.
        /// </summary>
        /// <param name="productItem"></param>
        /// <param name="proposedDamaged"></param>
        Task SaveProductDamagedAsync(UProductRowItem productItem, decimal proposedDamaged);

        /// <summary>
        /// Salvatul in operatie a stocului clientului.
        /// </summary>
        /// <param name="productItem"></param>
        /// <param name="proposedStock"></param>
        void SaveCustomerStock(UProductRowItem productItem, decimal? proposedStock);

        /// <summary>
        /// Avem nevoie de a afla in cazul in care pretul este incorect, fie ca 
        /// s-a introdus o valoare gresita (fie 0), si sa afisam a atare mesaj
        /// in cazul accesarii de butoane like discounts sau ascunderii acestora
        /// in cazul in care nu exista alta optiune.
        /// </summary>
        bool HasValidPrice(UProductRowItem productItem);

        /// <summary>
        /// Avem nevoie de a afla in cazul in care productul are batchuri.
        /// </summary>
        bool HasBatches(UProductRowItem productItem);

        /// <summary>
        /// Ca sa se deschida un alt presenter gen batchuri este nevoie 
        /// de productul pozitionat in lista.
        /// </summary>
        /// <returns></returns>
        Task EditBatchesAsync(UProductRowItem productItem);

        /// <summary>
        /// Avem nevoie de a afla in cazul in care productul are serii.
        /// </summary>
        bool HasSeries(UProductRowItem productItem);

        /// <summary>
        /// Ca sa se deschida un alt presenter gen seriile, este nevoie 
        /// de productul pozitionat in lista.

        /// </summary>
        Task EditSeriesAsync(UProductRowItem productItem);

        /// <summary>
        /// Metoda de pastrare a unei logici anume pentru formatari de discountate.
        /// </summary>
        /// <param name="productItem"></param> 
        /// <param name="isRetail"></param>
        /// <returns></returns>
        string GetFormattedProductDiscount(UProductRowItem productItem, bool isRetail);

        /// <summary>
        /// Ca sa nu se intrazareasca presenterul cu menirea ce o are ceilalti operatori,
        /// apelam la o convertire intr-un diction(key=>dataminber, value=>localizedText) Aici 
        /// se includ coloanele pozitionabile si cele care sunt vizibile.
        /// </summary>
        /// <returns></returns>
        IDictionary<string, string> GetProductDisplayProperties();

        /// <summary>
        /// Optiuni de navigare pr product ce au sens in cadrul unui ordin.
        /// </summary>
        /// <param name="productItem"></param>
        /// <returns></returns>
        NavigationGroup GetProductNavigationOptions(UProductRowItem productItem);

        /// <summary>
        /// Navigare dupa o singura optiune specifica inauntrul grupului de optiuni disponibile
        /// pentru un produs.
        /// </summary>
        /// <param name="productItem"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        Task NavigateToProductOptionAsync(UProductRowItem productItem, NavigationAction action);

        /// <summary>
        /// Navigare catre imaginea produsului anume.
        /// </summary>
        /// <param name="productItem"></param>
        /// <returns></returns>
        Task NavigateToProductImageAsync(UProductRowItem productItem);

        /// <summary>
        /// With showOnlyDiscounts true, the product screen is opened showing only the discounted
        /// prices, as in IOperationProductView.ShowOnlyDiscounts.
        /// </summary>
        Task NavigateToProductDetailsAsync(UProductRowItem productItem, bool showOnlyDiscounts);

        /// <summary>
        /// Metoda de encapsulare a barcodereader-ului.
        /// </summary>
        /// <returns></returns>
        Task HandleBarcodeScanningAsync();
    }
}
