using Android.Support.V4.App;

namespace Fenrovo.CompactFramework.UI
{
    /// <summary>
    /// Fragment watcher. Useful for detect fragment state changes
    /// </summary>
    public interface IFragmentWatcher
    {
        /// <summary>
        /// Called with the fragment and the name of the property that changed.
        /// </summary>
        void NotifyFragmentPropertyChanged(Fragment fragment, string propertyName);
    }
}
