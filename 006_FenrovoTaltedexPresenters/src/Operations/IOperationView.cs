using System.ComponentModel;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Prices;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Operation screen. HeaderID stays null until the operation header exists.
    /// </summary>
    public interface IOperationView : IBaseOperationView
    {
        /// <summary>
        /// Se va seta la deschiderea Operation.Create si codul de identificare.
        /// </summary>
        int? HeaderID { get; set; }

        /// <summary>
        /// Otherwise known as Class-ul sau, ...
        /// </summary>
        string OperationCode { get; set; }

        /// <summary>
        /// Operatiile ce ii stau la dispozitie userului pentru efectuarea lor. Acestea se
        /// calculeaza in functie de datele comportamentale ale clientului, sau de tipul de 
        /// depozit.
        /// </summary>
        OperationTypes AllowedOperationTypes { get; set; }

        /// <summary>
        /// Field ce trasmite modificari in operatie, de exemplu:
        /// GetActionPrice indica faptul ca filtrele trebuie sa fie blocate.
        /// </summary>
        OperationValidationResult Restrictions { get; set; }

        /// <summary>
        /// Modificarea ToolbarFilterButton.
        /// </summary>
        /// <param name="availableFilters"></param>
        /// <param name="productFilters"></param>
        /// <param name="isRecommendedFilterReadonly"></param>
        /// <param name="useProductsBarcodes"></param>
        void ConfigureFiltersToolbar(UProductFilters availableFilters, UProductFilters productFilters,
           bool isRecommendedFilterReadonly, bool useProductsBarcodes);

        /// <summary>
        /// The filters applied right now. The available choices are passed to
        /// ConfigureFiltersToolbar.
        /// </summary>
        UProductFilters ProductFilters { get; set; }

        /// <summary>
        /// Enabled/Disabled.
        /// </summary>
        bool IsBarcodeModeEnabled { get; }

        /// <summary>
        /// Actualizeaza footerul cu totalurile operatiei.
        /// </summary>
        void UpdateTotals(OperationTotals totals);

        /// <summary>
        /// Binds the list of discounts that apply to the whole operation rather than to one
        /// product.
        /// </summary>
        void SetGlobalDiscounts(IBindingListView dataSource);
    }
}
