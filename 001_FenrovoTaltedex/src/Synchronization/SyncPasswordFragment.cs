/*
 * Prompts for a synchronization password in a dialog. SyncPasswordActivity supplies the user name
 * as the "UserName" argument. The fragment shows that name and a masked password field. The
 * positive button captures the typed password and sets Result to OK. The negative button clears
 * the password and sets Cancel. UpdateViewProxy then copies the password into the
 * SyncPasswordViewProxy, and SyncPasswordViewProxy ties itself to SyncPasswordActivity through its
 * base constructor.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI.Layouts;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters.Synchronization;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Synchronization
{
    public class SyncPasswordFragment : BaseFragment<SyncPasswordPresenter>, ISyncPasswordView
    {
        #region Overrides of BaseFragment
        protected override int FragmentLayoutId
        {
            get
            {
                return Resource.Layout.SyncPasswordView;
            }
        }

        protected override void InitializeFromArguments(Bundle args)
        {
            // The key must match the one written in SyncPasswordActivity.CreateFragmentArguments.
            UserName = args.GetString("UserName");
        }
        
        private ButtonsPanel _buttonsPanel;
        private CustomTextInputLayout _layoutUser;
        private EditText _txtUser;
        private CustomTextInputLayout _layoutPassword;
        private EditText _txtPassword;
        protected override void InitializeWidgets(View view)
        {
            _buttonsPanel = view.FindViewById<ButtonsPanel>(Resource.Id.buttonsPanel);
            if (_buttonsPanel != null)
            {
                _buttonsPanel.PositiveButtonClick += OnPositiveButtonClick;
                _buttonsPanel.NegativeButtonClick += OnNegativeButtonClick;
            }
            // Sets the base class's default close-button result to Cancel, the same result the
            // negative button sets.
            CloseButtonDefaultViewResult = ViewResult.Cancel;

            _layoutUser = view.FindViewById<CustomTextInputLayout>(Resource.Id.txtUserLayout);
            _txtUser = view.FindViewById<EditText>(Resource.Id.txtUser);
            _layoutUser.Hint = Properties.Resources.LoginView_User;

            _layoutPassword = view.FindViewById<CustomTextInputLayout>(Resource.Id.txtPasswordLayout);
            _txtPassword = view.FindViewById<EditText>(Resource.Id.txtPassword);
            _layoutPassword.Hint = Properties.Resources.LoginView_Password;
            _layoutPassword.HintAnimationEnabled = true;
            // Scrolling is turned off and the input type is Password, so the field holds one
            // masked line.
            _txtPassword.VerticalScrollBarEnabled = false;
            _txtPassword.SetHorizontallyScrolling(false);
            _txtPassword.SetInputType(TextInputType.Password);
            // The name only pre-fills the field. UpdateViewProxy never reads this field back, so
            // edits to it do not reach the proxy.
            _txtUser.Text = UserName;
        }

        public override void OnDestroyView()
        {
            // Handlers are detached before the panel is disposed, so disposal does not leave the
            // fragment subscribed to its events.
            if (_buttonsPanel != null)
            {
                _buttonsPanel.PositiveButtonClick -= OnPositiveButtonClick;
                _buttonsPanel.NegativeButtonClick -= OnNegativeButtonClick;
                DisposeHelper.DisposeAndNullify(ref _buttonsPanel);
            }
            base.OnDestroyView();
        }

        public override void EndEditing()
        {
            base.EndEditing();
        }
        #endregion

        /// <summary>
        /// Only Password flows back to the proxy. It is null after the negative button and holds
        /// the typed text after the positive button.
        /// </summary>
        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);
            SyncPasswordViewProxy syncPasswordViewProxy = viewProxy as SyncPasswordViewProxy;
            if (syncPasswordViewProxy != null)
            {
                syncPasswordViewProxy.Password = Password;
            }
        }

        public string UserName { get; set; }
        public string Password { get; set; }

        private void OnNegativeButtonClick(object sender, EventArgs e)
        {
            Password = null;
            Result = ViewResult.Cancel;
        }

        private void OnPositiveButtonClick(object sender, EventArgs e)
        {
            // Base editing is ended before the field's text is read.
            EndEditing();
            Password = _txtPassword.Text;
            Result = ViewResult.OK;
        }
    }

    public class SyncPasswordViewProxy : PresentationViewProxy, ISyncPasswordView
    {
        /// <summary>
        /// The base constructor receives SyncPasswordActivity's type, which links this proxy to the
        /// activity that displays the prompt.
        /// </summary>
        public SyncPasswordViewProxy(): base(typeof(SyncPasswordActivity))
        {

        }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
