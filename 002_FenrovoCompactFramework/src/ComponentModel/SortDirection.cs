namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// None means no sort. The short names are the ones some callers use for the same values.
    /// </summary>
    public enum SortDirection
    {
        None,
        Ascending,
        Descending,
        Unknown = None,
        Asc = Ascending,
        Ascendent = Ascending,
        Desc = Descending
    }
}
