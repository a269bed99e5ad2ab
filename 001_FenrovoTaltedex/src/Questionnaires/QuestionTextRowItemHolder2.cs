/*
 * Binds a question row that is answered by typing into a text box. Text is saved whenever the box
 * loses focus, whether the user moves away, presses Next on the last box or EndEditing runs, and
 * the box is then rewritten from the stored response. When the box gains focus, the code keeps
 * requesting the soft keyboard until it shows. UpdateWidgetResponse enables the box only for
 * questions that are not read-only, and the optional edit button just moves focus into the box.
 */
using System;
using System.Timers;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class QuestionTextRowItemHolder2 : QuestionRowItemHolder
    {
        public QuestionTextRowItemHolder2(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionTextRowItemHolder2(View itemView, IQuestionOperation questionOperation, int answerClassID) : base(itemView, questionOperation, answerClassID)
        {
        }

        public EditText EditTextWidget { get; protected set; }
        public ImageButton EditButtonWidget { get; protected set; }

        /// <summary>
        /// The layout must contain the text box because its events are hooked without a check; the
        /// edit button may be absent.
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();
            EditTextWidget = ItemView.FindViewById<EditText>(Resource.Id.EditTextWidget);
            EditTextWidget.FocusChange += OnEditTextWidget_FocusChange;
            EditTextWidget.EditorAction += OnEditTextWidget_EditorAction;
            EditButtonWidget = ItemView.FindViewById<ImageButton>(Resource.Id.EditButtonWidget);
            if (EditButtonWidget != null)
            {
                EditButtonWidget.Click += OnEditButtonWidget_Click;
            }
        }

        /// <summary>
        /// Handlers are removed before each widget is disposed, and the null checks allow Dispose
        /// without a prior InitializeViews.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (EditTextWidget != null)
                {
                    EditTextWidget.FocusChange -= OnEditTextWidget_FocusChange;
                    EditTextWidget.EditorAction -= OnEditTextWidget_EditorAction;
                    EditTextWidget.Dispose();
                    EditTextWidget = null;
                }
                if (EditButtonWidget != null)
                {
                    EditButtonWidget.Click -= OnEditButtonWidget_Click;
                    EditButtonWidget.Dispose();
                    EditButtonWidget = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// If Next finds no other focusable view ahead, editing ends and the action is consumed.
        /// Otherwise Handled stays false, so the default focus move happens.
        /// </summary>
        private void OnEditTextWidget_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            e.Handled = false;
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Next)
            {
                View nextWidget = EditTextWidget.FocusSearch(FocusSearchDirection.Forward);

                if (Object.ReferenceEquals(nextWidget, EditTextWidget))
                {
                    EndEditing();

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Losing focus saves the text without a validation step, so any typed text is stored.
        /// </summary>
        private void OnEditTextWidget_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                SaveWidgetResponse();

                KeyboardHandler?.SetKeyboardVisible(false);
            }
            else
            {
                // when widget gets focus, it can be the case input is not yet open, ensure keyboard
                EnsureEditHasKeyboard();

                Android.Views.FocusFinder.Instance.FindNextFocus(EditTextWidget.Parent.Parent as ViewGroup, EditTextWidget, Android.Views.FocusSearchDirection.Down);
            }
        }

        private void OnEditButtonWidget_Click(object sender, System.EventArgs e)
        {
            EditTextWidget?.RequestFocus();
        }

        /// <summary>
        /// Saves the box text in the database format, then refreshes so the box shows the display
        /// form of the stored value.
        /// </summary>
        protected override void SaveWidgetResponse()
        {
            RowItem.SaveResponse(RowItem.FormatDbResponse(EditTextWidget.Text));
            UpdateWidgetResponse();
        }

        /// <summary>
        /// Enabled state and edit button visibility change only while the question operation is
        /// alive; the button is visible exactly when the box is enabled.
        /// </summary>
        protected override void UpdateWidgetResponse()
        {
            base.UpdateWidgetResponse();

            EditTextWidget.Text = RowItem.DisplayResponse;

            if (_questionOperation.TryGetTarget(out var question))
            {
                EditTextWidget.Enabled = !question.IsQuestionReadOnly(RowItem);

                EditButtonWidget.SetVisible(EditTextWidget.Enabled);
            }
        }

        /// <summary>
        /// Re-posts itself every 100 ms while the box has focus and the keyboard is hidden, and
        /// stops once either changes.
        /// </summary>
        private void EnsureEditHasKeyboard()
        {
            if (EditTextWidget != null &&
                KeyboardHandler != null &&
                EditTextWidget.HasFocus &&
                !KeyboardHandler.IsKeyboardVisible)
            {
                KeyboardHandler.SetKeyboardVisible(true);

                // some drivers may take a little time before keyboard really pops up, this polls on keyboard state in case it has not yet opened
                EditTextWidget.PostDelayed(EnsureEditHasKeyboard, 100);
            }
        }

        /// <summary>
        /// ClearFocus raises FocusChange with HasFocus false, so ending the edit saves the text.
        /// </summary>
        public override void EndEditing()
        {
            base.EndEditing();

            if (EditTextWidget.IsFocused)
            {
                EditTextWidget.ClearFocus();
            }
        }
    }
}
