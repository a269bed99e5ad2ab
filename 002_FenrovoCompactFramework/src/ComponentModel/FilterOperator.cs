namespace Fenrovo.CompactFramework.ComponentModel
{
    /// <summary>
    /// How a property filter compares the property value with its own value.
    /// </summary>
    public enum FilterOperator
    {
        Equals,
        NotEquals,
        GreaterThan,
        GreaterOrEqualThan,
        LessThan,
        LessOrEqualThan,
        Contains,
        StartsWith,
        EndsWith,
        ContainsIgnoreDiacritics,
        StartsWithIgnoreDiacritics,
        EndsWithIgnoreDiacritics,
        In,
        MatchMask,
        DoesNotMatchMask,
        IsNull,
        IsNotNull
    }
}
