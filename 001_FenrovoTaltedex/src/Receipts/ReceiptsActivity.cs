/*
 * Activity hosting the receipts list fragment, created through the document-list base activity.
 */
using Android.App;
using Android.OS;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Properties;


namespace Fenrovo.Taltedex.Receipts
{
    [Activity]
    public class ReceiptsActivity : DocumentsActivity<ReceiptsFragment>
    {
        /// <summary>
        /// The base arguments are returned unchanged.
        /// </summary>
        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var result = base.CreateFragmentArguments(viewProxy);
            if (result != null)
            {
            }
            return result;
        }
    }
}
