namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// None means no sort.
    /// </summary>
    public enum SortDirection
    {
        None,
        Ascending,
        Descending
    }
}
