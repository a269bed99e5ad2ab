using System.Collections.Generic;
using System.ComponentModel;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI.Controls;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 004's list adapter (DataListViewAdapter over a binding list): the rows it keeps loaded
    /// follow the list's removals, as a list screen's selection is read from them.
    /// </summary>
    public class ListAdapterTests
    {
        [Fact]
        public void ADeletedLastRowLeavesTheLoadedAndSelectedRows()
        {
            var first = new Row { Selected = true };
            var last = new Row { Selected = true };
            var rows = new BindingList<Row> { first, last };
            var adapter = new DataListViewAdapter(new Rows(), rows);
            Assert.Equal(new object[] { first, last }, adapter.GetSelectedItems());

            rows.Remove(last);
            Assert.Equal(new object[] { first }, adapter.GetSelectedItems());
        }

        private class Row : ISelectableObject
        {
            public bool Selected { get; set; }
        }

        private class Rows : TabularDataControlConfigurator
        {
            protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => new TabularDataRowInfo[0];
        }
    }
}
