using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.ComponentModel.Commands;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Documents;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Condition screen of one promotion. PromotionID and ConditionID together name the condition.
    /// </summary>
    public interface IPromotionConditionView : IBaseOperationView
    {
        #region Proprietati
        /// <summary>
        /// Avem nevoie de ea pentru ca vom deschide in acest context.
        /// Si acest fel ca viewul in cauza se va face update unicilor componente asociatei cu el.
        /// </summary>
        int PromotionID { get; set; }

        /// <summary>
        /// Identifies the condition within the promotion given by PromotionID.
        /// </summary>
        int ConditionID { get; set; }
        #endregion
    }
}
