/*
 * Password settings form: a switch decides whether an application password is used, and three
 * masked fields take the old, new and confirmed password. UseApplicationPassword is the hub. The
 * switch handler and state restore both set it, and its setter updates the switch and calls
 * RefreshControls to enable or disable the fields and relabel the switch and button. One button
 * runs PasswordPresenter.ChangePasswordAsync whatever its label. Widget fields live from
 * InitializeWidgets to OnDestroyView, and the view properties read them directly.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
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
   public class PasswordFragment : BaseFragment<PasswordPresenter>, IPasswordView
   {
      /// <summary>
      /// The label and the switch are shown or hidden together by AllowClearPassword.
      /// </summary>
      private TextView _enableSwitchLabel;
      private SwitchCompat _enableSwitch;

      private CustomTextInputLayout _layoutOldPassword;
      private EditText _txtOldPassword;

      private CustomTextInputLayout _layoutNewPassword;
      private EditText _txtNewPassword;

      private CustomTextInputLayout _layoutConfirmPassword;
      private EditText _txtConfirmPassword;

      private Button _btnChangePassword;

      protected override void InitializeFromArguments(Bundle args)
      {
         // A missing key gives false; PasswordActivity writes this value from the proxy.
         this.RequestChangePassword = args.GetBoolean("RequestChangePassword", false);
      }

      protected override int FragmentLayoutId => Resource.Layout.PasswordFragmentLayout;

      /// <summary>
      /// Nothing here applies the switch-dependent state: fields, hints and texts follow the switch
      /// only once UseApplicationPassword is assigned.
      /// </summary>
      protected override void InitializeWidgets(View view)
      {
         this._enableSwitchLabel = view.FindViewById<TextView>(Resource.Id.password_txtEnableSwitchDesc);
         this._enableSwitchLabel.Text = Properties.Resources.PasswordView_UsePassword;

         this._enableSwitch = view.FindViewById<SwitchCompat>(Resource.Id.password_enableSwitch);
         // Subscribed here and removed in OnDestroyView; each toggle is routed through
         // UseApplicationPassword.
         this._enableSwitch.CheckedChange += this.OnEnableSwitchCheckedChange;

         // old password
         this._layoutOldPassword = view.FindViewById<CustomTextInputLayout>(Resource.Id.password_layout_oldpassword);
         this._txtOldPassword = view.FindViewById<EditText>(Resource.Id.password_txtOldPassword);
         this._layoutOldPassword.Hint = Properties.Resources.PasswordView_OldPassword;

         // new password
         this._layoutNewPassword = view.FindViewById<CustomTextInputLayout>(Resource.Id.password_layout_newpassword);
         this._txtNewPassword = view.FindViewById<EditText>(Resource.Id.password_txtNewPassword);
         this._layoutNewPassword.Hint = Properties.Resources.PasswordView_NewPassword;

         // confirm password
         this._layoutConfirmPassword = view.FindViewById<CustomTextInputLayout>(Resource.Id.password_layout_confirmpassword);
         this._txtConfirmPassword = view.FindViewById<EditText>(Resource.Id.password_txtConfirmPassword);
         this._layoutConfirmPassword.Hint = Properties.Resources.PasswordView_ConfirmPassword;

         // All three fields are kept to one line without scrolling and are masked with the
         // password input type.
         this._txtOldPassword.SetHorizontallyScrolling(false);
         this._txtNewPassword.SetHorizontallyScrolling(false);
         this._txtConfirmPassword.SetHorizontallyScrolling(false);

         this._txtOldPassword.VerticalScrollBarEnabled = this._txtNewPassword.VerticalScrollBarEnabled = this._txtConfirmPassword.VerticalScrollBarEnabled = false;

         this._txtNewPassword.SetInputType(TextInputType.Password);
         this._txtOldPassword.SetInputType(TextInputType.Password);
         this._txtConfirmPassword.SetInputType(TextInputType.Password);

         this._btnChangePassword = view.FindViewById<Button>(Resource.Id.password_btnChangePassword);
         this._btnChangePassword.Text = Properties.Resources.PasswordView_ChangePassword;
         this._btnChangePassword.Click += this.OnConfirmClick;
      }

      public override void OnDestroyView()
      {
         // Each widget is disposed and its field cleared; event handlers are detached first so
         // disposed widgets stop calling into this fragment.
         if (this._enableSwitchLabel != null)
         {
            this._enableSwitchLabel.Dispose();
            this._enableSwitchLabel = null;
         }
         if (this._enableSwitch != null)
         {
            this._enableSwitch.CheckedChange -= this.OnEnableSwitchCheckedChange;
            this._enableSwitch.Dispose();
            this._enableSwitch = null;
         }

         if (this._layoutOldPassword != null)
         {
            this._layoutOldPassword.Dispose();
            this._layoutOldPassword = null;
         }
         if (this._txtOldPassword != null)
         {
            this._txtOldPassword.Dispose();
            this._txtOldPassword = null;
         }

         if (this._layoutNewPassword != null)
         {
            this._layoutNewPassword.Dispose();
            this._layoutNewPassword = null;
         }
         if (this._txtNewPassword != null)
         {
            this._txtNewPassword.Dispose();
            this._txtNewPassword = null;
         }

         if (this._layoutConfirmPassword != null)
         {
            this._layoutConfirmPassword.Dispose();
            this._layoutConfirmPassword = null;
         }
         if (this._txtConfirmPassword != null)
         {
            this._txtConfirmPassword.Dispose();
            this._txtConfirmPassword = null;
         }

         if (this._btnChangePassword != null)
         {
            this._btnChangePassword.Click -= this.OnConfirmClick;
            this._btnChangePassword.Dispose();
            this._btnChangePassword = null;
         }

         // Base teardown runs after all fields are cleared.
         base.OnDestroyView();
      }

      public override void OnSaveInstanceState(Bundle outState)
      {
         base.OnSaveInstanceState(outState);
         // Only the switch state is saved; the typed passwords are not put in the Bundle.
         outState.PutBoolean("UseApplicationPassword", this.UseApplicationPassword);
      }

      protected override void OnRestoreInstanceState(Bundle savedInstanceState)
      {
         base.OnRestoreInstanceState(savedInstanceState);
         // Restoring goes through the setter, so RefreshControls runs too; for example, a saved
         // true enables the three fields and gives the button the change-password text. A missing
         // key restores false.
         this.UseApplicationPassword = savedInstanceState.GetBoolean("UseApplicationPassword", false);
      }

      /// <summary>
      /// The same handler runs whether the button reads change or clear password; RefreshControls,
      /// driven by the switch, decides which label shows.
      /// </summary>
      private async void OnConfirmClick(object sender, System.EventArgs e) => await Presenter.ChangePasswordAsync();

      private void OnEnableSwitchCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs checkedChangeEventArgs)
      {
         // The setter assigns Checked the value it already has, which does not raise CheckedChange
         // again, and then refreshes the controls.
         this.UseApplicationPassword = checkedChangeEventArgs.IsChecked;
      }

      #region Implementation of IPasswordView

      public bool UseApplicationPassword
      {
         get
         {
            // The switch itself holds the value, so there is no separate field to keep in step.
            return this._enableSwitch.Checked;
         }
         set
         {
            this._enableSwitch.Checked = value;
            // Refreshing inside the setter keeps fields, hints and labels matching whenever the
            // value is set from code.
            RefreshControls(value);
         }
      }

      /// <summary>
      /// The three password getters read the fields directly, so they fail after OnDestroyView has
      /// cleared them.
      /// </summary>
      public string OldPassword
         => this._txtOldPassword.Text;

      public string NewPassword
         => this._txtNewPassword.Text;

      public string ConfirmedPassword
         => this._txtConfirmPassword.Text;

      public bool RequestChangePassword { get; set; }

      #endregion

      /// <summary>
      /// With allow false, the switch is disabled and hidden along with its label, so the user
      /// cannot toggle password use; the switch keeps whatever state it had.
      /// </summary>
      public void AllowClearPassword(bool allow)
      {
         this._enableSwitch.Enabled = allow;
         this._enableSwitch.SetVisible(allow);
         this._enableSwitchLabel.SetVisible(allow);
      }


      private void RefreshControls(bool usePassword)
      {
         // For example, usePassword false disables all three fields, turns off their hint
         // animation, shows the off description on the switch and labels the button as clear
         // password; true reverses each of these.
         this._txtOldPassword.Enabled = this._txtNewPassword.Enabled = this._txtConfirmPassword.Enabled = usePassword;
         this._layoutOldPassword.HintAnimationEnabled = this._layoutNewPassword.HintAnimationEnabled = this._layoutConfirmPassword.HintAnimationEnabled = usePassword;
         this._enableSwitch.Text = usePassword ? Properties.Resources.PasswordView_UsePasswordOnDesc : Properties.Resources.PasswordView_UsePasswordOffDesc;
         this._btnChangePassword.Text = usePassword ? Properties.Resources.PasswordView_ChangePassword : Properties.Resources.PasswordView_ClearPassword;
      }
   }
}
