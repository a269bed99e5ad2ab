/*
 * Detail form for a new service request on a fridge. It reads the fridge ID and customer ID that
 * MakeNewServiceRequestActivity put into its arguments, and shows the detail view with icons.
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
    public class MakeNewServiceRequestFragment : DetailFragment<MakeNewServiceRequestPresenter>, IMakeNewServiceRequestView
    {
        #region Constants

        /// <summary>
        /// Keys shared with MakeNewServiceRequestActivity, which writes both values under them.
        /// </summary>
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
            // Bundle.GetInt returns 0 for a missing key, so an absent ID reads as 0 instead of
            // failing.
            FridgeID = args.GetInt(FridgeIDKey);
            SelectedCustomerID = args.GetInt(SelectedCustomerIDKey);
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
