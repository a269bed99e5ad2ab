using Android.Content.PM;
using Android.Views;

namespace Fenrovo.Taltedex.AssetManagement.Platform.UI
{
    /// <summary>
    /// Window settings the asset list screens give their [Activity] attribute: the keyboard mode
    /// of the base activity (hidden until asked for, the window panned over it) and no fixed
    /// orientation.
    /// </summary>
    public static class Constants
    {
        public const SoftInput DefaultSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan;

        public const ScreenOrientation DefaultOrientation = ScreenOrientation.Unspecified;
    }
}
