/*
 * Login form fragment that looks up the user and password inputs and the login button, then lets
 * the presenter read them through the ILoginView properties. Both the button and the toolbar's OK
 * start LoginPresenter.PerformLoginAsync. UpdateViewProxy copies RequestPasswordChange onto the
 * LoginViewProxy. The widget fields exist only between InitializeWidgets and OnDestroyView, which
 * disposes and clears them, so Login and Password must not be used outside that span.
 */
using System.Threading.Tasks;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Layouts;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Security;
using Fenrovo.Taltedex.Properties;


namespace Fenrovo.Taltedex.Security
{
   public class LoginFragment : BaseFragment<LoginPresenter>, ILoginView
   {
      private CustomTextInputLayout _layoutUser;
      private EditText _txtUser;

      private CustomTextInputLayout _layoutPassword;
      private EditText _txtPassword;

      private Button _btnLogin;

      /// <summary>
      /// Arguments are ignored; LoginActivity passes an empty Bundle anyway.
      /// </summary>
      protected override void InitializeFromArguments(Bundle args) {}

      protected override int FragmentLayoutId => Resource.Layout.LoginFragmentLayout;

      protected override void InitializeWidgets(View view)
      {
         this.CloseButtonDefaultViewResult = ViewResult.None;

         this._layoutUser = view.FindViewById<CustomTextInputLayout>(Resource.Id.login_layout_user);
         this._txtUser = view.FindViewById<EditText>(Resource.Id.login_txtUser);
         this._layoutUser.Hint = Properties.Resources.LoginView_User;

         this._layoutPassword = view.FindViewById<CustomTextInputLayout>(Resource.Id.login_layout_password);
         this._txtPassword = view.FindViewById<EditText>(Resource.Id.login_txtPassword);
         this._layoutPassword.Hint = Properties.Resources.LoginView_Password;
         this._layoutPassword.HintAnimationEnabled = true;
         // The password field is kept to a single line that does not scroll, and its text is
         // masked by the password input type.
         this._txtPassword.VerticalScrollBarEnabled = false;
         this._txtPassword.SetHorizontallyScrolling(false);
         this._txtPassword.SetInputType(TextInputType.Password);

         this._btnLogin = view.FindViewById<Button>(Resource.Id.login_btnLogin);
         this._btnLogin.Text = Properties.Resources.LoginView_Login;
         this._btnLogin.Click += this.OnLoginClick;
      }

      protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
      {
         base.UpdateViewProxy(viewProxy);
         var proxy = viewProxy as LoginViewProxy;
         if (proxy != null)
         {
            // The fragment's flag is copied onto the proxy, so the value is kept there alongside
            // the other proxy state.
            proxy.RequestPasswordChange = this.RequestPasswordChange;
         }
      }

      public override void OnDestroyView()
      {
         // Each widget is disposed and its field cleared; the null checks let this run when
         // InitializeWidgets never ran or the fields were already cleared.
         if(this._layoutUser != null)
         {
            this._layoutUser.Dispose();
            this._layoutUser = null;
         }
         if (this._txtUser != null)
         {
            this._txtUser.Dispose();
            this._txtUser = null;
         }

         if (this._layoutPassword != null)
         {
            this._layoutPassword.Dispose();
            this._layoutPassword = null;
         }
         if (this._txtPassword != null)
         {
            this._txtPassword.Dispose();
            this._txtPassword = null;
         }

         if (this._btnLogin != null)
         {
            // The handler is removed before disposing, so the button no longer references this
            // fragment.
            this._btnLogin.Click -= this.OnLoginClick;
            this._btnLogin.Dispose();
            this._btnLogin = null;
         }

         // Base teardown runs last, after every field has been released.
         base.OnDestroyView();
      }

      /// <summary>
      /// Declared async void, as an event handler must be; the keyboard is hidden before the
      /// presenter's login runs.
      /// </summary>
      private async void OnLoginClick(object sender, System.EventArgs e)
      {
         this.KeyboardHandler.HideKeyboard(true);
         await this.Presenter.PerformLoginAsync();
      }

      /// <summary>
      /// The toolbar's OK logs in as the Login button does; the other buttons act as on any screen.
      /// </summary>
      public override async Task HandlePredefinedButtonAsync(PredefinedButtons button)
      {
         // This path does not hide the keyboard first, unlike OnLoginClick.
         if (button == PredefinedButtons.OK)
            await this.Presenter.PerformLoginAsync();
         else
            await base.HandlePredefinedButtonAsync(button);
      }

      #region Implementation of ILoginView

      public string Login
      {
         // Reads and writes the text field directly, so using it after OnDestroyView has set
         // _txtUser to null raises a NullReferenceException.
         get { return this._txtUser.Text; }
         set { this._txtUser.Text = value; }
      }

      /// <summary>
      /// Read-only: the view exposes the typed password to the presenter but offers no way to set
      /// it.
      /// </summary>
      public string
         Password => this._txtPassword.Text;

      /// <summary>
      /// Plain flag with no widget behind it; UpdateViewProxy forwards it to the proxy.
      /// </summary>
      public bool RequestPasswordChange { get; set; }

      #endregion
   }
}
