/*
 * A detail item for text entry whose editing options are properties that raise change
 * notifications and round-trip through DetailTextItemDescriptor. The options are length limit,
 * hint, multiline and line count, input type, password flag, and an editor image and command.
 * Option changes that affect the editor are forwarded to UpdateItemView. The bound value reaches
 * the view through an EditTextTextBinding, which can only be created once a DetailTextItemView
 * exists. Displayed text passes through GetTextFromValue, which blanks the empty-value marker, and
 * UpdateBindingTarget then switches the input layout's hint on or off from that text.
 */
using System;
using Fenrovo.CompactFramework.UI.Bindings;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailTextItem : DetailItem
    {
        /// <summary>
        /// -1 is the only negative value ever stored, because the setter maps every negative input
        /// to it.
        /// </summary>
        private int _maxLength = -1;
        private string _hint;
        private bool _multiline;
        /// <summary>
        /// A new item starts with one line; the descriptor constructor overwrites this value.
        /// </summary>
        private int _lines = 1;
        private TextInputType _inputType;
        private bool _passwordInput;
        private string _editorImageName;
        private string _editorCommandName;

        public const string MaxLengthProperty = "MaxLength";
        public const string HintProperty = "Hint";
        public const string MultilineProperty = "Multiline";
        public const string LinesProperty = "Lines";
        public const string InputTypeProperty = "InputType";
        public const string PasswordInputProperty = "PasswordInput";
        public const string EditorImageNameProperty = "EditorImageName";
        public const string EditorCommandNameProperty = "EditorCommandName";
        protected const int TextLineHeight = 40;

        public DetailTextItem()
        {
        }

        public DetailTextItem(DetailTextItemDescriptor descriptor) : base(descriptor)
        {
            // Assigned through the setters after base(descriptor), so MaxLength is normalized and
            // each value that differs from the field defaults raises its change notification.
            MaxLength = descriptor.MaxLength;
            Hint = descriptor.Hint;
            Multiline = descriptor.Multiline;
            Lines = descriptor.Lines;
            InputType = descriptor.InputType;
            PasswordInput = descriptor.PasswordInput;
            EditorImageName = descriptor.EditorImageName;
            EditorCommandName = descriptor.EditorCommandName;
        }

        public virtual int MaxLength
        {
            get { return _maxLength; }
            set
            {
                // For example, with _maxLength already -1, setting -5 becomes -1 and raises
                // nothing; setting 0 stores 0 and raises MaxLengthProperty.
                if (value < 0) value = -1;
                if (_maxLength != value)
                {
                    _maxLength = value;

                    OnPropertyChanged(MaxLengthProperty);
                }
            }
        }

        public string Hint
        {
            get { return _hint; }
            set
            {
                if (_hint != value)
                {
                    _hint = value;

                    OnPropertyChanged(HintProperty);
                }
            }
        }

        public virtual bool Multiline
        {
            get { return _multiline; }
            set
            {
                if (_multiline != value)
                {
                    _multiline = value;

                    OnPropertyChanged(MultilineProperty);
                }
            }
        }

        public virtual int Lines
        {
            get { return _lines; }
            set
            {
                if (_lines != value)
                {
                    _lines = value;

                    OnPropertyChanged(LinesProperty);
                }
            }
        }

        public virtual TextInputType InputType
        {
            get { return _inputType; }
            set
            {
                if (_inputType != value)
                {
                    _inputType = value;

                    OnPropertyChanged(InputTypeProperty);
                }
            }
        }

        public bool PasswordInput
        {
            get { return _passwordInput; }
            set
            {
                if (_passwordInput != value)
                {
                    _passwordInput = value;

                    OnPropertyChanged(PasswordInputProperty);
                }
            }
        }

        public string EditorImageName
        {
            get { return _editorImageName; }
            set
            {
                if (_editorImageName != value)
                {
                    _editorImageName = value;

                    OnPropertyChanged(EditorImageNameProperty);
                }
            }
        }

        public string EditorCommandName
        {
            get { return _editorCommandName; }
            set
            {
                if (_editorCommandName != value)
                {
                    _editorCommandName = value;

                    OnPropertyChanged(EditorCommandNameProperty);
                }
            }
        }

        public override int ItemLayoutId
        {
            get
            {
                return Resource.Layout.DetailTextItem;
            }
        }

        protected internal override string DefaultIconName
        {
            get
            {
                return "DetailTextItem";
            }
        }

        internal override HorizontalAlignment RecommendedTextAlignment
        {
            get
            {
                // An explicit alignment always wins: Right stays Right, while Default yields Left.
                if (TextAlignment != HorizontalAlignment.Default)
                    return TextAlignment;
                else
                    return HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// Returns null until the item view exists as a DetailTextItemView, so the binding can only
        /// be created after the view is inflated. The edit reaches the data source when the editor
        /// loses focus (EndEditing, the IME action), so a value shown through a display format
        /// ("30 days") is never read back from the editor's text.
        /// </summary>
        protected override ITargetBinding CreateBindingInstance()
        {
            var detItemView = ItemView as DetailTextItemView;

            if(detItemView != null)
            {
                return new EditTextTextBinding(detItemView.EditTextWidget, TextBindingType.FocusChange);
            }

            return null;
        }

        /// <summary>
        /// A bound value component that holds its "no value" marker (a custom attribute without a
        /// value keeps decimal.MinValue or int.MinValue) shows empty, as the numeric item shows it.
        /// </summary>
        protected override string GetTextFromValue(object value)
        {
            // Object.Equals also matches two nulls. A value that differs from the component's
            // current value is always formatted by the base, even if the component holds its
            // marker.
            if (BindedValueComponent != null && Object.Equals(BindedValueComponent.Value, value) && TypeHelper.IsEmptyValue(BindedValueComponent))
                return null;
            return base.GetTextFromValue(value);
        }

        protected override void UpdateBindingTarget(ITargetBinding binding, object value)
        {
            var detItemView = ItemView as DetailTextItemView;

            // The value is formatted once, and the same text is both pushed to the target and used
            // for the hint check below.
            var text = GetTextFromValue(value);

            base.UpdateBindingTarget(binding, text);

            if(detItemView != null)
            {
                // The hint is enabled only when there is text. A null from the empty-marker case
                // in GetTextFromValue, or an empty string, turns it off.
                detItemView.EditTextInputLayout.HintEnabled = !string.IsNullOrEmpty(text);
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Hint and PasswordInput are not in this list, so changing them raises the
            // notification without calling UpdateItemView here.
            if(propertyName == InputTypeProperty || 
                propertyName == LinesProperty || 
                propertyName == MultilineProperty || 
                propertyName == MaxLengthProperty ||
                propertyName == EditorImageNameProperty ||
                propertyName == EditorCommandNameProperty)
            {
                UpdateItemView(propertyName);
            }
        }

        protected override DetailItemDescriptor CreateDescriptorInstance()
        {
            // A descriptor of this type is what the casts in the two descriptor methods below need
            // to carry the text options.
            return new DetailTextItemDescriptor();
        }

        protected override void UpdateDescriptorProperties(DetailItemDescriptor descriptor)
        {
            base.UpdateDescriptorProperties(descriptor);

            // Other descriptor types get only the base properties.
            var txtItemDescr = descriptor as DetailTextItemDescriptor;
            if (txtItemDescr != null)
            {
                txtItemDescr.MaxLength = this.MaxLength;
                txtItemDescr.Hint = this.Hint;
                txtItemDescr.Multiline = this.Multiline;
                txtItemDescr.Lines = this.Lines;
                txtItemDescr.InputType = this.InputType;
                txtItemDescr.PasswordInput = this.PasswordInput;
                txtItemDescr.EditorImageName = this.EditorImageName;
                txtItemDescr.EditorCommandName = this.EditorCommandName;
            }
        }

        protected internal override void UpdateFromDescriptor(DetailItemDescriptor descriptor)
        {
            base.UpdateFromDescriptor(descriptor);

            var txtItemDescr = descriptor as DetailTextItemDescriptor;
            if (txtItemDescr != null)
            {
                // Same order as the constructor. The setters skip unchanged values, so reapplying
                // the same descriptor raises no notifications for them.
                this.MaxLength = txtItemDescr.MaxLength;
                this.Hint = txtItemDescr.Hint;
                this.Multiline = txtItemDescr.Multiline;
                this.Lines = txtItemDescr.Lines;
                this.InputType = txtItemDescr.InputType;
                this.PasswordInput = txtItemDescr.PasswordInput;
                this.EditorImageName = txtItemDescr.EditorImageName;
                this.EditorCommandName = txtItemDescr.EditorCommandName;
            }
        }

        protected internal override bool IsEditorFocusableByDefault
        {
            get
            {
                return true;
            }
        }

        protected override bool HasKeyboardInput
        {
            get
            {
                // A disabled item reports no keyboard input.
                return Enabled;
            }
        }

        /// <summary>
        /// True only for Number and Decimal input types.
        /// </summary>
        public bool HasNumericInput()
        {
            return InputType == TextInputType.Number || InputType == TextInputType.Decimal;
        }

        internal bool ExecuteEditorCommand()
        {
            // Returns whatever the parent reports for running EditorCommandName with this item's
            // DataMember.
            return Parent.TryExecuteCommand(EditorCommandName, DataMember);
        }
    }
}
