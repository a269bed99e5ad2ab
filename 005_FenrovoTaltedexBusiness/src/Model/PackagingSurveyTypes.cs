/*
 * Combinable flags for packaging surveys, Stock and ERPStock; None is 0.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum PackagingSurveyTypes {
        None = 0,
        Stock = 1,
        ERPStock = 2
    }
}
