namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record that can be switched off without being deleted.
    /// </summary>
    public interface IStatusObject
    {
        bool IsActive { get; }
    }
}
