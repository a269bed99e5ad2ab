/*
 * Proxy for the password view, tied to PasswordActivity. It carries the two flags, while its three
 * password properties are get-only with no assignment and so stay null.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Security;

namespace Fenrovo.Taltedex.Security
{
   public class PasswordViewProxy : PresentationViewProxy, IPasswordView
   {
      public PasswordViewProxy() : base(typeof(PasswordActivity)) {}

      #region Implementation of IPasswordView

      public bool UseApplicationPassword { get; set; }
      public bool RequestChangePassword { get; set; }
      public string OldPassword { get; }
      public string NewPassword { get; }
      public string ConfirmedPassword { get; }

      #endregion

      #region Implementation of IPasswordView

      public void AllowClearPassword(bool allow)
      {
      }

      #endregion
   }
}
