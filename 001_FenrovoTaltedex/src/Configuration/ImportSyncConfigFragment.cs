/*
 * Reads the sync settings link that opened the activity and turns its path into a server URL
 * ending in sync.aspx. It then picks a profile and a user and hands all three to the presenter.
 * Any error is shown as a message, and the activity is finished afterwards in every case.
 */
#region Using directives

using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Fenrovo.Taltedex.Infrastructure;
using Fenrovo.Taltedex.Presenters.Configuration;

#endregion

namespace Fenrovo.Taltedex.Configuration {
/// <summary>
/// Representa un fragmento de la actividad ImportSyncConfigActivity
/// </summary>
public class ImportSyncConfigFragment : Fenrovo.CompactFramework.UI.BaseFragment<Fenrovo.Taltedex.Presenters.Configuration.ImportSyncConfigPresenter>,
	Fenrovo.Taltedex.Presenters.Configuration.IImportSyncConfigView
{
	public override void OnCreate(Bundle savedInstanceState) {
		this.Presenter = ((Fenrovo.Taltedex.Presenters.Configuration.IImportSyncConfigView)Bootstrapper.Instance.ImportSyncConfigView).Presenter as Fenrovo.Taltedex.Presenters.Configuration.ImportSyncConfigPresenter;

		base.OnCreate(savedInstanceState);
	}

	protected override Int32 FragmentLayoutId { get { return Resource.Layout.sync_config_modal; } }

	protected override void InitializeFromArguments(Android.OS.Bundle args) {
	}

	protected override async Task OnLoadData() {
		// Captured before any await, so the activity can still be finished even if the fragment
		// has lost it by the end.
		FragmentActivity instanceActivity = this.Activity;
		Android.Net.Uri intentUri = this.Activity.Intent.Data;

		if(intentUri != null) {
			try {
				if(intentUri.Host == "config") {
					// EncodedPath starts with a slash, so a path /a/b yields the prefix plus /a/b.
					// The checks below then append /sync.aspx, or only sync.aspx when the path
					// already ends in a slash.
					string serverUrl = "http:/" + intentUri.EncodedPath;

					if(!serverUrl.EndsWith("sync.aspx")) {
						if(!serverUrl.EndsWith("/"))
							serverUrl += "/";
						serverUrl += "sync.aspx";
					}

					string profile = intentUri.GetQueryParameter("server");
					string user = intentUri.GetQueryParameter("user");
					// Without a server query value, the profile is the last path segment, or the
					// segment before it when the path already ends in sync.aspx.
					if(string.IsNullOrEmpty(profile)) {
						if(intentUri.LastPathSegment == "sync.aspx")
							profile = intentUri.PathSegments[intentUri.PathSegments.Count - 2];
						else
							profile = intentUri.LastPathSegment;
					}

					await this.Presenter.UpdateSyncConfig(serverUrl, profile, user);
				}
			} catch(Exception exc) {
				await this.ShowErrorAsync(exc.Message);
			}
		}

		if(this.Activity != null)
			this.Activity.Finish();
		else
			instanceActivity.Finish();
	}

	protected override void InitializeWidgets(Android.Views.View view) {
	}

	public override void OnDestroyView() {
		this.Presenter = null;

		base.OnDestroyView();
	}
}
} // Fenrovo.Taltedex.Configuration
