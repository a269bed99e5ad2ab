/*
 * Supplies synchronization credentials as an authentication object plus its user.
 */
namespace Fenrovo.CompactFramework.Synchronization.Core.Security
{
    public interface ICredential
    {
        Authentication getAuth();
        User getUser();
    }
}
