/*
 * Shows a presentation view and waits for its ViewResult. The longer overload adds predefined
 * buttons, a mode that defaults to Default, and an optional popover action.
 */
using System.Threading.Tasks;

namespace Fenrovo.CompactFramework.Presentation {

    public interface IPresentationViewInvoker {
        Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view);
        Task<ViewResult> DisplayPresentationViewAsync(IPresentationView view, PredefinedButtons buttons, PresentationMode mode = PresentationMode.Default, NavigationAction popoverAction = null);

    }

}
