/*
 * Callback that is passed a drag state as an int.
 */
namespace Fenrovo.CompactFramework.UI.Layouts
{
    public interface IDragStateChangeListener
    {
        void OnDragStateChanged(int state);
    }
}
