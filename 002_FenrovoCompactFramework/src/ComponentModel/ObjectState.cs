namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// Where a record stands against its stored copy.
    /// </summary>
    public enum ObjectState
    {
        Unchanged,
        Added,
        Modified,
        Deleted
    }
}
