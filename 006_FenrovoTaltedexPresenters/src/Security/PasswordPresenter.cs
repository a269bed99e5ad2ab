/*
 * Runs the application password screen. Loading and rebinding show whether a password is in use
 * and allow clearing it only when password-based authentication is off. ChangePasswordAsync may
 * ask for a login first, then sends the trimmed entries to the configuration service and closes
 * the view with OK only if the service accepts them.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Services;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Security
{
	public class PasswordPresenter : ViewPresenter<IPasswordView>
	{
		private readonly IConfigurationService _configurationService;

		public PasswordPresenter(IConfigurationService configurationService)
		{
			_configurationService = configurationService;
		}

		public override void ConfigureView()
		{
			View.Title = Resources.PasswordView_Title;
			View.NeedsSavingConfirmation = false;
		}

		protected override Task OnLoadDataAsync()
		{
			View.UseApplicationPassword = _configurationService.NeedsAuthentication;
			// Clearing is allowed unless the PasswordBasedAuthentication setting is on; a missing
			// setting counts as off.
			View.AllowClearPassword(ApplicationContext.Current.GetSetting("PasswordBasedAuthentication", false) == false);
			return Task.CompletedTask;
		}

		public override void RebindData()
		{
			View.UseApplicationPassword = _configurationService.NeedsAuthentication;
			View.AllowClearPassword(ApplicationContext.Current.GetSetting("PasswordBasedAuthentication", false) == false);
		}

		public async Task ChangePasswordAsync()
		{
			// Turning off a password that is in use first needs a successful login; if the login
			// is cancelled, nothing is changed.
			if (_configurationService.NeedsAuthentication && (View.UseApplicationPassword == false))
			{
				ILoginView loginView = GetView<ILoginView>();
				ViewResult result = await View.DisplayPresentationViewAsync(loginView, PredefinedButtons.OK, PresentationMode.Modal);
				if (result != ViewResult.OK)
				{
					return;
				}
			}

			// Null entries are passed on as null; all others are trimmed of surrounding
			// whitespace.
			var serviceResult = _configurationService.UpdateApplicationPassword(View.UseApplicationPassword, View.OldPassword?.Trim(), View.NewPassword?.Trim(), View.ConfirmedPassword?.Trim());
			if (serviceResult.IsValid == false)
			{
				await View.ShowWarningAsync(serviceResult.Message);
				return;
			}

			View.Result = ViewResult.OK;
		}

		public override bool IsDataChanged()
		{
			// Reports changes in every case.
			return true;
		}

		public override Task<CompactFramework.ComponentModel.ValidationResult> ValidateDataAsync()
		{
			// When a password change is required, validation fails with the mandatory-change
			// message and the base checks are not run.
			return (View.RequestChangePassword ? Task.FromResult<CompactFramework.ComponentModel.ValidationResult>(new CompactFramework.ComponentModel.ValidationResult(false, Resources.Security_MandatoryChangePassword)) : base.ValidateDataAsync());
		}
	}
}
