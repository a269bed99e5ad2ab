/*
 * View proxy implementing IFridgesView that names FridgesActivity as its activity.
 */
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.AssetManagement;

namespace Fenrovo.Taltedex.AssetManagement
{
  internal class FridgesViewProxy : DocumentsViewProxy, IFridgesView
  {
    public FridgesViewProxy()
      : base(typeof(FridgesActivity))
    {
    }
  }
}
