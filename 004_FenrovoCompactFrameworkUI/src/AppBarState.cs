/*
 * Three states an app bar can be in: idle, expanded, collapsed.
 */
namespace Fenrovo.CompactFramework.UI
{
    public enum AppBarState { Idle, Expanded, Collapsed }
}
