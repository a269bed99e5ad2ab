/*
 * Checks that a view over a source BindingList keeps up with the source. An item inserted into the
 * source shows at its source position among the rows the filter keeps. The default sort replaces
 * an earlier property sort.
 */
using System.ComponentModel;
using System.Linq;
using Fenrovo.CompactFramework.ComponentModel;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 002's filtered view over a binding list, as a filtered list screen shows its rows.
    /// </summary>
    public class BindingListViewTests
    {
        [Fact]
        public void AnItemInsertedInTheMiddleOfAFilteredListShowsInItsPlace()
        {
            var source = new BindingList<string> { "apple", "berry", "avocado" };
            var view = new BindingListView<string>(source);
            view.ApplyFilter(new ExpressionFilterSpecification<string>(s => s.StartsWith("a")));

            // Source index 1 sits between "apple" and the filtered-out "berry", so the view shows
            // the new item second.
            source.Insert(1, "apricot");

            Assert.Equal(new[] { "apple", "apricot", "avocado" }, view.ToArray());
        }

        [Fact]
        public void ADefaultSortAfterADescendingPropertySortShowsTheItemsInAscendingOrder()
        {
            var source = new BindingList<string> { "pear", "fig", "banana" };
            var view = new BindingListView<string>(source);
            view.ApplySort(new PropertySortDescriptor("Length", SortDirection.Descending));

            // By Length descending the view reads banana, pear, fig; the default sort orders the
            // strings themselves, giving banana, fig, pear.
            view.ApplyDefaultSort();

            Assert.Equal(new[] { "banana", "fig", "pear" }, view.ToArray());
            Assert.Equal("banana", view[0]);
        }
    }
}
