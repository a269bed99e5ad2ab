using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Delegat(Pattern) ce impartaseste logica comuna intre
    /// un IPromotionHolder:conditionsList/bonusList => gridlist.
    /// </summary>
    public interface IPromotionProductsHolder : IViewPresenter, ICommandProvider
    {
        /// <summary>
        /// Din lista sa la view mi-a trimis un item si imi place ca acest item 
        /// sa fie de un anumit tip pentru a-l trosalui la un update anume.
        /// </summary>
        System.Type RowItemType { get; }

        /// <summary>
        /// Acest fel de header este valabil atat pentru o lista de chestii aflate in partea de gridlistview cat si in cea de 
        /// listview1 - condition.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        Task UpdatePromotionProductUsageAsync(ISelectableObject item);

        /// <summary>
        /// Avem nevoie de metoda pentru update de pe gridul la comanda asupra productului vizat la update anume.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="proposedQuantity"></param>
        /// <returns></returns>
        Task<ValidatedValue> UpdatePromotionProductQuantityAsync(ISelectableObject item, decimal? proposedQuantity);
    }
}
