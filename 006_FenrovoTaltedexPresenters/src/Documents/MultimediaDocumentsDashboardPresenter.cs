/*
 * Supplies a dashboard tile with the number of multimedia documents. PrepareData fetches the count
 * from the document manager and BindData writes it to the view, so PrepareData must run first or
 * the tile shows 0.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Presenters.Properties;

namespace Fenrovo.Taltedex.Presenters.Documents
{
    public class MultimediaDocumentsDashboardPresenter : DashboardViewPresenter
    {
        private readonly int? _customerId;
        private int _count;

        public MultimediaDocumentsDashboardPresenter(int? customerID)
        {
            _customerId = customerID;
        }

        public override void PrepareData()
        {
            base.PrepareData();
            // Passes only whether a customer id was given, not the id itself.
            _count = GetService<IDocumentManager>().GetMultimediaDocumentsCount(_customerId.HasValue);
        }

        public override void BindData()
        {
            base.BindData();

            ((INavigationItemDashboardView)View).SetInfo(Resources.CommonTexts_DocumentPlural, _count.ToString());
        }
    }
}
