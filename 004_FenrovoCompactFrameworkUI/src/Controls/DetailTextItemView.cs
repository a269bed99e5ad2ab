/*
 * A detail-list row that edits a DetailTextItem's text through an EditText inside a
 * CustomTextInputLayout, with an optional side button. ConfigureWidgets copies the owner's enabled
 * state, length limit, line count, input type and text into the editor, and UpdateWidgets
 * refreshes only the part tied to one changed property name. Edited text flows back to the owner
 * in OnEditorLostFocus, and only when the item has no DataMember. A Done, Go, Next, Search or Send
 * action, or Enter in a single-line editor, moves focus to the parent and hides the keyboard. The
 * floating hint is enabled only while the editor has focus or holds text.
 */
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI.Layouts;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailTextItemView : DetailItemView
    {
        #region Ctors

        protected DetailTextItemView(
            IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DetailTextItemView(Context context)
            : base(context)
        {
        }

        public DetailTextItemView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public DetailTextItemView(
            Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public DetailTextItemView(
            Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        #endregion

        #region Methods

        protected override void InitializeWidgets()
        {
            IconWidget = FindViewById<ImageView>(Resource.Id.detail_item_icon);
            ButtonWidget = FindViewById<ImageButton>(Resource.Id.detail_item_button);
            // There is no separate caption or error view: the caption goes into the input layout's
            // hint and errors are shown by EditTextInputLayout.
            CaptionWidget = null;
            ErrorWidget = null;
            EditTextInputLayout = FindViewById<CustomTextInputLayout>(Resource.Id.detail_item_editorLayout);
            EditTextWidget = FindViewById<EditText>(Resource.Id.detail_item_editor);
        }

        protected override void DestroyWidgets()
        {
            if (IconWidget != null)
            {
                IconWidget.ClearImageView();
                IconWidget.Dispose();
                IconWidget = null;
            }
            if (ButtonWidget != null)
            {
                ButtonWidget.Dispose();
                ButtonWidget = null;
            }
            if (EditTextWidget != null)
            {
                EditTextWidget.Dispose();
                EditTextWidget = null;
            }
            if (EditTextInputLayout != null)
            {
                EditTextInputLayout.Dispose();
                EditTextInputLayout = null;
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            // The three handlers dereference EditTextWidget and ButtonWidget directly, so both
            // must have been found by InitializeWidgets; UnregisterEvents removes the same three.
            EditTextWidget.EditorAction += OnEditTextWidgetEditorAction;
            EditTextWidget.FocusChange += OnEditTextWidgetFocusChange;
            ButtonWidget.Click += OnButtonWidgetClick;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            EditTextWidget.EditorAction -= OnEditTextWidgetEditorAction;
            EditTextWidget.FocusChange -= OnEditTextWidgetFocusChange;
            ButtonWidget.Click -= OnButtonWidgetClick;
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            EditTextWidget.Enabled = _owner.Enabled;
            // Select-all on focus follows Enabled, so a disabled field neither edits nor selects.
            EditTextWidget.SetSelectAllOnFocus(_owner.Enabled);
            TextViewCompat.SetTextAppearance(EditTextWidget, _owner.Parent.EditorTextAppearance);
            EditTextWidget.SetHorizontalAlignment(_owner.RecommendedTextAlignment);

            if (_owner is DetailTextItem item)
            {
                // A disabled row keeps its button when an editor command is named, so the command
                // can still run; with neither, it is hidden. The Enabled and EditorCommandName
                // cases in UpdateWidgets repeat this rule and must stay in step.
                ButtonWidget.SetVisible(_owner.Enabled || !string.IsNullOrEmpty(item.EditorCommandName));
                EditTextWidget.SetMaxLength(item.MaxLength);
                UpdateEditorCaption();
                EditTextWidget.VerticalScrollBarEnabled = item.Multiline;
                EditTextWidget.SetHorizontallyScrolling(false);
                EditTextWidget.SetLines(item.Multiline ? Math.Max(1, item.Lines) : 1);
                EditTextWidget.SetInputType(item.InputType, item.Multiline, item.PasswordInput);
                // Text takes precedence; only when it is null is the value formatted with
                // GetValueAsText.
                UpdateEditorText(item.Text ?? item.GetValueAsText());
            }
        }

        public override void UpdateWidgets(string propertyName)
        {
            base.UpdateWidgets(propertyName);
            if (!(_owner is DetailTextItem item))
                return;
            switch (propertyName)
            {
                // Text and Value both go through UpdateEditorText, which also re-evaluates whether
                // the hint is enabled.
                case nameof(item.Text):
                    UpdateEditorText(item.Text);
                    break;
                case nameof(item.Value):
                    UpdateEditorText(item.GetValueAsText());
                    break;
                case nameof(item.Caption):
                    UpdateEditorCaption();
                    break;
                case nameof(item.Enabled):
                    EditTextWidget.Enabled = item.Enabled;
                    EditTextWidget.SetSelectAllOnFocus(item.Enabled);
                    ButtonWidget.SetVisible(item.Enabled || !string.IsNullOrEmpty(item.EditorCommandName));
                    break;
                case nameof(item.ErrorMessage):
                    EditTextInputLayout.ErrorEnabled = !string.IsNullOrEmpty(item.ErrorMessage);
                    EditTextInputLayout.Error = item.ErrorMessage;
                    break;
                // Lines and Multiline share one case because the line count depends on both.
                case nameof(item.Lines):
                case nameof(item.Multiline):
                    EditTextWidget.VerticalScrollBarEnabled = item.Multiline;
                    EditTextWidget.SetLines(item.Multiline ? Math.Max(1, item.Lines) : 1);
                    break;
                case nameof(item.MaxLength):
                    EditTextWidget.SetMaxLength(item.MaxLength);
                    break;
                case nameof(item.InputType):
                    EditTextWidget.SetInputType(item.InputType, item.Multiline, item.PasswordInput);
                    break;
                case nameof(item.EditorImageName):
                    // An empty or null EditorImageName falls back to the ButtonEdit drawable.
                    if (!string.IsNullOrEmpty(item.EditorImageName))
                        ButtonWidget.SetImageDrawable(ImageHelper.GetDrawable(Android.App.Application.Context, item.EditorImageName));
                    else
                        ButtonWidget.SetImageResource(Resource.Drawable.ButtonEdit);
                    break;
                case nameof(item.EditorCommandName):
                    ButtonWidget.SetVisible(_owner.Enabled || !string.IsNullOrEmpty(item.EditorCommandName));
                    break;
            }
        }

        protected override void OnEditorLostFocus()
        {
            // Bound items, those with a DataMember, are not written here. An empty editor
            // overwrites Text only when Text currently has content: Text "abc" with an empty
            // editor becomes empty, while a null Text with an empty editor is left unassigned.
            if (string.IsNullOrEmpty(_owner.DataMember))
            {
                var text = EditTextWidget.Text;
                if (string.IsNullOrEmpty(text))
                {
                    if (!string.IsNullOrEmpty(_owner.Text))
                        _owner.Text = text;
                }
                else
                    _owner.Text = text;
            }
            // The base handling runs after the owner's Text has been updated.
            base.OnEditorLostFocus();
        }

        private void UpdateEditorText(string text)
        {
            EditTextWidget.Text = text;
            EditTextInputLayout.HintEnabled = !string.IsNullOrEmpty(text);
        }

        private void UpdateEditorCaption()
        {
            // Hinting is switched on just long enough to assign the caption and turn off the hint
            // animation, then restored, so a caption change does not alter whether the hint is
            // shown.
            bool hintHasAdded = EditTextInputLayout.HintEnabled;
            EditTextInputLayout.HintEnabled = true;
            EditTextInputLayout.Hint = _owner.BuildCaptionText();
            EditTextInputLayout.HintAnimationEnabled = false;
            EditTextInputLayout.HintEnabled = hintHasAdded;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Dividers align with the input layout's left edge; while the layout is null, before
        /// lookup or after DestroyWidgets, the default horizontal margin is used.
        /// </summary>
        public override int DividerMarginLeft => EditTextInputLayout?.Left ?? UIHelper.DetailViewHorizontalMargin;

        protected override View EditorWidget => EditTextWidget;

        public EditText EditTextWidget { get; protected set; }

        public CustomTextInputLayout EditTextInputLayout { get; protected set; }

        public ImageButton ButtonWidget { get; protected set; }

        #endregion

        #region Events

        private void OnEditTextWidgetEditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (!(sender is EditText senderWidget))
                return;
            // e.Event can be null when the action carries no key event, so it is checked before
            // KeyCode is read.
            bool pressedEnter = e.Event != null && e.Event.KeyCode == Keycode.Enter;
            if (pressedEnter ||
                e.ActionId == ImeAction.Done ||
                e.ActionId == ImeAction.Go ||
                e.ActionId == ImeAction.Next ||
                e.ActionId == ImeAction.Search ||
                e.ActionId == ImeAction.Send)
            {
                // In a multiline editor Enter is left unhandled so the EditText's default handling
                // keeps it; this cast assumes the owner is a DetailTextItem.
                if (pressedEnter && ((DetailTextItem)_owner).Multiline)
                {
                    e.Handled = false;
                    return;
                }
                // Moving focus to the parent takes it off the editor, so the focus-change handler
                // collapses the hint when the field is empty.
                _owner.Parent.RequestFocus();
                _owner.SetKeyboardVisible(false);
                e.Handled = true;
            }
        }

        private void OnEditTextWidgetFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
                EditTextInputLayout.HintEnabled = true;
            else
                EditTextInputLayout.HintEnabled = !string.IsNullOrEmpty(EditTextWidget.Text);
        }

        private void OnButtonWidgetClick(object sender, EventArgs e)
        {
            // When ExecuteEditorCommand returns false, the button falls back to focusing and
            // clicking the editor so the user can type directly.
            if (_owner is DetailTextItem item && !item.ExecuteEditorCommand())
            {
                EditTextWidget.RequestFocus();
                EditTextWidget.PerformClick();
            }
        }

        #endregion
    }
}
