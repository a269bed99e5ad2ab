namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A row a list can tick.
    /// </summary>
    public interface ISelectableObject
    {
        bool Selected { get; set; }
    }
}
