using Android.App;
using Android.OS;
using CompactFramework.Translation;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.CustomBindings;

using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Properties;
using Fenrovo.Taltedex.Widgets;

using LSOD=Fenrovo.Libraries.DataManager.Model;

namespace Fenrovo.Taltedex.Receipts
{
    [Activity]
    public class ReceiptsActivity : DocumentsActivity<ReceiptsFragment>
    {
        /// <summary>
        /// Passes the base arguments through unchanged.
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
