/*
 * Contract that supplies row data for a tabular control. It provides the row descriptions,
 * expanded-row descriptions keyed by string, and the mapping from a row index to its description.
 * It also provides the actions for each row, view holder creation, the selection mode and the
 * search text.
 */
using System.Collections.Generic;

using Android.Views;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public interface ITabularDataControlConfigurator
    {
        IList<TabularDataRowInfo> RowsInfo { get; }
        IDictionary<string, TabularDataRowInfo> ExpandedRowsInfo { get; }
        int GetRowInfoIndex(int rowIndex);
        IList<string> GetExpandedRowsKeys(int rowIndex);
        IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo);
        TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView);
        void Reset();
        Presentation.SelectionMode SelectionMode { get; set; }
        string SearchText { get; }
    }
}
