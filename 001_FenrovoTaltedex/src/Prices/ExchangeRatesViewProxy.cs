/*
 * Carries the exchange-rate screen's settings, the context and an optional default entity, and
 * names ExchangeRatesActivity as the activity to open. The activity copies these properties into
 * the fragment's arguments.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Operations;
    using Fenrovo.Taltedex.Presenters.Prices;

    internal class ExchangeRatesViewProxy :
        BaseOperationViewProxy, IExchangeRatesView
    {
        /// <summary>
        /// These hold the same key strings that the activity writes and the fragment reads as
        /// literals.
        /// </summary>
        internal const string ContextKey = "ExchageRateContext";
        internal const string DefaultEntityIDKey = "DefaultEntityID";

        public ExchangeRatesViewProxy() : base(typeof(ExchangeRatesActivity))
        {
        }

        public ExchageRateContext ExchageRateContext { get; set; }
        public int? DefaultEntityID { get; set; }
    }
}
