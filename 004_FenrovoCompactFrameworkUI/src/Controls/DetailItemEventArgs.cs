/*
 * Carries a DetailItem to event handlers and lets handlers take deferrals from a DeferralManager,
 * which the raising code can then await through WaitForDeferralsAsync before it goes on.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.ComponentModel.Async;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailItemEventArgs : EventArgs
    {
        private readonly DeferralManager _deferrals = new DeferralManager();

        public DetailItemEventArgs(DetailItem item)
        {
            Item = item;
        }

        public DetailItem Item { get; protected set; }

        public IDisposable GetDeferral()
        {
            return _deferrals.DeferralSource.GetDeferral();
        }

        internal Task WaitForDeferralsAsync()
        {
            return _deferrals.WaitForDeferralsAsync();
        }
    }
}
