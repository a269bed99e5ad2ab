/*
 * Point marker modes for charts, where None is 0.
 */
namespace Fenrovo.CompactFramework.UI.Charting {
    public enum PointMode {
        None,
        Circle,
        Square
    }
}
