/*
 * Stands in for the sync profiles view before its activity exists. It names SyncProfilesActivity
 * as the screen to open and carries the SingleProfile and ActivateAddMode flags that the activity
 * copies into fragment arguments, while every view call does nothing.
 */
using Android.OS;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Presenters.Synchronization;

namespace Fenrovo.Taltedex.Synchronization
{
    public class SyncProfilesViewProxy : PresentationViewProxy, ISyncProfilesView
    {
        public SyncProfilesViewProxy() : base(typeof(SyncProfilesActivity))
        {
        }

        public bool SingleProfile { get; set; }

        public bool ActivateAddMode { get; set; }

        void ISyncProfilesView.ShowProfileInfo(SyncProfileInfo syncProfile, SyncServerInfo syncServer)
        {
            return;
        }

        void ISyncProfilesView.UpdateEditMode(bool allowAdd, bool allowEdit, bool allowChangeProfile)
        {
            return;
        }

        public void ArrangeUrls()
        {
            return;
        }

        public void AddNewUrlField()
        {
            return;
        }

        /// <summary>
        /// These getters are never assigned, so they return null and zero.
        /// </summary>
        public SyncProfileInfo EditedSyncProfile { get; }

        public SyncServerInfo EditedSyncServer { get; }

        public int CountUrlFields { get; }
    }
}
