using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Promotions screen for an operation. It is declared in the Operations namespace even though
    /// the file sits under Orders.
    /// </summary>
    public interface IOperationPromotionsView : IBaseOperationView
    {
        /// <summary>
        /// Pentru a putea naviga catre o actiune promo, facem cunostimta in sensul de 
        /// operation workflow.
        /// </summary>
        Operation Operation { get; set; }

        /// <summary>
        /// In cazul in care avem un ordin de comanda facem toata chestia clasica in care hotaram
        /// ca urmeaza sa afisam LinkListaControl cu subordonari de bonusuri. De asemenea, in 
        /// acest context proprietatea in cauza va fi deasemenea null.
        /// In schimb, daca navigam catre un produs anume, se va seta si ProductId-ul, in acest fel
        /// vom stabili ca atunci cand navigam catre conditii vom actiona local fara a lua in calcul
        /// OperationID-ul.
        /// </summary>
        int? ProductID { get; set; }
    }
}
