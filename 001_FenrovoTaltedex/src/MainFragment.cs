/*
 * Main dashboard screen. Card layouts come from DashboardLayoutResolver and card presenters from
 * the presenter's navigation configurator. The toolbar shows a logo background, with a title only
 * while the app bar is expanded. ShowQuickSupport launches a support app by package name if
 * installed, otherwise opens its store listing.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.CompactFramework.Utils;
using Android.Content.PM;
using Android.Content;
using System.Threading.Tasks;
using Android.Net;
using NavigationAction = Fenrovo.CompactFramework.Presentation.NavigationAction;

namespace Fenrovo.Taltedex
{
    public class MainFragment : SmartPartDashboardFragment<MainPresenter>, IMainView
    {
        protected override int DrawerHeaderLayoutId => Resource.Layout.AppHeaderLayout;

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            SetToolbarBackground(Resource.Drawable.Logo, Android.Widget.ImageView.ScaleType.CenterCrop, 384, GravityFlags.Center);
        }

        protected override void InitializeFromArguments(Bundle args)
        {
        }

        /// <summary>
        /// Rebuilds the navigation items through the presenter each time the fragment is
        /// resurrected.
        /// </summary>
        protected override async Task OnResurrect()
        {
            await Presenter.ReloadNavigationItems();
        }

        protected override int GetDashboardCardLayoutId(DashboardItem item)
        {
            return Singleton<DashboardLayoutResolver>.Instance.GetDashboardCardLayoutId(item);
        }

        public override IDashboardViewPresenter GetDashboardItemPresenter(DashboardItem item)
        {
            return Presenter.NavigationConfigurator.GetDashboardItemPresenter(item);
        }

        protected override void OnAppBarStateChanging(AppBarState state, int verticalOffset)
        {
            base.OnAppBarStateChanging(state, verticalOffset);

            // Only the expanded state shows the title; collapsed or any other state clears it.
            if (state == AppBarState.Expanded)
            {
                Title = "Taltedex";
                return;
            }
            Title = string.Empty;
        }

        public void SetBackgorundSplashVisible(bool visible)
        {
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. GetPackageInfo throws when the package
        /// is not installed; the catch turns that, or any other failure, into null, meaning not
        /// installed.
        /// </summary>
        public Task ShowQuickSupport()
        {
            var packageName = "com.teamviewer.quicksupport.market";

            PackageInfo packageInfo;
            try
            {
                packageInfo = Activity.PackageManager.GetPackageInfo(packageName, 0);
            }
            catch
            {
                packageInfo = null;
            }

            if (packageInfo != null)
            {
                var appIntent = Activity.PackageManager.GetLaunchIntentForPackage(packageName);
                // An installed package without a launcher activity has no launch intent, and then
                // nothing happens.
                if (appIntent != null)
                {
                    StartActivity(appIntent);
                }
            }
            else
            {
                try
                {
                    // SetPackage pins the market URI to the store app; if that app is missing,
                    // StartActivity throws ActivityNotFoundException.
                    var intent = new Intent(Intent.ActionView, Uri.Parse($"market://details?id={packageName}"));
                    intent.SetPackage("com.android.vending");
                    StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                    // Use fallback to Google Play Store, if user don't have Google Play Store
                    var intentUrl = new Intent(Intent.ActionView, Uri.Parse(($"https://play.google.com/store/apps/details?id={packageName}")));
                    StartActivity(intentUrl);
                }
            }
            return Task.CompletedTask;
        }
    }
}
