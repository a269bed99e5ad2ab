namespace Fenrovo.CompactFramework.Collections
{
    /// <summary>
    /// An object that can copy itself together with everything it owns.
    /// </summary>
    public interface IDeepCloneable
    {
        object DeepClone();
    }

    public interface IDeepCloneable<T> : IDeepCloneable
    {
        new T DeepClone();
    }
}
