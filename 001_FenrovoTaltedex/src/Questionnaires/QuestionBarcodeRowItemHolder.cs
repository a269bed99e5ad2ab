/*
 * Binds one questionnaire row whose answer is typed into a text box or filled from a barcode scan.
 * InitializeViews looks up the widgets and hooks their events, and Dispose unhooks them. Typed
 * text is validated through the weakly held question operation when the box loses focus, then
 * saved or reverted. A scan takes the presenter's view lock, validates the scanned text and saves
 * it either through the text box or straight into the row item. UpdateWidgetResponse rewrites the
 * box from the stored response and sets whether it can be edited.
 */
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.Questionnaires;

namespace Fenrovo.Taltedex.Questionnaires
{
    internal class QuestionBarcodeRowItemHolder : QuestionRowItemHolder
    {
        ImageButton _barcodeButton;

        public QuestionBarcodeRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public QuestionBarcodeRowItemHolder(Android.Views.View itemView, IQuestionOperation questionOperation, int answerClassID) : base(itemView, questionOperation, answerClassID)
        {
        }

        public EditText EditTextWidget { get; protected set; }
        public ImageButton EditButtonWidget { get; protected set; }

        /// <summary>
        /// The text box and barcode button are used without null checks, so the row layout must
        /// contain both. The edit button may be missing, and its absence selects the quick edit
        /// branch in OnBarcodeButton_Click.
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
            _barcodeButton = ItemView.FindViewById<ImageButton>(Resource.Id.barcodeButton);
            _barcodeButton.Click += OnBarcodeButton_Click;
        }

        /// <summary>
        /// Each handler is removed before its widget is disposed so no further events reach this
        /// holder. The null checks let Dispose run even if InitializeViews never ran or Dispose
        /// runs twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_barcodeButton != null)
                {
                    _barcodeButton.Click -= OnBarcodeButton_Click;
                    _barcodeButton.Dispose();
                    _barcodeButton = null;
                }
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
        /// When Next is pressed and the forward focus search finds only this box, there is nowhere
        /// to move, so editing ends and the action is consumed. Otherwise Handled stays false and
        /// the default focus move happens.
        /// </summary>
        private void OnEditTextWidget_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            e.Handled = false;
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Next)
            {
                Android.Views.View nextWidget = EditTextWidget.FocusSearch(Android.Views.FocusSearchDirection.Forward);

                if (Object.ReferenceEquals(nextWidget, EditTextWidget))
                {
                    EndEditing();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// On losing focus, valid text is saved, while invalid text is discarded by rewriting the
        /// box from the stored response. If the operation has been collected, neither happens, but
        /// the keyboard is still hidden.
        /// </summary>
        private async void OnEditTextWidget_FocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
        {
            if (!e.HasFocus)
            {
                if (_questionOperation.TryGetTarget(out var operation))
                {
                    if (await operation.ValidateResponse(RowItem, EditTextWidget.Text))
                    {
                        SaveWidgetResponse();
                    }
                    else
                    {
                        UpdateWidgetResponse();
                    }
                }

                KeyboardHandler?.SetKeyboardVisible(false);
            }
            else
            {
                // when widget gets focus, it can be the case input is not yet open, ensure keyboard
                EnsureEditHasKeyboard();
            }
        }

        private void OnEditButtonWidget_Click(object sender, System.EventArgs e)
        {
            EditTextWidget?.RequestFocus();
        }

        /// <summary>
        /// Returns at once while the box is disabled, which UpdateWidgetResponse sets for read-only
        /// questions.
        /// </summary>
        private async void OnBarcodeButton_Click(object sender, System.EventArgs e)
        {
            if (!EditTextWidget.Enabled)
                return;

            if (_questionOperation.TryGetTarget(out var operation))
            {
                // The scan starts only if the operation is a view presenter and the view lock is taken (without
                // marking the view busy, as the scan waits on the user). The finally block releases the lock even if the scan or the validation
                // throws.
                if (operation is IViewPresenter viewPresenter && viewPresenter.AquireViewLock(setBusy: false))
                {
                    try
                    {
                        // Captured before the await so validation and saving use the item bound
                        // when the button was pressed, even if RowItem changes while the scan
                        // waits.
                        var rowItem = RowItem;
                        
                        var barcodeText = await operation.ScanBarcodeAsync();

                        // A null or empty scan result leaves the stored response untouched, and so
                        // does a result that fails validation.
                        if (!string.IsNullOrEmpty(barcodeText))
                        {
                            if (await operation.ValidateResponse(rowItem, barcodeText))
                            {
                                // Isolated edit
                                if (EditButtonWidget != null)
                                {
                                    EditTextWidget.Text = barcodeText;
                                    SaveWidgetResponse();
                                }
                                // Quick edit
                                else
                                {
                                    rowItem.SaveResponse(RowItem.FormatDbResponse(barcodeText));
                                    rowItem.Refetch();
                                }
                            }
                        }
                    }
                    finally
                    {
                        viewPresenter.ReleaseViewLock();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the box text in the database format, then refreshes so the box shows the display
        /// form of what was stored.
        /// </summary>
        protected override void SaveWidgetResponse()
        {
            RowItem.SaveResponse(RowItem.FormatDbResponse(EditTextWidget.Text));
            UpdateWidgetResponse();
        }

        /// <summary>
        /// The enabled state is updated only while the question operation is still alive, and the
        /// edit button is shown only when the box is enabled.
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
        /// Repeats every 100 ms while the box keeps focus and the keyboard is not yet visible, and
        /// stops once either condition fails.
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
        /// Clearing focus raises FocusChange with HasFocus false, which runs the validate-and-save
        /// path.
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
