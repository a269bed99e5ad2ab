using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    /// <summary>
    /// The presenter of a view made of navigation groups and items.
    /// </summary>
    public interface ISmartPartContainerPresenter : IViewPresenter {

        Task TryNavigateToAsync(NavigationItem item);

        bool HasNavigatedTo(string itemName);

    }

}
