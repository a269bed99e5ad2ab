/*
 * Hosts PrintDocumentsFragment and passes it the print configuration from a
 * PrintDocumentsViewProxy as JSON under the key "PrintConfiguration". This is the key
 * PrintDocumentsFragment reads.
 */
#region Using Directives

using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model.Printing;
using Fenrovo.Taltedex.Documents;

#endregion

namespace Fenrovo.Taltedex.Printing
{
    [Activity()]
    public class PrintDocumentsActivity : DocumentsActivity<PrintDocumentsFragment>
    {
        #region Methods

        protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            var arguments = default(Bundle);

            // Any other proxy gives a null bundle, and the proxy's DocumentProvider is not put
            // into the bundle.
            if (viewProxy is PrintDocumentsViewProxy proxy)
            {
                arguments = new Bundle();
                arguments.PutString("PrintConfiguration", JsonHelper.SerializeObject(proxy.PrintConfiguration));
            }

            return arguments;
        }

        #endregion
    }
}
