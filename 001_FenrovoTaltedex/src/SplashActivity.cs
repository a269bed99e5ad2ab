/*
 * Entry activity, started from the launcher or from a browsable view link, that shows the
 * bootstrapper's main view and then closes itself so it does not stay in the back stack.
 */
namespace Fenrovo.Taltedex
{
	using System;
	using System.Linq;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
	using Fenrovo.CompactFramework;
	using Fenrovo.CompactFramework.Presentation;
	using Fenrovo.CompactFramework.UI;
	using Fenrovo.Taltedex.Infrastructure;

    [IntentFilter(new[] { Intent.ActionView }, 
                          DataScheme = "hermesapp", 
						  DataHost = "launcher", 
                          Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    [Activity(MainLauncher = true, AlwaysRetainTaskState = true, Theme = "@style/Theme.Taltedex.SplashScreen")]
    public class SplashActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Not being the task root means the app's task already exists; a plain launcher start
            // then only brings that task forward.
            if (!IsTaskRoot)
            {
                // Check if the we are launching from the launcher
                Intent intent = this.Intent;

                if (intent.HasCategory(Intent.CategoryLauncher) &&
                    String.Compare(intent.Action, Intent.ActionMain, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    // Returning right after finishing is required, or the main view would be
                    // displayed a second time.
                    Finish();
                    return;
                } 
            }

            var mainView = Bootstrapper.Instance.MainView as MainViewProxy;
            this.DisplayPresentationViewProxy(mainView);
            Finish();
        }
	}
}
