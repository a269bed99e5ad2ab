/*
 * Shows a non-cancelable progress dialog whose message survives fragment recreation. The message
 * comes from saved state first, then the MessageKey argument, then the common please-wait text,
 * and OnSaveInstanceState writes it back under the same key. UpdateMessage changes the text of the
 * live dialog, or only stores it when no dialog exists yet, so the stored text is used once the
 * dialog is created.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Newtonsoft.Json;
using Fenrovo.CompactFramework;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Properties;
using TCF = Fenrovo.CompactFramework;

namespace Fenrovo.CompactFramework.UI
{
	public class ProgressDialogFragment : Android.Support.V4.App.DialogFragment
	{
		static readonly ILog Log = LogManager.GetLogger(typeof(ProgressDialogFragment));

		public const string MessageKey = "Message";

		string _message;
		
		public override void OnCreate(Bundle savedInstanceState)
		{
			Log.Info($"OnCreate savedInstanceState={savedInstanceState}");

			base.OnCreate(savedInstanceState);

			// Controls whether this dialog can be dismissed. 
			Cancelable = false;
		}

		public override Dialog OnCreateDialog(Bundle savedInstanceState)
		{
			Log.Info($"OnCreateDialog savedInstanceState={savedInstanceState}");

			// Saved state wins over arguments, so a message changed by UpdateMessage before a
			// recreation is kept.
			if (savedInstanceState != null)
			{
				_message = savedInstanceState.GetString(MessageKey);
			}

			var arguments = Arguments;

			// Without arguments the base dialog is returned and no message is set.
			if (arguments != null)
			{
				if (_message == null)
				{
					_message = arguments.GetString(MessageKey);
				}

				var progressDialog = new ProgressDialog(Activity, UIHelper.DialogThemeResourceId);

				progressDialog.SetMessage(_message ?? TCF.UI.Properties.Resources.CommonTexts_PleaseWait);

				progressDialog.SetCanceledOnTouchOutside(false);

				return progressDialog;
			}

			return base.OnCreateDialog(savedInstanceState);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			Log.Info("OnSaveInstanceState");

			base.OnSaveInstanceState(outState);
			outState.PutString(MessageKey, _message);
		}

		/// <summary>
		/// Show commits the fragment transaction asynchronously, and this returns after a fixed 200
		/// ms delay rather than waiting for the dialog to appear.
		/// </summary>
		public async Task ShowAsync(Android.Support.V4.App.FragmentManager manager)
		{
			Show(manager, "progressdialog");
			await Task.Delay(200);
		}

		/// <summary>
		/// Passing null restores the default please-wait text.
		/// </summary>
		public void UpdateMessage(string message)
		{
			var progressDialog = Dialog as ProgressDialog;

			_message = message ?? TCF.UI.Properties.Resources.CommonTexts_PleaseWait;

			progressDialog?.SetMessage(_message);
		}
	}

}
