using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    /// <summary>
    /// Presenter for the IR presence report view. Every lifecycle hook is a pass-through, and data
    /// loading completes immediately with no work.
    /// </summary>
    public class ReportsIRPresenter : ViewPresenter<IReportPresenceView>
    {
        public override void ConfigureView()
        {
        }

        public override void RebindData()
        {
        }

        protected override Task OnBeginLoadViewDataAsync()
        {
            return base.OnBeginLoadViewDataAsync();
        }

        protected override Task OnEndLoadViewDataAsync()
        {
            return base.OnEndLoadViewDataAsync();
        }

        protected override Task OnLoadDataAsync()
        {
            // Returns an already completed task, so the load step finishes at once.
            return Task.CompletedTask;
        }
    }
}
