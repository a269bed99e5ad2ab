/*
 * Configures the exchange-rate list with one row layout. It stores the exchange-rate context so
 * that every row holder is built with it, which sets each row's icon.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework.UI.Controls;
    using Fenrovo.Taltedex.Business.Model;
    using Android.Views;
    using System.Collections.Generic;

    internal class ExchangeRatesListConfigurator :
        TabularDataControlConfigurator
    {
        private readonly ExchageRateContext _context;

        public ExchangeRatesListConfigurator(ExchageRateContext context)
        {
            _context = context;
        }

        /// <summary>
        /// The factory lambda is what passes _context into each holder; holders the runtime
        /// re-creates from a Java handle do not get it.
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo() =>
            new[]
            {
                new TabularDataRowInfo(Resource.Layout.prices_lvli_exchangerates_item,
                    typeof(ExchangeRateInfoRowItemHolder), (itemView) => new ExchangeRateInfoRowItemHolder(itemView, _context))
            };
    }
}
