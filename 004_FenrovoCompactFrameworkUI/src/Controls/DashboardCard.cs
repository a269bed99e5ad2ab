using System.Collections.ObjectModel;
using System.Linq;

using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// One card of a Dashboard: the dashboard item it shows and the layout its view is inflated
    /// from.
    /// </summary>
    public class DashboardCard
    {
        public DashboardCard(DashboardItem dashboardItem, int layoutId)
        {
            DashboardItem = dashboardItem;
            LayoutId = layoutId;
        }

        public DashboardItem DashboardItem { get; }

        public string Name => DashboardItem.Name;

        public int LayoutId { get; }

        /// <summary>
        /// The card's view once the dashboard has inflated it.
        /// </summary>
        public Android.Views.View View { get; internal set; }
    }

    /// <summary>
    /// A card that opens a navigation item of the container when tapped.
    /// </summary>
    public class NavigationItemDashboardCard : DashboardCard
    {
        public NavigationItemDashboardCard(DashboardItem dashboardItem, NavigationItem navigationItem, int layoutId)
            : base(dashboardItem, layoutId)
        {
            NavigationItem = navigationItem;
        }

        public NavigationItem NavigationItem { get; }
    }

    /// <summary>
    /// The cards of a Dashboard in display order; the owner hears of every add and clear.
    /// </summary>
    public class DashboardCardCollection : Collection<DashboardCard>
    {
        private readonly Dashboard _owner;

        internal DashboardCardCollection(Dashboard owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The card with that name, or null.
        /// </summary>
        public DashboardCard this[string name] => Items.FirstOrDefault(x => x.Name == name);

        protected override void InsertItem(int index, DashboardCard item)
        {
            base.InsertItem(index, item);
            _owner.OnCardAdded(item);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _owner.OnCardsCleared();
        }
    }
}
