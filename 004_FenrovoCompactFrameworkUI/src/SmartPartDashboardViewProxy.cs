/*
 * Proxy for a dashboard container view that extends the container proxy with IDashboardContainer.
 * Every dashboard member throws NotSupportedException, and the async ones throw synchronously
 * instead of returning a faulted task. The inherited navigation-group add and clear calls stay
 * no-ops.
 */
using System;
using System.Threading.Tasks;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.UI
{
    public class SmartPartDashboardViewProxy : SmartPartContainerViewProxy, IDashboardContainer
    {
        /// <summary>
        /// Passes the view type straight to the container proxy.
        /// </summary>
        public SmartPartDashboardViewProxy(Type viewType)
            : base(viewType)
        { }

        void IDashboardContainer.AddDashboardItem(DashboardItem item)
        {
            throw new NotSupportedException();
        }

        void IDashboardContainer.AddDashboardItems(DashboardItem[] items)
        {
            throw new NotSupportedException();
        }

        void IDashboardContainer.ClearDashboardItems()
        {
            throw new NotSupportedException();
        }

        void IDashboardContainer.RefreshDashboard()
        {
            throw new NotSupportedException();
        }

        Task IDashboardContainer.ReloadDashboardItemsAsync(params string[] itemNames)
        {
            throw new NotSupportedException();
        }

        Task IDashboardContainer.HandleDashboardItemNavigationAsync(string itemName)
        {
            throw new NotSupportedException();
        }

        IDashboardViewPresenter IDashboardContainer.GetDashboardItemPresenter(DashboardItem item)
        {
            throw new NotSupportedException();
        }
    }
}
