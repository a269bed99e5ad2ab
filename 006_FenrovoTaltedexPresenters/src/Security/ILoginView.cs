/*
 * Login view contract. The password can only be read from the view.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Security
{
    public interface ILoginView:IPresentationView
    {
        string Login { get; set; }
        string Password { get; }
        bool RequestPasswordChange { get; set; }
    }
}
