using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Prices;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Product screen inside an operation. Operation and ProductID must be set before it loads.
    /// </summary>
    public interface IOperationProductView : IBaseOperationView
    {
        /// <summary>
        /// Pentru a putea naviga catre un produs facem cunostimta in sensul de 
        /// operation workflow.
        /// </summary>
        Fenrovo.Taltedex.Business.Model.Operation Operation { get; set; }

        /// <summary>
        /// Product ID-ul ce urmeaza sa fie cercetat.
        /// </summary>
        int ProductID { get; set; }

        /// <summary>
        /// Atunci cand se va deschide un produs anume se va lua in calcul 
        /// afisarea doar a preturilor cu discounturi, sau toate.
        /// </summary>
        bool ShowOnlyDiscounts { get; set; }

        /// <summary>
        /// Metoda de a deschide un link extern produsului.
        /// </summary>
        void OpenProductLink(string url);

        /// <summary>
        /// imagePath may point to an image the view displays beside the name and code.
        /// </summary>
        void UpdateProductInfo(string name, string code, string imagePath);
        /// <summary>
        /// Opens a dialog to edit a discount percent together with a price. The result tells
        /// whether the user confirmed it.
        /// </summary>
        Task<InputDialogResult> EditDiscountPercentWithPrice(EditDiscountPriceConfig config);
    }
}
