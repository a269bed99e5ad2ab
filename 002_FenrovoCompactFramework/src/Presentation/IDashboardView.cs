/*
 * A dashboard tile view. It knows its parent view and its DashboardItem, and it takes a title,
 * description, icon name and action string. It binds its data and navigates asynchronously.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IDashboardView : IView {

        IPresentationView ParentView { get; }
        DashboardItem DashboardItem { get; }

        void SetTitle(string title);
        void SetDescription(string description);
        void SetIcon(string iconName);
        void SetAction(string action);

        void SetDataBinding();

        Task PerformNavigationAsync();

    }

}
