/*
 * Opens LoginFragment in a dialog-themed activity. It gives the fragment an empty Bundle for a
 * LoginViewProxy and null for any other proxy, and the fragment reads no arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Security
{
   [Activity(Theme="@style/Theme.Taltedex.Dialog")]
   public class LoginActivity : FragmentActivity<LoginFragment>
   {
      protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
      {
         Bundle args = null;
         if (viewProxy is LoginViewProxy)
         {
            args = new Bundle();
         }
         return args;
      }
   }
}
