/*
 * Detail view contract keyed by a non-nullable selected fridge ID.
 */
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IFridgeInfoView : IDetailView
    {
        int SelectedFridgeID { get; set; }
    }
}
