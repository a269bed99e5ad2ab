/*
 * Shows a date/time picker as a dialog fragment and lets callers await the user's choice as a
 * ViewResult. ShowAsync creates a pending task and shows the fragment. OnCreateDialog builds a
 * fresh picker whose ValueChanged handler keeps Value current. OnClick resolves the task from the
 * pressed button, and OnDismiss resolves any still-pending task as Cancel. The completion source
 * is nulled after each resolution, so each ShowAsync call gets exactly one result.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.Res;
using Android.Opengl;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.Taltedex.Synchronization
{
    internal class DateTimePickerDialog : DialogFragment, IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// Holds one pending result per ShowAsync call; it is null once resolved so later button or
        /// dismiss callbacks do not complete it twice.
        /// </summary>
        TaskCompletionSource<ViewResult> _taskCompletionSource;
        private DateTimePicker _dateTimePicker;

        public DateTime? Value { get; set; }
        public DateTimePickerStyle PickerStyle { get; set; }
        public string Title { get; set; }

        public Task<ViewResult> ShowAsync(FragmentManager manager)
        {
            // A new source per call means the dialog can be reused, as EditSyncTableFragment does,
            // with each show getting its own task.
            _taskCompletionSource = new TaskCompletionSource<ViewResult>();
            Show(manager, "DateTimePicker");
            return _taskCompletionSource.Task;
        }
        //
        //
        public override Android.App.Dialog OnCreateDialog(Android.OS.Bundle savedInstanceState)
        {
            // The dialog can be recreated on the same fragment instance, so the previous picker is
            // unhooked and disposed before a new one replaces it.
            if (_dateTimePicker != null)
            {
                _dateTimePicker.ValueChanged -= OnDateTimePicker_ValueChanged;
                _dateTimePicker.Dispose();
            }
            _dateTimePicker = new DateTimePicker(Activity);
            _dateTimePicker.PickerStyle = PickerStyle;
            _dateTimePicker.ValueChanged += OnDateTimePicker_ValueChanged;
            // A null Value leaves the picker at its own default.
            if ( Value != null)
            {
                _dateTimePicker.Value = Value.Value;
            }

            return new AlertDialog.Builder(Activity)
                .SetTitle(Title)
                .SetNegativeButton(Properties.Resources.CommonTexts_Cancel, this)
                .SetPositiveButton("OK", this)
                .SetView(_dateTimePicker)
                .Create();
        }
        //
        private void OnDateTimePicker_ValueChanged(object sender, EventArgs e)
        {
            Value = _dateTimePicker.Value;
        }
        //
        public override void OnDismiss(IDialogInterface dialog)
        {
            // The null-conditional covers dismissal after a button already resolved the task;
            // SetResult on a completed task would throw.
            _taskCompletionSource?.SetResult(ViewResult.Cancel);
            _taskCompletionSource = null;
            base.OnDismiss(dialog);
        }
        //
        public override void OnDestroy()
        {
            DisposeDateTimePicker();
            base.OnDestroy();
        }
        //
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Also called from OnDestroy; the helper nulls the field, so running it twice is
                // harmless.
                DisposeDateTimePicker();
            }
            base.Dispose(disposing);
        }

        private void DisposeDateTimePicker()
        {
            if (_dateTimePicker != null)
            {
                _dateTimePicker.ValueChanged -= OnDateTimePicker_ValueChanged;
                _dateTimePicker.Dispose();
                _dateTimePicker = null;
            }
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            var dialogButton = (DialogButtonType)which;
            switch (dialogButton)
            {
                case DialogButtonType.Neutral:
                    // Neutral maps to Cancel and Negative to No; callers such as
                    // EditSyncTableFragment treat both as "no value".
                    if (_taskCompletionSource.TrySetResult(ViewResult.Cancel))
                    {
                        _taskCompletionSource = null;
                    }
                    return;
                case DialogButtonType.Negative:
                    if (_taskCompletionSource.TrySetResult(ViewResult.No))
                    {
                        _taskCompletionSource = null;
                    }
                    return;
                case DialogButtonType.Positive:
                    // Value is copied from the picker before resolving, so the awaiting caller
                    // reads the final choice.
                    Value = _dateTimePicker.Value;
                    if (_taskCompletionSource.TrySetResult(ViewResult.Yes))
                    {
                        _taskCompletionSource = null;
                    }
                    return;
            }
        }
    }
}
