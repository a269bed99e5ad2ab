/*
 * Hosts ProductsInfoResultsFragment through the DocumentsActivity base and adds no behavior of its
 * own.
 */
using Android.App;
using Newtonsoft.Json;
using Fenrovo.Taltedex.Documents;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Questionnaires
{
    [Activity]
    public class ProductsInfoResultsActivity : DocumentsActivity<ProductsInfoResultsFragment>
    {
    }
}
