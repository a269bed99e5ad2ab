namespace Fenrovo.CompactFramework.Funq
{
    /// <summary>
    /// How long a resolved instance is kept. Hierarchy and Container keep one instance in the
    /// container; None and Request build a new one on every Resolve.
    /// </summary>
    public enum ReuseScope
    {
        Hierarchy,
        Container,
        None,
        Request,
        Default = Hierarchy
    }
}
