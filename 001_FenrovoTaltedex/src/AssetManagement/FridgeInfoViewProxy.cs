/*
 * View proxy implementing IFridgeInfoView: it holds the selected fridge id and hands
 * FridgeInfoActivity to DetailViewProxy as its activity type.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  public class FridgeInfoViewProxy : DetailViewProxy,
    IFridgeInfoView
  {
    public int SelectedFridgeID { get; set; }

    public FridgeInfoViewProxy()
      : base(typeof(FridgeInfoActivity))
    {
    }
  }
}
