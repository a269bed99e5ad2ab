/*
 * Callbacks for a SwipeRevealLayout: slide progress as a float offset, plus opened and closed
 * notifications.
 */
namespace Fenrovo.CompactFramework.UI.Layouts
{
    public interface ISwipeListener
    {
        void OnSlide(SwipeRevealLayout layout, float slideOffset);
        void OnOpened(SwipeRevealLayout layout);
        void OnClosed(SwipeRevealLayout layout);
    }
}
