/*
 * Holds dashboard items and finds the presenter for each one. Items can be added one at a time or
 * as an array, cleared and refreshed. They can also be reloaded by name and navigated to by name.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IDashboardContainer {

        void AddDashboardItem(DashboardItem item);
        void AddDashboardItems(DashboardItem[] items);
        void ClearDashboardItems();

        void RefreshDashboard();

        Task ReloadDashboardItemsAsync(params string[] itemNames);
        Task HandleDashboardItemNavigationAsync(string itemName);

        IDashboardViewPresenter GetDashboardItemPresenter(DashboardItem item);
    }

}
