/*
 * Survey product filter flags; All is 1+2+4+8+16 = 31, every named filter.
 */
using System;

namespace Fenrovo.Taltedex.Business.Model {
    [Flags()]
    public enum SurveyProductFilters {
        None = 0,
        Completed = 1,
        Recommended = 2,
        Focus = 4,
        Packagings = 8,
        ERPPackagings = 16,
        All = Completed + Recommended + Focus + Packagings + ERPPackagings
    }
}
