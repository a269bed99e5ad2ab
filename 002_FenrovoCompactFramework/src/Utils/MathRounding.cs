namespace Fenrovo.CompactFramework.Utils {

    /// <summary>
    /// Default is 0 and means normal rounding.
    /// </summary>
    public enum MathRounding {
        Default,
        Down,
        Up
    }
}
