using Xunit;

namespace Fenrovo.Tests.Jobs
{
    /// <summary>
    /// Job 2: log in, change the password (the agent's own, which the app checks as the synced
    /// settings ask: PasswordBasedAuthentication).
    /// </summary>
    [Collection(AppCollection.Name)]
    public class LoginTests
    {
        private readonly AppFixture _app;

        public LoginTests(AppFixture app)
        {
            _app = app;
            _app.BackToMain();
        }

        [Fact]
        public void AWrongPasswordIsRefusedAndTheRightOneLogsIn()
        {
            _app.Restart();
            Assert.Equal("LoginActivity", _app.Activity);
            // The login names the agent of the synced database.
            Assert.Contains("[login_txtUser] AppCompatEditText \"Dario Vell\"", _app.Screen);

            // The toolbar's OK checks the password as the Login button does.
            _app.Do("menu " + AppFixture.Text("CommonTexts_OK"));
            Assert.Contains(AppFixture.Text("LoginView_InvalidPassword"), _app.Screen);
            _app.Do("click Button1");
            Assert.Equal("LoginActivity", _app.Activity);

            _app.Do("type login_txtPassword " + _app.LoginPassword + "x");
            _app.Do("click login_btnLogin");
            Assert.Contains(AppFixture.Text("LoginView_InvalidPassword"), _app.Screen);
            _app.Do("click Button1");
            Assert.Equal("LoginActivity", _app.Activity);

            _app.Do("type login_txtPassword " + _app.LoginPassword);
            _app.Do("click login_btnLogin");
            // Today is already open: the login leads straight to the dashboard.
            Assert.Equal("MainActivity", _app.Activity);
            Assert.Contains("dashboard_item_text", _app.Screen);
        }

        [Fact]
        public void ThePasswordChangesOnlyWhenTheOldOneIsRightAndTheNewOneIsConfirmedAndLongEnough()
        {
            string oldPassword = _app.LoginPassword;
            try
            {
                OpenSecurity();
                Assert.Contains(AppFixture.Text("ConfigurationService_IncorrectOldPassword"), Change(oldPassword + "x", "newpass1", "newpass1"));
                Assert.Contains(AppFixture.Text("ConfigurationService_PasswordMismatch"), Change(oldPassword, "newpass1", "newpass2"));
                Assert.Contains(AppFixture.Text("ConfigurationService_PasswordShort"), Change(oldPassword, "ab", "ab"));
                Assert.Equal("PasswordActivity", _app.Activity);

                Change(oldPassword, "newpass1", "newpass1");
                Assert.Equal("MainActivity", _app.Activity);
                _app.LoginPassword = "newpass1";

                // The next start takes the new password and no longer the old one.
                _app.Restart();
                _app.Do("type login_txtPassword " + oldPassword);
                _app.Do("click login_btnLogin");
                Assert.Contains(AppFixture.Text("LoginView_InvalidPassword"), _app.Screen);
                _app.Do("click Button1");
                _app.Do("type login_txtPassword newpass1");
                _app.Do("click login_btnLogin");
                Assert.Equal("MainActivity", _app.Activity);
            }
            finally
            {
                // The other tests log in with the agent's own password.
                if (_app.LoginPassword != oldPassword)
                {
                    _app.BackToMain();
                    OpenSecurity();
                    Change(_app.LoginPassword, oldPassword, oldPassword);
                    Assert.Equal("MainActivity", _app.Activity);
                    _app.LoginPassword = oldPassword;
                }
            }
        }

        private void OpenSecurity()
        {
            _app.Do("menu home");
            _app.Do("click Security");
            Assert.Equal("PasswordActivity", _app.Activity);
        }

        /// <summary>Types the three passwords and confirms; returns the screen, with the warning if any, and closes the warning.</summary>
        private string Change(string oldPassword, string newPassword, string confirmed)
        {
            _app.Do("type password_txtOldPassword " + oldPassword);
            _app.Do("type password_txtNewPassword " + newPassword);
            _app.Do("type password_txtConfirmPassword " + confirmed);
            _app.Do("click password_btnChangePassword");
            string screen = _app.Screen;
            if (screen.Contains("dialog: "))
                _app.Do("click Button1");
            return screen;
        }
    }
}
