namespace Fenrovo.CompactFramework.Utils {

    /// <summary>
    /// Default is 0 and means normal rounding (to the nearest, halves away from zero); Down
    /// drops the extra digits, Up raises to the next value. The other names are the ones the
    /// callers use for the same three rules.
    /// </summary>
    public enum MathRounding {
        Default,
        Down,
        Up,
        Normal = Default,
        Nearest = Default,
        Closest = Default,
        AwayFromZero = Default,
        MidpointRounding = Default,
        ByPrecision = Default,
        Flooring = Down,
        Truncate = Down,
        Ceiling = Up
    }
}
