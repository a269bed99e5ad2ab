/*
 * Lets any object expose a read-only name for display or lookup.
 */
namespace Fenrovo.CompactFramework.BusinessObjects
{
    public interface INamedObject
    {
        string Name { get; }
    }
}
