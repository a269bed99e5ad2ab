using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.Taltedex.Business.Model.Prices;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Interfatza ce persista comportamentul dintre conditionslist si bonus list pentru comportamentul clasic de middleware.
    /// </summary>
    public interface IPromotionsHolder
    {
        /// <summary>
        /// Delegatul se va asigura de veridicitatea anumitor metode.
        /// </summary>
        bool AllowEdit { get; }

        /// <summary>
        /// Locks the view while a row acts on the holder; false when the view is already locked.
        /// </summary>
        bool AquireViewLock(bool setBusy = true);

        /// <summary>
        /// Releases the lock taken by AquireViewLock.
        /// </summary>
        void ReleaseViewLock();

        /// <summary>
        /// Efectul de a-l deschide lateral.
        /// </summary>
        Task ShowPromotionConditionAsync(PromotionInfoRowItem promotionItem, PromotionConditionInfo conditionInfo);

        /// <summary>
        /// Efectul de a-l deschide lateral pentru un promotion anume.
        /// </summary>
        Task ShowPromotionBonusAsync(PromotionInfoRowItem promotionItem, PromotionBonusInfo bonusInfo);

        /// <summary>
        /// Actualizeaza grupul de bonusuri selectat pentru promotie.
        /// </summary>
        /// <param name="promotionItem"></param>
        /// <param name="bonusGroup"></param>
        /// <returns></returns>
        Task UpdateSelectedBonusGroupAsync(PromotionInfoRowItem promotionItem, PromotionBonusGroup bonusGroup);

        /// <summary>
        /// Encapsularea actiunii de deschidere  a gridlistViewului in legatura cu produsele in cauza.
        /// </summary>
        /// <param name="promotionItem"></param>
        /// <returns></returns>
        Task UpdatePromotionUsageAsync(PromotionInfoRowItem promotionItem);

        /// <summary>
        /// Metoda de update a countului ce are sa se intample.
        /// </summary>
        /// <param name="promotionItem"></param>
        /// <param name="proposedCounter"></param>
        /// <returns></returns>
        Task<ValidatedValue> UpdatePromotionCounterAsync(PromotionInfoRowItem promotionItem, int proposedCounter);
    }
}
