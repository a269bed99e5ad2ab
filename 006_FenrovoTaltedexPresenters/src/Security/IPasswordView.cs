/*
 * Password view contract that exposes the old, new and confirmed passwords as read-only, plus mode
 * flags and a switch for allowing password clearing.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.Security
{
    public interface IPasswordView : IPresentationView
    {
        bool UseApplicationPassword { get; set; }
        bool RequestChangePassword { get; set; }

        void AllowClearPassword(bool allow);
        string OldPassword { get; }
        string NewPassword { get; }
        string ConfirmedPassword { get; }
    }
} 
