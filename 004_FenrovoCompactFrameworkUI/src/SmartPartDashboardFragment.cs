/*
 * Dashboard variant of the container fragment, whose content stub is inflated as a Dashboard of
 * cards built from DashboardItems. One card is created per item according to its Tag and the
 * layout id the subclass chooses, and navigation cards are tied to the matching drawer navigation
 * item. Card taps go through HandleDashboardItemNavigationAsync, which navigates one tap at a time
 * under the view lock. ReloadDashboardItemsAsync lets per-item presenters prepare data off the UI
 * thread before the dashboard refreshes.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
    public abstract class SmartPartDashboardFragment<P>:
        SmartPartContainerFragment<P>, 
        IDashboardContainer
        where P: class, ISmartPartContainerPresenter
    {
        private Dashboard _dashboard;

        protected override int ContentLayoutId => Resource.Layout.Dashboard;
        protected abstract int GetDashboardCardLayoutId(DashboardItem item);

        protected override void InitializeWidgets(Android.Views.View view)
        {
            base.InitializeWidgets(view);
            // Runs after base.InitializeWidgets, which finds the view stub that
            // InflateContentLayout needs. One column on phones, two otherwise.
            _dashboard = InflateContentLayout<Dashboard>();
            _dashboard.ColumnsCount = Convert.ToByte(IsRunningOnPhone ? 1 : 2);
            _dashboard.SetContainer(this);
        }

        public override void OnDestroyView()
        {
            DisposeHelper.DisposeAndNullify(ref _dashboard);
            base.OnDestroyView();
        }

        public void AddDashboardItem(DashboardItem item)
        {
            DashboardCard card = null;
            int layoutId = GetDashboardCardLayoutId(item);
            // A Tag that converts to true makes a navigation card. For example, Tag true with
            // layout id 0 gives a NavigationItemDashboardCard on the default layout, while Tag
            // null (false) with layout id 0 creates no card.
            if (Convert.ToBoolean(item.Tag))
            {
                // Searches all navigation groups by the item's name; the result is null when
                // nothing matches.
                NavigationItem navItem = GetNavigationItem(item.Name);

                if (layoutId == 0)
                {
                    layoutId = Resource.Layout.NavigationItemDashboardCard;
                }
                card = new NavigationItemDashboardCard(item, navItem, layoutId);
            }
            else if (layoutId > 0)
            {
                card = new DashboardCard(item, layoutId);
            }

            if (!(card is null))
            {
                CustomizeDashboardCard(card);
                _dashboard.Cards.Add(card);
            }
        }

        protected virtual void CustomizeDashboardCard(DashboardCard card)
        {
        }

        public void AddDashboardItems(DashboardItem[] items)
        {
            foreach (var item in items)
            {
                AddDashboardItem(item);
            }
        }

        public void ClearDashboardItems()
        {
            _dashboard.Cards.Clear();
            _dashboard.Rebind();
        }

        public void RefreshDashboard()
        {
            _dashboard.Refresh();
        }

        public async Task ReloadDashboardItemsAsync(params string[] itemNames)
        {
            if (!itemNames.IsNullOrEmpty())
            {
                var items = _dashboard.Cards
                    .Where(x => Array.IndexOf(itemNames, x.Name) != -1)
                    .Select(x => x.DashboardItem)
                    .ToArray();

                // Presenters prepare data on a thread-pool thread, and items with no presenter are
                // skipped. Card names must match exactly, and with no names given only the refresh
                // runs.
                await Task.Run(() =>
                {
                    foreach (var item in items)
                    {
                        GetDashboardItemPresenter(item)?.PrepareData();
                    }
                });
            }

            _dashboard.Refresh();
        }

        public async Task HandleDashboardItemNavigationAsync(string itemName)
        {
            // Takes the view lock (marking the view busy) so concurrent card taps navigate one at
            // a time; the lock is always released in finally.
            if (AquireLock(setBusy: true))
            {
                try
                {
                    // A card that is not a navigation card gives null here and the tap does
                    // nothing; when the lock is not acquired the tap is ignored.
                    var card = _dashboard.Cards[itemName] as NavigationItemDashboardCard;
                    if (!(card is null))
                    {
                        await Presenter.TryNavigateToAsync(card.NavigationItem);
                    }
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }

        /// <summary>
        /// The default returns null, so ReloadDashboardItemsAsync prepares nothing unless this is
        /// overridden.
        /// </summary>
        public virtual IDashboardViewPresenter GetDashboardItemPresenter(DashboardItem item)
        {
            return null;
        }
    }
}
