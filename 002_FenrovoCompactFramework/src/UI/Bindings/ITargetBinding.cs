/*
 * A binding to a UI target. Its event hooks are registered and unregistered, values are pushed in
 * through UpdateTarget, and changes are reported through two events.
 */
using System;

namespace Fenrovo.CompactFramework.UI.Bindings {

    public interface ITargetBinding : IBinding {
        void RegisterEvents();
        void UnregisterEvents();
        Type TargetType { get; }
        void UpdateTarget(object value);

        event EventHandler<BindingValueChangingEventArgs> ValueChanging;
        event EventHandler<BindingValueChangedEventArgs> ValueChanged;
    }
}
