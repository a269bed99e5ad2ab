/*
 * Keeps a CheckBox's checked state in step with a bound value. Values pushed in are converted to
 * bool and set on the box. A user toggle is raised as a cancellable changing event, and then as a
 * changed event unless it was cancelled.
 */
using Android.Widget;
using System;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    // Use 'CheckBox.Checked' property binding
    public class CheckBoxCheckedBinding : TargetBinding
    {
        public CheckBoxCheckedBinding(CheckBox target) : base(target)
        { }

        protected CheckBox View => Target as CheckBox;

        public override Type TargetType => typeof(bool);

        public override void RegisterEvents()
        {
            View.CheckedChange += OnCheckBoxCheckedChange;
        }

        public override void UnregisterEvents()
        {
            View.CheckedChange -= OnCheckBoxCheckedChange;
        }

        protected override void OnUpdateTarget(object value)
        {
            View.Checked = Convert.ToBoolean(value);
        }

        private void OnCheckBoxCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Handlers of the changing event may cancel it or replace the proposed value. The
            // second argument is true when the proposed value, as a bool, no longer matches the
            // state the box has just taken.
            var args = new BindingValueChangingEventArgs(e.IsChecked);
            OnValueChanging(args);
            if (!args.Cancel)
                OnValueChanged(args.ProposedValue, !TypeHelper.AreEqual(e.IsChecked, Convert.ToBoolean(args.ProposedValue)));
        }
    }
}
