using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Presenters.Operations;

namespace Fenrovo.Taltedex.Presenters.Prices
{
    /// <summary>
    /// Exchange-rate screen opened in an ExchageRateContext. DefaultEntityID, when set, is checked
    /// only once.
    /// </summary>
    public interface IExchangeRatesView : IBaseOperationView
    {
        #region Proprietati
        /// <summary>
        /// Avem nevoie de ea pentru ca vom deschide in acest context.
        /// Si acest fel de viewul in cauza se va face update unicilor componente asociatei cu el.
        /// </summary>
        ExchageRateContext ExchageRateContext { get; set; }


        /// <summary>
        /// EntityID-ul pe care se va bifa valoarea implicita o singura data.
        /// </summary>
        int? DefaultEntityID { get; set; }
        #endregion
    }
}
