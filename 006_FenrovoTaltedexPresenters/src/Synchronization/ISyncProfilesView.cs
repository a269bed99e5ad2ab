/*
 * Contract a presenter uses to drive a sync profile editor: it shows profile and server data, sets
 * which kinds of edit are allowed, and reads the edited values back.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Presenters.Synchronization
{
	public interface ISyncProfilesView : IPresentationView
	{
		void ShowProfileInfo(SyncProfileInfo syncProfile, SyncServerInfo syncServer);
		void UpdateEditMode(bool allowAdd, bool allowEdit, bool allowChangeProfile);

		void AddNewUrlField();
		void ArrangeUrls();

		bool SingleProfile { get; set; }
		bool ActivateAddMode { get; set; }
		SyncProfileInfo EditedSyncProfile { get; }
		SyncServerInfo EditedSyncServer { get; }
		int CountUrlFields { get; }
	}
}
