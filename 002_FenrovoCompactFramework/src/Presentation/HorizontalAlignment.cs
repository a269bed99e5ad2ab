/*
 * Alignment choices. Default is 0, the value a zero-initialized field takes.
 */
namespace Fenrovo.CompactFramework.Presentation {

    public enum HorizontalAlignment {
        Default,
        Left,
        Center,
        Right
    }

}
