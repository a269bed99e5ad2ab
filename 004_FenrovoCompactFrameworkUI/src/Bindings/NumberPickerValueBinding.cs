/*
 * Two-way binding between a decimal value and the NumberPicker control. Values pushed in are
 * converted with Convert.ToDecimal. Each ValueChanged from the picker goes through
 * OnValueChanging, where it can be cancelled or replaced, before OnValueChanged is raised.
 */
using System;

using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    public class NumberPickerValueBinding : TargetBinding
    {
        public NumberPickerValueBinding(NumberPicker target)
            : base(target)
        {
        }

        protected NumberPicker View => Target as NumberPicker;
        public override Type TargetType => typeof(decimal);

        public override void RegisterEvents()
        {
            View.ValueChanged += OnNumberPickerValueChanged;
        }

        public override void UnregisterEvents()
        {
            View.ValueChanged -= OnNumberPickerValueChanged;
        }

        protected override void OnUpdateTarget(object value)
        {
            View.Value = Convert.ToDecimal(value);
        }

        private void OnNumberPickerValueChanged(object sender, EventArgs e)
        {
            BindingValueChangingEventArgs args = new BindingValueChangingEventArgs(View.Value);
            OnValueChanging(args);
            if (!args.Cancel)
            {
                // The flag is true when a listener proposed a value other than the picker's. For
                // example, picker 5 and proposed 4 gives true, while an unchanged proposal of 5
                // gives false.
                OnValueChanged(args.ProposedValue, !TypeHelper.AreEqual(View.Value, args.ProposedValue));
            }
        }
    }
}
