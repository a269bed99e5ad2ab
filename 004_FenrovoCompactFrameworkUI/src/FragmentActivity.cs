/*
 * Hosts a single presentation fragment of type TFragment in an activity. ConfigureActivity sets
 * the layout, finds or creates the fragment under its type name, and installs the toolbar as the
 * action bar when the layout has one. New fragments get arguments from the subclass's
 * CreateFragmentArguments, which receives the view proxy registered for this activity type. Back
 * presses go to the fragment, and the fragment's Title changes are copied to the activity title.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;

using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Runtime;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.UI.Properties;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI
{
	public abstract class FragmentActivity<TFragment> : BaseActivity, IFragmentWatcher where TFragment : Android.Support.V4.App.Fragment, Presentation.IPresentationView, new()
	{
        private Toolbar _toolbar = null;

		protected abstract Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy);

		protected override void ConfigureActivity(Bundle savedInstanceState)
		{
			base.ConfigureActivity(savedInstanceState);

			if (ActivityLayoutId > 0)
			{
				SetContentView(ActivityLayoutId);
			}

			// The fragment goes into contentFrame when a custom layout is set, and into the
			// window's content root otherwise. The type-name tag lets an existing instance be
			// found and reused.
			Fragment = UIHelper.FindOrCreateFragment<TFragment>(this, typeof(TFragment).Name, (ActivityLayoutId > 0) ? Resource.Id.contentFrame : Android.Resource.Id.Content, CreateFragmentInstance);
			
			_toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			if (_toolbar != null)
			{
                SetSupportActionBar(_toolbar);
            }
		}

		protected override void OnDestroy()
		{
			if (_toolbar != null)
			{
                DisposeHelper.DisposeAndNullify(ref _toolbar);
            }
			base.OnDestroy();
		}

		public override void OnBackPressed()
		{
			// Back is ignored while finishing or while the fragment is busy. Base is never called,
			// so the fragment alone decides what Back does.
			if (!IsFinishing && !Fragment.IsBusy)
			{
				Fragment.HandlePredefinedButtonAsync(BackButton);
			}
		}

		protected virtual int ActivityLayoutId => Resource.Layout.FragmentActivity;

		protected TFragment Fragment
		{
			get;
			private set;
		}

		protected TFragment CreateFragmentInstance()
		{
			ExecutionWatcher watcher = new ExecutionWatcher(Log);
			TFragment fragment = new TFragment();
			Bundle arguments = CreateFragmentArguments(PresentationViewProxyRepository.Instance.GetViewProxy(this.GetType()));
			// A null Bundle leaves the fragment without arguments.
			if (arguments != null)
			{
				fragment.Arguments = arguments;
			}
			return fragment;
		}

		public void NotifyFragmentPropertyChanged(Android.Support.V4.App.Fragment fragment, string propertyName)
		{
			// Only Title changes from the hosted fragment are acted on.
			if (Fragment == fragment)
			{
				if (propertyName == nameof(Presentation.IPresentationView.Title))
				{
					Title = ((Presentation.IPresentationView)fragment).Title;
				}
			}
		}

		private async void OnToolbarLongClick(object sender, View.LongClickEventArgs e)
		{
			try
			{
				// Logs the global reference table before and after reclaiming memory, with 500 ms
				// pauses. Because this is async void, failures are caught here.
				Log.Info("BEFORE GC.Collect()");
				RuntimeHelper.DumpGrefsTable();
				await Task.Delay(500);
				Device.Current.ReclaimMemory(true);
				await Task.Delay(500);
				Log.Info("AFTER GC.Collect()");
				RuntimeHelper.DumpGrefsTable();
			}
			catch
			{
				Log.Error("Error encountered when trying to dump grefs");
			}
		}
	}
}
