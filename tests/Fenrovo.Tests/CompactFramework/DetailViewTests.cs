using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Xunit;

namespace Fenrovo.Tests.CompactFramework
{
    /// <summary>
    /// Part 004's detail form (DetailView and its items), as a detail screen builds it from its
    /// presenter's descriptors.
    /// </summary>
    public class DetailViewTests
    {
        [Fact]
        public void ASectionDescribedCollapsedShowsOnlyItsHeader()
        {
            var view = new DetailView(Android.App.Application.Context);

            view.Items.Add(new DetailSeparatorItem(new DetailSeparatorItemDescriptor("Totals") { Collapsible = true, IsCollapsed = true }));
            view.Items.Add(new DetailLabelItem(new DetailItemDescriptor("Net")));

            Assert.Equal(1, view.GetAdapter().ItemCount);
            Assert.Equal("Totals", view.GetAdapter().GetItem(0).Caption);
        }
    }
}
