/*
 * Detail form for a new uninstall request. It restores the fridge ID, selected customer ID and
 * AllowUpdate flag from the arguments that MakeNewUninstallRequestActivity wrote, and shows the
 * detail view with icons.
 */
using System;
using Android.Views;
using Android.Content;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.Presentation;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
    public class MakeNewUninstallRequestFragment : DetailFragment<MakeNewUninstallRequestPresenter>, IMakeNewUninstallRequestView
    {
        #region Constants

        public const String FridgeIDKey = "FridgeID";
        public const String SelectedCustomerIDKey = "SelectedCustomerID";

        #endregion
        #region Properties

        public Int32 FridgeID { get; set; }

        public Int32 SelectedCustomerID { get; set; }

        #endregion

        #region Methods

        protected override void InitializeFromArguments(Bundle args)
        {
            // A missing ID key reads as 0 through Bundle.GetInt.
            FridgeID = args.GetInt(FridgeIDKey);
            SelectedCustomerID = args.GetInt(SelectedCustomerIDKey);
            // Defaults to true if the key is absent; the activity writes this key every time it
            // builds the bundle.
            AllowUpdate = args.GetBoolean("AllowUpdate", true);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            DetailView.VisibleIcons = true;
            DetailView.ShowDefaultIcons = true;
        }

        #endregion
    }
}
