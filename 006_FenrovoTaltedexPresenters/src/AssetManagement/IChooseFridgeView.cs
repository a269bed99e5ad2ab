/*
 * List view contract with nullable IDs for the selected fridge and for the fridge type.
 */
using System;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.Taltedex.Presenters.AssetManagement
{
    public interface IChooseFridgeView : IListView
    {
        Nullable<int> SelectedFridgeID { get; set; }
        Nullable<int> FridgeTypeID { get; set; }
    }
}
