using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel.Async;

namespace Fenrovo.CompactFramework.UI.Bindings {

    /// <summary>
    /// Raised before an edited value is taken. A handler may replace ProposedValue or cancel, also
    /// after an await when it holds a deferral.
    /// </summary>
    public class BindingValueChangingEventArgs : CancelEventArgs {

        private readonly DeferralManager _deferrals = new DeferralManager();

        public BindingValueChangingEventArgs(object proposedValue) {
            ProposedValue = proposedValue;
        }

        public object ProposedValue { get; set; }

        public IDisposable GetDeferral() {
            return _deferrals.DeferralSource.GetDeferral();
        }

        public Task WaitForDeferralsAsync() {
            return _deferrals.WaitForDeferralsAsync();
        }
    }

    /// <summary>
    /// Raised once an edited value was taken.
    /// </summary>
    public class BindingValueChangedEventArgs : EventArgs {

        public BindingValueChangedEventArgs(object newValue)
            : this(newValue, false) {
        }

        public BindingValueChangedEventArgs(object newValue, bool isProposedValueChanged) {
            NewValue = newValue;
            IsProposedValueChanged = isProposedValueChanged;
        }

        public object NewValue { get; private set; }

        /// <summary>
        /// True when a listener replaced the value that was typed, so the target must show the
        /// replacement.
        /// </summary>
        public bool IsProposedValueChanged { get; private set; }
    }
}
