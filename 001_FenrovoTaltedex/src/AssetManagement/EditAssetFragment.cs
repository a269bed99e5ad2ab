/*
 * Shows the asset editor as a detail view with icons visible and default icons shown; it takes no
 * values from its arguments.
 */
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
    public class EditAssetFragment : DetailFragment<EditAssetPresenter>, IEditAssetView
    {
        #region Methods

        /// <summary>
        /// Left empty because the activity sends an empty bundle, so there is nothing to read.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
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
