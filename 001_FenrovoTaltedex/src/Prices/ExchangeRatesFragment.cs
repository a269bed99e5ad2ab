/*
 * Shows a single-tab list of exchange rates with no details pane and no floating button. The
 * activity passes the exchange-rate context and an optional default entity as arguments; these are
 * restored in InitializeFromArguments and the context is then given to the list configurator,
 * which uses it to choose the row icons.
 */
namespace Fenrovo.Taltedex.Prices
{
    using Fenrovo.CompactFramework;
    using Fenrovo.CompactFramework.Presentation;
    using Fenrovo.CompactFramework.UI;
    using Fenrovo.CompactFramework.UI.Controls;
    using Fenrovo.Taltedex.Business.Model;
    using Fenrovo.Taltedex.Operations;
    using Fenrovo.Taltedex.Presenters.Prices;
    using Android.OS;

    public class ExchangeRatesFragment : BaseOperationFragment<ExchangeRatesPresenter>, IExchangeRatesView
    {
        public ExchangeRatesFragment()
        {
            base.ShouldAutoSizeHeaderDetailView = true;
            base.ExpandableHeaderListView = false;
        }

        protected override void OnConfigureView()
        {
            AddTabView(new TabInfo(TabHeader, TabHeader), false);

            base.OnConfigureView();

            // With the single tab added above, the tab strip is hidden unless the base
            // configuration adds more tabs.
            TabLayout.SetVisible(TabLayout.TabCount > 1);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            base.InitializeFromArguments(args);

            // A missing key reads as 0, which is cast to ExchageRateContext.
            ExchageRateContext = (ExchageRateContext)args.GetInt("ExchageRateContext");

            // int.MinValue serves as the "not supplied" marker and is mapped back to null, so a
            // real ID equal to int.MinValue would also read as null.
            var defaultID = args.GetInt("DefaultEntityID", int.MinValue);
            DefaultEntityID = (defaultID != int.MinValue) ? (int?)defaultID : null;
        }

        protected override int HeaderLayoutId => Resource.Layout.prices_vlib_exchangerates;
        /// <summary>
        /// Zero means no details layout, so the screen shows only the header list.
        /// </summary>
        protected override int DetailsLayoutId => 0;

        protected override void InitializeHeaderLayoutWidgets()
        {
            base.InitializeHeaderLayoutWidgets();

            HeaderFloatingButton.SetVisible(false);
        }

        protected override ITabularDataControlConfigurator ProvideHeaderListConfigurator()
        {
            return new ExchangeRatesListConfigurator(ExchageRateContext);
        }

        public ExchageRateContext ExchageRateContext { get; set; }
        public int? DefaultEntityID { get; set; }
    }
}
