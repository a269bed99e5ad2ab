/*
 * Two-way binding of a spinner's selected position as an int. Pushed values call SetSelection.
 * Selections made in the spinner go through OnValueChanging and, unless cancelled, on to
 * OnValueChanged. The first ItemSelected event the binding receives is dropped.
 */
using System;
using System.Linq;

using Android.Widget;

using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    public class SpinnerSelectionBinding : TargetBinding
    {
        /// <summary>
        /// This flag is set once and never reset, so only the first event in the binding's lifetime
        /// is skipped, even across UnregisterEvents and RegisterEvents.
        /// </summary>
        private bool _firstItemSelectionRaised;

        public SpinnerSelectionBinding(Spinner target)
            : base(target)
        {
        }

        protected Spinner View => Target as Spinner;
        public override Type TargetType => typeof(int);

        public override void RegisterEvents()
        {
            View.ItemSelected += OnSpinnerItemSelected;
        }

        public override void UnregisterEvents()
        {
            View.ItemSelected -= OnSpinnerItemSelected;
        }

        protected override void OnUpdateTarget(object value)
        {
            // Convert.ToInt32(null) returns 0, so a null value selects the first item.
            View.SetSelection(Convert.ToInt32(value));
        }

        private void OnSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Skip first event when selection is set programmatically from adapter
            if (!_firstItemSelectionRaised)
            {
                _firstItemSelectionRaised = true;
                return;
            }

            BindingValueChangingEventArgs args = new BindingValueChangingEventArgs(e.Position);
            OnValueChanging(args);
            if (!args.Cancel)
            {
                // The flag is always false, so a value replaced by a listener is never treated as
                // one to push back into the spinner.
                OnValueChanged(args.ProposedValue, false);
            }
        }
    }
}
