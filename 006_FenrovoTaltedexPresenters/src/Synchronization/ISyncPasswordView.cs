/*
 * View contract holding a settable user name and password for synchronization.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
    public interface ISyncPasswordView:IPresentationView
    {
        string UserName { get; set; }
        string Password { get; set; }
    }
}
