/*
 * Survey operation flags; StockAndPrice is Stock | Price = 5.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum SurveyOperations {
        None = 0,
        Stock = 1,
        Packaging = 2,
        Price = 4,
        StockAndPrice = Stock + Price,
        General = 8
    }
}
