using System;

namespace Fenrovo.CompactFramework.UI.Bindings
{
    /// <summary>
    /// Base of the bindings between a value and one widget (the target). Subclasses hook the
    /// widget's events in RegisterEvents, report edits through OnValueChanging/OnValueChanged and
    /// write values to the widget in OnUpdateTarget.
    /// </summary>
    public abstract class TargetBinding : ITargetBinding, IDisposable
    {
        protected TargetBinding(object target)
        {
            Target = target;
        }

        public object Target { get; }

        public abstract Type TargetType { get; }

        public event EventHandler<BindingValueChangingEventArgs> ValueChanging;
        public event EventHandler<BindingValueChangedEventArgs> ValueChanged;

        public abstract void RegisterEvents();

        public abstract void UnregisterEvents();

        public void UpdateTarget(object value)
        {
            OnUpdateTarget(value);
        }

        protected abstract void OnUpdateTarget(object value);

        protected virtual void OnValueChanging(BindingValueChangingEventArgs e)
        {
            ValueChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Reports the accepted value; isProposedValueChanged tells the listeners that a
        /// ValueChanging handler replaced the edited value, so they can show the replacement.
        /// </summary>
        protected virtual void OnValueChanged(object value, bool isProposedValueChanged)
        {
            ValueChanged?.Invoke(this, new BindingValueChangedEventArgs(value, isProposedValueChanged));
        }

        public void Dispose()
        {
            OnDispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void OnDispose(bool disposing)
        {
        }
    }
}
