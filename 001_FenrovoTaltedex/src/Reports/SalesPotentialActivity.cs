using Android.App;
using Fenrovo.Taltedex.Documents;

namespace Fenrovo.Taltedex.Reports
{
    /// <summary>
    /// Hosts the sales potential list; the document list activity passes title, selection mode
    /// and selected customer.
    /// </summary>
    [Activity]
    public class SalesPotentialActivity : DocumentsActivity<SalesPotentialFragment>
    {
    }
}
