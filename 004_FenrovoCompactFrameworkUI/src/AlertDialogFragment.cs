/*
 * Shows a non-cancelable Android alert dialog described by the fragment's argument bundle and
 * returns the pressed button as a ViewResult through a Task. ShowAsync goes through Show, which
 * creates a new TaskCompletionSource before the fragment is shown. OnCreateDialog then builds the
 * buttons for the dialog type and records what the positive button returns. OnClick or the details
 * handler completes the task, and OnShow moves focus to an optional default button. Because the
 * instance is retained, the same pending task survives activity recreation.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Widget;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Dialog = Android.App.Dialog;
using R = Fenrovo.CompactFramework.UI.Properties.Resources;

namespace Fenrovo.CompactFramework.UI
{
    public class AlertDialogFragment : DialogFragment, IDialogInterfaceOnClickListener, IDialogInterfaceOnShowListener
    {
        /// <summary>
        /// Created anew in each Show; all completions use TrySetResult, so only the first button
        /// press decides the result.
        /// </summary>
        private TaskCompletionSource<ViewResult> _completionSource;
        /// <summary>
        /// Overwritten in OnCreateDialog for each dialog type; OnClick reads it for the positive
        /// button.
        /// </summary>
        private ViewResult _positiveResult = ViewResult.OK;
        /// <summary>
        /// Stays null unless the arguments carry DefaultButtonKey; OnShow does nothing while it is
        /// null.
        /// </summary>
        private PredefinedButtons? _defaultButton;

        #region Constants

        /// <summary>
        /// Keys read from Arguments in OnCreateDialog; DefaultButtonKey is optional.
        /// </summary>
        public const string DialogTypeKey = "DialogType";
        public const string TitleKey = "Title";
        public const string TextKey = "Text";
        public const string OptionsKey = "Options";
        public const string DefaultButtonKey = "DefaultButton";

        #endregion

        #region Dialog Types

        /// <summary>
        /// OnCreateDialog accepts values from 1 to 10; a value such as 6 passes that range check
        /// but matches no case, giving a dialog with only title and text.
        /// </summary>
        public const int InformationDialog = 1;
        public const int WarningDialog = 2;
        public const int ErrorDialog = 3;
        public const int YesNoDialog = 4;
        public const int YesNoCancelDialog = 5;
        public const int CustomizedDialog = 9;
        public const int ExceptionDialog = 10;

        #endregion

        #region DialogFragment implementation

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Retaining the instance keeps _completionSource alive across configuration changes,
            // so an awaiting caller still gets its result.
            RetainInstance = true;
            Cancelable = false;
        }

        public override void OnDestroyView()
        {
            var dialog = Dialog;

            // Clearing the dismiss message keeps the retained dialog from being dismissed as its
            // view is torn down during recreation.
            if (dialog is object && RetainInstance)
                dialog.SetDismissMessage(null);

            base.OnDestroyView();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var arguments = Arguments;
            // A missing bundle or key yields 0, which fails the range check and falls back to the
            // base dialog.
            var dialogType = arguments?.GetInt(DialogTypeKey) ?? 0;
            if (arguments is object && dialogType >= InformationDialog && dialogType <= ExceptionDialog)
            {
                AlertDialog.Builder builder;
                var title = arguments.GetString(TitleKey);
                var text = arguments.GetString(TextKey);

                builder = new AlertDialog.Builder(Activity)
                    .SetCancelable(false)
                    .SetTitle(title)
                    .SetMessage(text);

                switch (dialogType)
                {
                    case InformationDialog:
                    case WarningDialog:
                    case ErrorDialog:
                        // The positive button already returns the desired result
                        _positiveResult = ViewResult.OK;

                        builder = builder.SetPositiveButton(R.CommonTexts_OK, this);
                        break;

                    case YesNoDialog:
                    case YesNoCancelDialog:
                        // The positive button returns the "Yes" result
                        _positiveResult = ViewResult.Yes;

                        builder = builder.SetPositiveButton(R.CommonTexts_Yes, this)
                            .SetNegativeButton(R.CommonTexts_No, this);

                        if (dialogType == YesNoCancelDialog)
                            // The netural button returns "Canceled" result
                            builder = builder.SetNeutralButton(R.CommonTexts_Cancel, this);
                        break;

                    case CustomizedDialog:
                        // The options' title and message replace those from TitleKey and TextKey,
                        // and each button is added only when its label is non-empty.
                        var options = arguments.GetString(OptionsKey).DeserializeObject<AlertDialogOptions>();

                        // The positive button returns the result given by the options
                        _positiveResult = options.PositiveResult;

                        builder = builder.SetTitle(options.Title).SetMessage(options.Message);
                        if (!string.IsNullOrEmpty(options.PositiveButton))
                            builder = builder.SetPositiveButton(options.PositiveButton, this);
                        if (!string.IsNullOrEmpty(options.NegativeButton))
                            builder = builder.SetNegativeButton(options.NegativeButton, this);
                        if (!string.IsNullOrEmpty(options.NeutralButton))
                            builder = builder.SetNeutralButton(options.NeutralButton, this);
                        break;

                    case ExceptionDialog:
                        // The positive button already returns Ok result
                        _positiveResult = ViewResult.OK;

                        builder = builder.SetPositiveButton(R.CommonTexts_OK, this);

                        // Any error log available?
                        if (LogManager.IsListenerRegistered(typeof(IErrorLogListener)))
                            builder = builder.SetNegativeButton(R.CommonTexts_Details, ShowErrorLog);
                        break;
                }

                _defaultButton = null;

                var alertDialog = builder.Create();
                // The show listener is attached only when a default button was requested.
                if (arguments.ContainsKey(DefaultButtonKey))
                {
                    _defaultButton = (PredefinedButtons)arguments.GetInt(DefaultButtonKey);
                    alertDialog.SetOnShowListener(this);
                }

                return alertDialog;
            }

            return base.OnCreateDialog(arguments);
        }

        public override void Show(FragmentManager manager, string tag)
        {
            _completionSource = new TaskCompletionSource<ViewResult>();
            base.Show(manager, tag);
        }

        #endregion

        #region Internals

        private void ShowErrorLog(object sender, DialogClickEventArgs e)
        {
            if (LogManager.IsErrorLogAvailable)
            {
                var showLogIntent = new Intent(Intent.ActionView);
                var file = new Java.IO.File(LogManager.ErrorLogFilePath);
                // The file is exposed as a content URI under the authority
                // "<package>.fileprovider" so that another app can open it.
                var uri = FileProvider.GetUriForFile(Context, Context.PackageName + ".fileprovider", file);

                showLogIntent.SetDataAndType(uri, "text/plain");
                // GrantReadUriPermission lets the viewer read that URI; NewTask starts the viewer
                // in its own task.
                showLogIntent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewDocument | ActivityFlags.NewTask);
                // A failure to find or start a viewer is swallowed, so the dialog still completes
                // below.
                try
                {
                    StartActivity(showLogIntent);
                }
                catch (Exception)
                {
                    // Simply ignored, no more attempts
                }
            }

            // Return the Cancel result regardless of intent start even
            _completionSource.TrySetResult(ViewResult.Cancel);
        }

        #endregion

        #region Asynchronous interface

        public Task<ViewResult> ShowAsync(FragmentManager manager)
        {
            Show(manager, "alertdialog");
            return _completionSource.Task;
        }

        #endregion

        #region IDialogInterfaceOnClickListener implementations

        public void OnClick(IDialogInterface dialog, int which)
        {
            // The which argument holds Android's button constants. For example, on a YesNoCancel
            // dialog the positive button gives Yes, the negative gives No and the neutral gives
            // Cancel. On a customized dialog only the positive result comes from the options.
            switch ((DialogButtonType )which)
            {
                case DialogButtonType.Neutral:
                    _completionSource.TrySetResult(ViewResult.Cancel); // Neutral button is always Cancel
                    break;

                case DialogButtonType.Negative:
                    _completionSource.TrySetResult(ViewResult.No); // Negative button always means No
                    break;

                case DialogButtonType.Positive:
                    _completionSource.TrySetResult(_positiveResult);
                    break;
            }
        }

        #endregion

        #region IDialogInterfaceOnShowListener implementation

        public void OnShow(IDialogInterface dialog)
        {
            if (Dialog is AlertDialog alertDialog && _defaultButton.HasValue)
            {
                Button button = null;

                // Any other PredefinedButtons value leaves button null, so focus is not changed.
                switch (_defaultButton.Value)
                {
                    case PredefinedButtons.OK:
                        button = alertDialog.GetButton((int)DialogButtonType.Positive);
                        break;
                    case PredefinedButtons.Cancel:
                        button = alertDialog.GetButton((int)DialogButtonType.Neutral);
                        break;
                    case PredefinedButtons.No:
                        button = alertDialog.GetButton((int)DialogButtonType.Negative);
                        break;
                }

                if (button is object)
                {
                    // Focus in touch mode is granted only long enough for RequestFocus to take
                    // effect. It is then turned off so a later tap clicks the button at once
                    // instead of first moving focus to it.
                    button.Focusable = true;
                    button.FocusableInTouchMode = true;
                    button.RequestFocus();
                    button.FocusableInTouchMode = false;
                }
            }
        }

        #endregion
    }
}
