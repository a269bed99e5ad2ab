/*
 * Opens PasswordFragment in a dialog-themed activity. For a PasswordViewProxy it passes the
 * RequestChangePassword flag in a new Bundle, and any other proxy gets null arguments.
 */
using Android.App;
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Security
{
   [Activity(Theme="@style/Theme.Taltedex.Dialog")]
   public class PasswordActivity : FragmentActivity<PasswordFragment>
   {
      protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
      {
         Bundle args = null;
         PasswordViewProxy proxy = viewProxy as PasswordViewProxy;
         if (proxy != null)
         {
            args = new Bundle();
            // PasswordFragment reads this key back with false as its default.
            args.PutBoolean("RequestChangePassword", proxy.RequestChangePassword);
         }
         return args;
      }
   }
}
