/*
 * Horizontal alignment of a printed item; Left is 0, the default.
 */
namespace Fenrovo.Taltedex.Business.Model {
    public enum PrintItemAlign {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
