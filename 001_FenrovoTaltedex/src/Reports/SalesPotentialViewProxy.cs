/*
 * Passes SalesPotentialActivity as the activity type to the documents view proxy base.
 */
using Fenrovo.Taltedex.Presenters.Reports;

namespace Fenrovo.Taltedex.Reports
{
    class SalesPotentialViewProxy : Documents.DocumentsViewProxy, ISalesPotentialView
    {
        public SalesPotentialViewProxy() : base(typeof(SalesPotentialActivity))
        {
        }
    }
}
