/*
 * Ties ReportTotalPresenceInfo rows to an IReportTotalPresenceView through the list presenter
 * base; as written it sets nothing on the view, and both its connector and its row collection are
 * returned as null.
 */
namespace Fenrovo.Taltedex.Presenters.Questionnaires
{
    using CompactFramework.BusinessObjects;
    using CompactFramework.Presentation;
    using Business.Model.Questionnaires;

    public class ReportTotalPresencePresenter : ListPresenter<ReportTotalPresenceInfo, ReportTotalPresenceRowItem, IReportTotalPresenceView>
    {
        public ReportTotalPresencePresenter()
        {}

        public override void ConfigureView()
        {}

        protected override BusinessObjectConnector<ReportTotalPresenceInfo> CreateConnector()
        {
            return null;
        }

        protected override BusinessObjectCollection<ReportTotalPresenceRowItem> ProvideListItems()
        {
            return null;
        }
    }
}
