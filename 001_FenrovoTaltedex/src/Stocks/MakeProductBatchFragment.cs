/*
 * Shows the product batch detail screen for MakeProductBatchPresenter. It reads nothing from its
 * arguments, matching the empty bundle its activity supplies.
 */
using Android.OS;
using Android.Widget;
using Android.Views;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model.Stocks;
using Fenrovo.Taltedex.Presenters.Stocks;
using UIResources = Fenrovo.CompactFramework.Localization.ResourceHelper;
using PresentationResources = Fenrovo.Taltedex.Properties.Resources;

namespace Fenrovo.Taltedex.Stocks
{
    public class MakeProductBatchFragment : DetailFragment<MakeProductBatchPresenter>, IMakeProductBatchView
    {
        protected override void InitializeFromArguments(Bundle args)
        {
        }

        protected override void InitializeWidgets(View view)
        {
            // After the base setup, both icon settings on DetailView are grouped inside one
            // BeginInit/EndInit pair, turning on icons and default icons.
            base.InitializeWidgets(view);

            DetailView.BeginInit();
            DetailView.VisibleIcons = true;
            DetailView.ShowDefaultIcons = true;
            DetailView.EndInit();
        }
    }
}
