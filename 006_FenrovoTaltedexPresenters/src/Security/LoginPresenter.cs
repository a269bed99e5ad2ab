/*
 * Shows a login view filled with the current employee's name and checks the typed password through
 * the configuration manager. A good password closes the view with an OK result; a wrong one leaves
 * it open with a message.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Security
{
    public class LoginPresenter : ViewPresenter<ILoginView>
    {
        private readonly IConfigurationManager _configurationManager;

        public LoginPresenter(IConfigurationManager configurationManager)
        {
            _configurationManager = configurationManager;
        }

        public override void ConfigureView()
        {
            View.Title = Resources.LoginView_Title;
        }

        protected override Task OnLoadDataAsync()
        {
            View.Login = ApplicationContext.Current.CurrentEmployeeInfo.Name;
            return Task.CompletedTask;
        }

        public override void RebindData()
        {
        }

        public async Task PerformLoginAsync()
        {
            // A success sets the result after the password-change flag, so the caller can read
            // both once the view closes.
            if (_configurationManager.VerifyPassword(View.Password))
            {
                // A blank or whitespace-only password asks for a password change only when the
                // "PasswordBasedAuthentication" setting is on. With "  " and the setting on, the
                // flag is true.
                View.RequestPasswordChange = string.IsNullOrEmpty(View.Password?.Trim())
                                             && ApplicationContext.Current.GetSetting("PasswordBasedAuthentication", false);
                View.Result = ViewResult.OK;
            }
            else
            {
                await View.ShowInfoAsync(Resources.LoginView_InvalidPassword);
            }
        }
    }
}
