using System.Threading.Tasks;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Questionnaires.IR;

namespace Fenrovo.Taltedex.Presenters.Questionnaires.IR
{
    /// <summary>
    /// Presenter for the IR report list (IReportsIRView, rows ShareOfShelfInfoRowItem). Every
    /// lifecycle hook is a pass-through, and data loading completes immediately with no work, so
    /// the list stays empty.
    /// </summary>
    public class ReportsIRPresenter : ListPresenter<ShareOfShelfInfo, ShareOfShelfInfoRowItem, IReportsIRView>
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

        protected override BusinessObjectCollection<ShareOfShelfInfoRowItem> ProvideListItems()
        {
            // Nothing is loaded (the load step finishes at once), so the list is empty rather
            // than null.
            return new BusinessObjectCollection<ShareOfShelfInfoRowItem>(new System.Collections.Generic.List<ShareOfShelfInfoRowItem>());
        }
    }
}
