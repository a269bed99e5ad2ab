/*
 * Connects a DocumentSeriesEditor to a binding as a string value. Source values are written into
 * the editor as text, and the editor's ValueChanged event goes back through OnValueChanging, where
 * a listener may cancel or replace the value, then through OnValueChanged. RegisterEvents must run
 * before editor edits reach the binding.
 */
using System;
using Fenrovo.CompactFramework.UI.Bindings;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business;

namespace Fenrovo.Taltedex.Receipts
{
    public class DocumentSeriesValueBinding : TargetBinding
    {
        public DocumentSeriesValueBinding(DocumentSeriesEditor target) : base(target)
        {
        }

        protected DocumentSeriesEditor View
        {
            get { return Target as DocumentSeriesEditor; }
        }

        public override Type TargetType
        {
            get { return typeof(string); }
        }

        public override void RegisterEvents()
        {
            View.ValueChanged += OnDocumentSeriesEditorValueChanged;
        }

        public override void UnregisterEvents()
        {
            View.ValueChanged -= OnDocumentSeriesEditorValueChanged;
        }

        protected override void OnUpdateTarget(object value)
        {
            // A null source value is shown as an empty string.
            View.SetValue(value?.ToString() ?? string.Empty, suppressEvents: false);
        }

        private void OnDocumentSeriesEditorValueChanged(object sender, EventArgs e)
        {
            BindingValueChangingEventArgs args = new BindingValueChangingEventArgs(View.Value);
            OnValueChanging(args);
            if (!args.Cancel)
            {
                // The flag is true only when a listener replaced the proposed value with one that
                // differs from the editor's value.
                OnValueChanged(args.ProposedValue, !TypeHelper.AreEqual(View.Value, args.ProposedValue));
            }
        }
    }
}
