namespace Fenrovo.CompactFramework.BusinessObjects
{
    /// <summary>
    /// A record with a numeric identifier.
    /// </summary>
    public interface IIdentityObject
    {
        int ID { get; }
    }

    /// <summary>
    /// A record whose identifier has type K.
    /// </summary>
    public interface IIdentityObject<K> : IIdentityObject
    {
        new K ID { get; }
    }
}
