/*
 * Hosts the signature fragment in a dialog theme and passes the proxy's title in the arguments
 * under the key "Title". Any other proxy type gives null arguments.
 */
using Android.App;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;

namespace Fenrovo.Taltedex.Documents
{
    [Activity(Theme = "@style/Theme.Taltedex.Dialog")]
    public class SignatureActivity : FragmentActivity<SignatureFragment>
    {
        public SignatureActivity()
        {
            // Set in the constructor, before any lifecycle callback runs.
            NeedsResurrection = false;
        }

        protected override Android.OS.Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
        {
            Android.OS.Bundle args = null;

            // Construire les arguments en fonction du contexte
            if (viewProxy is SignatureViewProxy sign)
            {
                args = new Android.OS.Bundle();
                args.PutString(nameof(Title), sign.Title);
            }

            return args;
        }
    }
}
