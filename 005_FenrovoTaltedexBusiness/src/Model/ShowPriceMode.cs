/*
 * Price display: bit 1 adds VAT, bit 2 selects the default currency.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum ShowPriceMode {
        Currency = 0,
        CurrencyWithVAT = 1,
        DefaultCurrency = 2,
        DefaultCurrencyWithVAT = 3
    }
}
