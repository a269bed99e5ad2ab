/*
 * Checks that DataListViewAdapter keeps its loaded rows in step with a BindingList's ListChanged
 * events: a removal, an insert or removal above an expanded row, a property change on an expanded
 * row without details, and a move. Each test wraps a list of Row items with a configurator,
 * changes the list, then reads the adapter back through GetItem or GetSelectedItems. Rows gives
 * each row one "Details" key, so an expanded row is followed by one detail row showing the same
 * item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.UI.Controls;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 004's list adapter (DataListViewAdapter over a binding list): the rows it keeps loaded
    /// follow the list's changes, as a list screen's selection and rows are read from them.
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

            // Only first stays loaded, and it is still selected.
            rows.Remove(last);
            Assert.Equal(new object[] { first }, adapter.GetSelectedItems());
        }

        [Fact]
        public void ARowAddedOrDeletedAboveAnExpandedRowLeavesThatRowExpanded()
        {
            Row added = new Row(), first = new Row(), second = new Row();
            var rows = new BindingList<Row> { first, second };
            var adapter = new DataListViewAdapter(new Rows(), rows);
            // Expanding index 0 puts its detail row at index 1, giving first, first, second before
            // the insert.
            adapter.ToggleExpandedState(0);

            rows.Insert(0, added);
            // The expanded row is followed by its detail row, which shows the same item.
            Assert.Equal(new object[] { added, first, first, second }, Enumerable.Range(0, adapter.ItemCount).Select(adapter.GetItem));
            rows.Remove(added);
            Assert.Equal(new object[] { first, first, second }, Enumerable.Range(0, adapter.ItemCount).Select(adapter.GetItem));
        }

        [Fact]
        public void AChangeOnAnExpandedRowWithoutDetailsLeavesItsRowsAsTheyAre()
        {
            Row first = new Row(), second = new Row();
            var rows = new BindingList<Row> { first, second };
            var adapter = new DataListViewAdapter(new NoDetails(), rows);
            // Attaching the adapter to a RecyclerView registers an observer, so the change
            // notifications the adapter raises are received as on a screen.
            new Android.Support.V7.Widget.RecyclerView(Android.App.Application.Context).SetAdapter(adapter);
            adapter.ToggleExpandedState(0);

            // PropertyChanged fires on an expanded row that added no detail row; the count must
            // stay at two.
            first.Change();
            Assert.Equal(new object[] { first, second }, Enumerable.Range(0, adapter.ItemCount).Select(adapter.GetItem));
        }

        [Fact]
        public void AMovedRowShowsInItsNewPlace()
        {
            Row first = new Row(), second = new Row(), third = new Row();
            var rows = new MovableRows { first, second, third };
            var adapter = new DataListViewAdapter(new Rows(), rows);

            // RemoveAt(0) leaves second, third; Insert(2, first) gives second, third, first.
            rows.Move(0, 2);

            Assert.Equal(new object[] { second, third, first }, Enumerable.Range(0, adapter.ItemCount).Select(adapter.GetItem));
        }

        private class MovableRows : BindingList<Row>
        {
            public void Move(int from, int to)
            {
                // With raising off, RemoveAt and Insert send no events, so the adapter sees one
                // ItemMoved with new index to and old index from.
                RaiseListChangedEvents = false;
                Row row = this[from];
                RemoveAt(from);
                Insert(to, row);
                RaiseListChangedEvents = true;
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemMoved, to, from));
            }
        }

        private class Row : ISelectableObject, INotifyPropertyChanged
        {
            public bool Selected { get; set; }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises a change for Selected without changing its value.
            /// </summary>
            public void Change() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Selected)));
        }

        private class Rows : TabularDataControlConfigurator
        {
            protected override IList<TabularDataRowInfo> ProvideListRowsInfo() => new TabularDataRowInfo[0];

            /// <summary>
            /// One detail row description under the key "Details", which GetExpandedRowsKeys
            /// returns for every row.
            /// </summary>
            protected override IDictionary<string, TabularDataRowInfo> ProvideListExpandedRowsInfo() => new Dictionary<string, TabularDataRowInfo> { { "Details", new TabularDataRowInfo(0, null) } };

            public override IList<string> GetExpandedRowsKeys(int rowIndex) => new[] { "Details" };
        }

        private class NoDetails : Rows
        {
            /// <summary>
            /// No keys, so an expanded row adds no detail row.
            /// </summary>
            public override IList<string> GetExpandedRowsKeys(int rowIndex) => null;
        }
    }
}
