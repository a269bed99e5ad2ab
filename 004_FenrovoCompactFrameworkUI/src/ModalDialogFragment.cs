/*
 * Shows a non-cancelable, untitled dialog whose content is a child fragment built from a view
 * proxy. The proxy is looked up by the request code in the fragment's Arguments, and its ViewType
 * is instantiated by reflection. This happens only on first creation, so a recreated dialog keeps
 * whatever child the child fragment manager restores. On each resume, the window is sized to 90
 * percent of the display and centered.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Reflection;
using Fenrovo.CompactFramework.UI.Controls;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using Fragment = Android.Support.V4.App.Fragment;
using Point = Android.Graphics.Point;
using Window = Android.Views.Window;

namespace Fenrovo.CompactFramework.UI
{
    public class ModalDialogFragment : DialogFragment
    {
        #region Constants

        public const string PredefinedButtonsKey = "PredefinedButtons";
        public const string RequestCodeKey = "RequestCode";

        #endregion Constants

        #region Method overriding

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // With Cancelable false, neither the back button nor a touch outside dismisses the
            // dialog.
            Cancelable = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View rootView = Activity.LayoutInflater.Inflate(Resource.Layout.ModalDialogFragment, container, false);
            Bundle args = Arguments;
            // Skipped when restoring, since the child fragment manager re-adds the saved child,
            // and adding another would duplicate it.
            if (savedInstanceState == null)
            {
                // Arguments must hold RequestCodeKey, and the proxy's ViewType must be a Fragment,
                // otherwise the as cast yields null.
                var viewProxy = PresentationViewProxyRepository.Instance.GetViewProxy(args.GetInt(RequestCodeKey));
                var fragment = Reflect.CreateInstance(viewProxy.ViewType) as Fragment;
                // CommitNow adds the child synchronously, before the root view is returned.
                ChildFragmentManager.BeginTransaction()
                    .Add(Resource.Id.contentFrame, fragment)
                    .CommitNow();
            }
            return rootView;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog result = base.OnCreateDialog(savedInstanceState);
            // The no-title feature is requested on the dialog's window before it is returned to
            // the base.
            result.Window.RequestFeature(WindowFeatures.NoTitle);
            return result;
        }

        public override void OnResume()
        {
            Window window = Dialog.Window;
            Display display = window.WindowManager.DefaultDisplay;
            using (Point size = new Point())
            {
                display.GetSize(size);
                // For example, a 1080x1920 display gives a 972x1728 window; the casts truncate any
                // fraction.
                window.SetLayout((int)(size.X * 0.9), (int)(size.Y * 0.9));
                window.SetGravity(GravityFlags.Center);
            }
            base.OnResume();
        }

        #endregion Method overriding
    }
}
