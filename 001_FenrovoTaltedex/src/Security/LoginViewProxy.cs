/*
 * Proxy for the login view, tied to LoginActivity, holding Login and RequestPasswordChange without
 * any widgets.
 */
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Security;

namespace Fenrovo.Taltedex.Security
{
   public class LoginViewProxy : PresentationViewProxy, ILoginView
   {
      public LoginViewProxy() : base(typeof(LoginActivity)) {}

      #region Implementation of ILoginView

      public string Login { get; set; }
      /// <summary>
      /// Get-only with no assignment, so Password stays null on the proxy.
      /// </summary>
      public string Password { get; }
      public bool RequestPasswordChange { get; set; }

      #endregion
   }
}
