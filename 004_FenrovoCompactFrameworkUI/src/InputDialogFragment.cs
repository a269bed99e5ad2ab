/*
 * Shows a non-cancelable text-input dialog and hands the result back as a Task<InputDialogResult>.
 * ShowAsync goes through Show, which creates a fresh completion source before the fragment is
 * shown. OnCreateDialog reads InputDialogOptions from JSON in the arguments and builds an
 * AlertDialog around a DetailTextItemView. OnResume then routes both buttons to OnClick, which
 * completes the task, hides the keyboard and dismisses the dialog itself.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Newtonsoft.Json;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI.Properties;

using Dialog = Android.App.Dialog;

namespace Fenrovo.CompactFramework.UI
{
    // https://stackoverflow.com/a/18548174
    public class InputDialogFragment : DialogFragment, View.IOnClickListener
    {
        #region Construction & Destruction

        #endregion

        #region Initialization

        /// <summary>
        /// Arguments key whose string value is the JSON of an InputDialogOptions; without arguments
        /// the base dialog is shown instead.
        /// </summary>
        public const String OptionsKey = "Options";

        #endregion

        #region Base vmembers

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Retain this fragment across configuration changes.
            RetainInstance = true;
            // Do not allow for cancelling. Touching outside dialog does not cause cancelling
            Cancelable = false;
        }

        public override void OnDestroyView()
        {
            // Handles https://code.google.com/p/android/issues/detail?id=17423
            Dialog dialog = Dialog;
            // Clearing the dismiss message keeps a retained fragment's dialog from being dismissed
            // when its view is destroyed during a configuration change.
            if (dialog != null && RetainInstance)
            {
                dialog.SetDismissMessage(null);
            }
            // The text view is created again in OnCreateDialog, so it can be disposed with each
            // view teardown.
            _textItemView?.Dispose();
            base.OnDestroyView();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var args = Arguments;
            if (args != null)
            {
                // With no arguments this branch is skipped: _options stays null and OnResume finds
                // no AlertDialog to wire up.
                _options = JsonHelper.DeserializeObject<InputDialogOptions>(args.GetString(OptionsKey));

                _textItemView = Activity
                    .LayoutInflater
                    .Inflate(Resource.Layout.DetailTextItem, null, false) as DetailTextItemView;
                // If the inflated layout is not a DetailTextItemView, the dialog is still built,
                // with no input view.
                if (_textItemView != null)
                {
                    _textItemView.Initialize(false);
                    _textItemView.IconWidget.SetVisible(false, withAnimation: true);
                    _textItemView.ButtonWidget.SetVisible(false, withAnimation: true);

                    // text field inputs
                    _textItemView.EditTextWidget.SetSelectAllOnFocus(true);
                    _textItemView.EditTextInputLayout.Hint = _options.Message;
                    // set helper text
                    if (!String.IsNullOrEmpty(_options.HelperText))
                    {
                        _textItemView.EditTextInputLayout.HelperText = _options.HelperText;
                        _textItemView.EditTextInputLayout.HelperTextEnabled = true;
                    }
                    // set input text
                    _textItemView.EditTextWidget.Text = _options.InputText;
                    // Valid till control has been initialized
                    _textItemView.EditTextWidget.SetInputType(_options.InputType);
                    // Number input also switches the edit widget to numeric input, on top of the
                    // input type.
                    if (_options.InputType == TextInputType.Number) _textItemView.EditTextWidget.SetNumericInput(true);
                }

                // Null button listeners only create the buttons; their clicks are handled through
                // OnClick, attached in OnResume.
                return new AlertDialog.Builder(Activity)
                    .SetCancelable(false)
                    .SetTitle(_options.Title)
                    .SetView(_textItemView)
                    .SetPositiveButton(Properties.Resources.CommonTexts_OK, (IDialogInterfaceOnClickListener)null)
                    .SetNegativeButton(Properties.Resources.CommonTexts_Cancel, (IDialogInterfaceOnClickListener)null)
                    .Create();
            }
            return base.OnCreateDialog(savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            if (Dialog is AlertDialog alertDialog)
            {
                // https://stackoverflow.com/a/17489341
                // Wire up the OnClickListener
                var positive = alertDialog.GetButton((int)DialogButtonType.Positive);
                // The button type is stored in Tag so the shared OnClick can tell the two buttons
                // apart.
                positive.Tag = (int)DialogButtonType.Positive;
                positive.SetOnClickListener(this);
                var negative = alertDialog.GetButton((int)DialogButtonType.Negative);
                negative.Tag = (int)DialogButtonType.Negative;
                negative.SetOnClickListener(this);

                // Show soft keyboard for the textbox
                _textItemView?.PostDelayed(() =>
                {
                    try
                    {
                        if (!_textItemView.EditTextWidget.HasFocus) _textItemView.RequestFocus();
                        Context.GetSystemService(Context.InputMethodService).JavaCast<InputMethodManager>()
                            .ShowSoftInput(_textItemView.EditTextWidget, ShowFlags.Implicit);
                    }
                    catch { }
                }, 100);
            }
        }

        public override void Show(FragmentManager manager, String tag)
        {
            // Each Show replaces the completion source, so a task from an earlier call never
            // receives this dialog's result.
            _completionSource = new TaskCompletionSource<InputDialogResult>();
            base.Show(manager, tag);
        }

        public Task<InputDialogResult> ShowAsync(FragmentManager manager)
        {
            // Uses a fixed fragment tag, "inputdialog", for every call.
            Show(manager, "inputdialog");
            return _completionSource.Task;
        }

        private void HideKeyboard()
        {
            Context.GetSystemService(Context.InputMethodService).JavaCast<InputMethodManager>()
                .HideSoftInputFromWindow(Dialog.Window.DecorView.RootView.WindowToken, HideSoftInputFlags.None);
        }

        #endregion
        #region View.IOnClickListener implementation

        public void OnClick(View v)
        {
            var actionButton = v as Button;
            if (actionButton?.Tag != null)
            {
                // Tag holds the int set in OnResume; buttons without a tag are ignored.
                var dialogButtonType = (DialogButtonType)(Convert.ToInt32(actionButton.Tag));
                switch (dialogButtonType)
                {
                    case DialogButtonType.Positive:
                        // TrySetResult means a second click before dismissal does not throw; OK
                        // returns the edited text.
                        _completionSource.TrySetResult(new InputDialogResult(ViewResult.OK, _textItemView.EditTextWidget.Text));
                        HideKeyboard();
                        Dialog.Dismiss();
                        break;
                    case DialogButtonType.Negative:
                        // Cancel returns the original InputText, not what the user typed.
                        _completionSource.TrySetResult(new InputDialogResult(ViewResult.Cancel, _options.InputText));
                        HideKeyboard();
                        Dialog.Dismiss();
                        break;
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Created in Show and completed once by OnClick.
        /// </summary>
        private TaskCompletionSource<InputDialogResult> _completionSource;
        private InputDialogOptions _options;
        private DetailTextItemView _textItemView;

        #endregion
    }
}
