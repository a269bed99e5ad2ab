using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Documents;

namespace Fenrovo.Taltedex.Presenters.Operations
{
    /// <summary>
    /// Preview of a finished operation, which may hold both a main header and a retail header.
    /// </summary>
    public interface IPreviewOperationPresenter : IBaseOperationPresenter
    {
        /// <summary>
        /// Intre vanzare sau retur, atunci cand se deschide lista de operatii facute, acestea
        /// pot sa aiba sens doar daca putem facem anumite consultari in baza (headra de vanzare
        /// iar headerul de retur).
        /// </summary>
        /// <param name="mainHeader"></param>
        /// <param name="retailHeader"></param>
        void SetHeaders(UHeader mainHeader, UHeader retailHeader);

        /// <summary>
        /// Atunci cand se modifica headerRowItem se recalculeaza totalul general in funcie de sosurse.
        /// </summary>
        /// <param name="isRetail"></param>
        void RefreshHeaderDetails(bool isRetail);

        /// <summary>
        /// Flag specific view-ului (Handheld v/s graphic) ce maipleaca catre comanda.
        /// </summary>
        bool ShouldDisplayDiscounts { get; }

        /// <summary>
        /// Previzualizarea se va face in functie de canalul de vanzare: sau canal modern
        /// Activat si topware promotii
        /// Activat.
        /// </summary>
        bool ShouldDisplayPromotions { get; }


        /// <summary>
        /// Aici daca headerul este sincronizat se calculeaza o formula mai complexa
        /// Decat daca headerul este doar in curs de lucru.
        /// </summary>
        bool ShowPriceWithVAT { get; }
    }
}
