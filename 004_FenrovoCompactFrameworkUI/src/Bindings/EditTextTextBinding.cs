using System;
using System.Linq;
using System.Threading.Tasks;

using Android.Text;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    /// <summary>
    /// Binds an EditText's text to a string value, reporting edits through the changing/changed
    /// events so listeners can defer, cancel or replace them.
    /// </summary>
    public class EditTextTextBinding : TargetBinding
    {
        private readonly TextBindingType _textBindingType;
        private string _previousText;

        public EditTextTextBinding(EditText target, TextBindingType textBindingType)
            : base(target)
        {
            _textBindingType = textBindingType;
        }

        protected EditText View => Target as EditText;
        public override Type TargetType => typeof(string);

        public override void RegisterEvents()
        {
            EditText editText = View;
            // FocusChange reports only when focus is lost, TextChanged on every keystroke; any
            // other binding type hooks no event and reports no edits.
            switch (_textBindingType)
            {
                case TextBindingType.FocusChange:
                    editText.FocusChange += OnEditTextFocusChange;
                    break;
                case TextBindingType.TextChanged:
                    editText.TextChanged += OnEditTextTextChanged;
                    break;
            }
        }

        public override void UnregisterEvents()
        {
            EditText editText = View;
            switch (_textBindingType)
            {
                case TextBindingType.FocusChange:
                    editText.FocusChange -= OnEditTextFocusChange;
                    break;
                case TextBindingType.TextChanged:
                    editText.TextChanged -= OnEditTextTextChanged;
                    break;
            }
        }

        protected override void OnUpdateTarget(object value)
        {
            // The same text is not set again: setting it raises TextChanged, whose value would be
            // written back here without end when the value shows as other text (0 shown as "").
            var text = Convert.ToString(value);
            if (View.Text != text)
            {
                View.Text = text;
            }
        }

        private async Task HandleTextBinding(string text)
        {
            // In TextChanged mode _previousText is never set, so it stays null and every text change
            // passes this check.
            if (String.Compare(_previousText, text, StringComparison.Ordinal) != 0)
            {
                BindingValueChangingEventArgs args = new BindingValueChangingEventArgs(text);
                OnValueChanging(args);
                // Listeners may defer the decision, so cancel and the proposed value are read only
                // after all deferrals finish.
                await args.WaitForDeferralsAsync();
                if (!args.Cancel)
                {
                    // The second argument is true when a listener replaced the typed text, so the
                    // target can be pushed the corrected value. A value of another type is compared
                    // with the text read as that type: "0." typed on the way to "0.65" is the
                    // number 0 as typed, not a replacement to write back into the field.
                    var proposed = args.ProposedValue;
                    OnValueChanged(proposed, proposed == null || proposed is string
                        ? !TypeHelper.AreEqual(text, Convert.ToString(proposed))
                        : !TypeHelper.AreEqual(TypeHelper.ConvertValue(text, proposed.GetType()), proposed));
                }
            }
        }

        private async void OnEditTextFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                // Remember the text on focus so leaving the field without an edit raises no
                // events.
                _previousText = View.Text;
            }
            else
            {
                await HandleTextBinding(View.Text);
            }
        }

        private async void OnEditTextTextChanged(object sender, TextChangedEventArgs e)
        {
            // Copy the changed characters into a string before the handler awaits.
            await HandleTextBinding(new string(e.Text.ToArray()));
        }
    }
}
