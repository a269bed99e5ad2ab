/*
 * Proxy for the main view tied to MainActivity; both IMainView members do nothing, and
 * ShowQuickSupport returns an already completed task.
 */
using System.Threading.Tasks;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters;

namespace Fenrovo.Taltedex
{
    public class MainViewProxy : SmartPartDashboardViewProxy, IMainView
    {
        public MainViewProxy() : base(typeof(MainActivity))
        {
        }
        void IMainView.SetBackgorundSplashVisible(bool visible)
        {
        }

        public Task ShowQuickSupport()
        {
            return Task.CompletedTask;
        }
    }
}
