/*
 * Navigates to an item and reports, by the item's name, whether that navigation has happened.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {
    public interface ISupportNavigation {

        Task TryNavigateToAsync(NavigationItem item);
        bool HasNavigatedTo(string itemName);

    }
}
