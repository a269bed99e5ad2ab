/*
 * Tabbed list view with a nullable customer ID, a read-only selected filter ID, and a method that
 * fills the filter combo box from a caption and items.
 */
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Model.Common;

namespace Fenrovo.Taltedex.Presenters.Campaigns
{
    public interface ICampaignsView : IListView, ITabView
    {
        Nullable<int> CustomerID { get; set;  }
        Nullable<int> SelectedFilterID { get; }
        void SetFilterComboBox(string caption, IList<CustomAttributeListItem> items);
    }
}
