using System.Collections.Generic;
using Fenrovo.Taltedex.Business.Model.Common;
using Fenrovo.Taltedex.Presenters.Campaigns;

namespace Fenrovo.Taltedex.Campaigns
{
    public class CampaignsViewProxy : CompactFramework.UI.TabListViewProxy, ICampaignsView
    {
        public CampaignsViewProxy()
            : base(typeof(CampaignsActivity))
        { }

        public int? CustomerID { get; set; }
        public int? SelectedFilterID { get; set; }

        /// <summary>
        /// Does nothing here; the fragment's implementation sets up the spinner.
        /// </summary>
        public void SetFilterComboBox(string caption, IList<CustomAttributeListItem> dataSource)
        {
        }
    }
}
