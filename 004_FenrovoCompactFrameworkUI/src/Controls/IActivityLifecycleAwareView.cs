/*
 * Contract for views that receive create, resume, pause and destroy calls, with the saved-state
 * Bundle passed on create.
 */
using Android.OS;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public interface IActivityLifecycleAwareView
    {
        void OnCreate(Bundle savedInstanceState);
        void OnResume();
        void OnPause();
        void OnDestroy();
    }
}
