/*
 * Detail fragment for a single fridge, driven by FridgeInfoPresenter. It takes the fridge id from
 * its argument bundle and switches on the detail view's icons, including the default ones.
 */
using Android.OS;
using Android.Views;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  public class FridgeInfoFragment : DetailFragment<FridgeInfoPresenter>,
    IFridgeInfoView
  {
    public const string SelectedFridgeIDKey = "SelectedFridgeID";

    public int SelectedFridgeID { get; set; }

    protected override void InitializeWidgets(View view)
    {
      base.InitializeWidgets(view);

      // The icon settings are grouped between BeginInit and EndInit on the detail view.
      DetailView.BeginInit();
      DetailView.VisibleIcons = true;
      DetailView.ShowDefaultIcons = true;
      DetailView.EndInit();
    }

    protected override void InitializeFromArguments(Bundle args)
    {
      // Android's Bundle.GetInt returns 0 when the key is absent, so a missing id becomes 0.
      SelectedFridgeID = args.GetInt(SelectedFridgeIDKey);
    }
  }
}
