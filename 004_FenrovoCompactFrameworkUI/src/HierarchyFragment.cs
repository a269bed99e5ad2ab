/*
 * Drives a selectable list of hierarchy entries on Android for a presenter of type P, with a popup
 * menu for switching between hierarchy levels. Selection state arrives in the fragment's Bundle
 * arguments and is copied to a view proxy when the base class hands one over. A row click passes
 * the tapped entry to the presenter. The "Hierarchy" navigation action builds the level popup once
 * and reuses it; picking a different level calls the presenter and disposes the popup, so the next
 * action rebuilds it with fresh checked states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.CompactFramework.UI
{
    public class HierarchyFragment<P> : ListFragment<P>, IHierarchyView
        where P : class, IHierarchyPresenter
    {
        private PopupMenu _levelsPopup;

        #region Construction & Destruction

        /// <summary>
        /// Closing through the close button reports Cancel unless other code changes this default.
        /// </summary>
        public HierarchyFragment() => CloseButtonDefaultViewResult = ViewResult.Cancel;

        #endregion

        #region Base members

        /// <summary>
        /// Keys are the property names through nameof, the same strings HierarchyViewProxy exposes
        /// as its *Key constants.
        /// </summary>
        protected override void InitializeFromArguments(Bundle args)
        {
            IncludeAllItem = args.GetBoolean(nameof(IncludeAllItem), false);
            // A Bundle int cannot be null, so Int32.MaxValue stands for "no selection": a missing
            // key or a stored MaxValue both give a null SelectedEntryID.
            var id = args.GetInt(nameof(SelectedEntryID), Int32.MaxValue);
            SelectedEntryID = id != Int32.MaxValue ? id : (int?)null;
            AllSelectionEntryIDs = args.GetIntArray(nameof(AllSelectionEntryIDs));
            SelectionParentIDs = args.GetIntArray(nameof(SelectionParentIDs));
            SelectionText = args.GetString(nameof(SelectionText));
            AllowAddNew = args.GetBoolean(nameof(AllowAddNew), false);
        }

        protected override void InitializeWidgets(View view)
        {
            base.InitializeWidgets(view);
            // Paired with the unsubscribe in OnDestroyView so a recreated view does not collect
            // duplicate handlers.
            ListView.RowClick += OnListViewRowClick;
        }

        /// <summary>
        /// Called by the BaseView to combine Rows and create single adapter for all visible rows
        /// </summary>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            return new[] {
                new TabularDataRowInfo(
                    Resource.Layout.DataListMultiTextInfoRow,
                    typeof(HierarchyEntryRowItemHolder),
                    (itemView) => new HierarchyEntryRowItemHolder(itemView)
                )
            };
        }

        protected override void UpdateViewProxy(IPresentationViewProxy viewProxy)
        {
            base.UpdateViewProxy(viewProxy);
            // We should provide useful data to proxy because its possible that it will
            // continue work simulating this view (for example, replacing Data field)
            var proxy = viewProxy as IHierarchyView;
            // Only the four selection values are copied; IncludeAllItem, AllowAddNew and
            // HierarchyInfo keep whatever the proxy already holds.
            if (proxy != null)
            {
                proxy.SelectedEntryID = SelectedEntryID;
                proxy.AllSelectionEntryIDs = AllSelectionEntryIDs;
                proxy.SelectionParentIDs = SelectionParentIDs;
                proxy.SelectionText = SelectionText;
            }
        }

        public override void OnDestroyView()
        {
            ListView.RowClick -= OnListViewRowClick;
            if (_levelsPopup != null)
            {
                // The handler is detached before disposal so the disposed popup holds no reference
                // back to this fragment.
                _levelsPopup.MenuItemClick -= _levelsPopup_MenuItemClick;
                Utils.DisposeHelper.DisposeAndNullify(ref _levelsPopup);
            }
            base.OnDestroyView();
        }

        public override async Task HandleNavigationActionAsync(NavigationAction action)
        {
            switch (action.Name)
            {
                case "Hierarchy":
                    // The popup is created lazily and reused until a level pick disposes it, so
                    // checked states are read from HierarchyInfo only when it is rebuilt.
                    if (_levelsPopup == null)
                    {
                        // Get View on which should be the popup and show it
                        var viewOfAction = Activity.FindViewById(action.GetHashCode());
                        // Create proper popup, insert options and react on click
                        _levelsPopup = new PopupMenu(Activity, viewOfAction);
                        for (int i = 0; i < HierarchyInfo.Levels.Count; i++)
                        {
                            var level = HierarchyInfo.Levels[i];
                            // Item IDs are level numbers and order is the list index; every item
                            // starts checked or not from level.Selected.
                            _levelsPopup.Menu.Add(0, (int)level.LevelNo, i, level.Name).SetCheckable(true).SetChecked(level.Selected);
                        }
                        _levelsPopup.MenuItemClick += _levelsPopup_MenuItemClick;
                        // Exclusive checkable group 0 makes the items behave like radio buttons,
                        // with at most one checked.
                        _levelsPopup.Menu.SetGroupCheckable(0, true, true);
                    }
                    _levelsPopup.Show();
                    // The returned task completes only after one animation duration, once the
                    // popup has had time to appear.
                    await UIHelper.AnimationDuration();
                    break;
                default:
                    await base.HandleNavigationActionAsync(action);
                    break;
            }
        }

        #endregion

        #region IHierarchyView implementation

        public HierarchyInfo HierarchyInfo { get; set; }

        public void ConfigureHierarchyEntries(HierarchyLevel level)
        {
            // ChildLevel is set on the holder type, so every row shares it. With three levels,
            // LevelNo 1 gives Levels[1], while LevelNo 3 gives null because 3 is not below Count;
            // a null level also gives null.
            HierarchyEntryRowItemHolder.ChildLevel = level != null && level.LevelNo < HierarchyInfo.Levels.Count
                ? HierarchyInfo.Levels[(int)level.LevelNo]
                : null;
        }

        #endregion

        #region ISelectionView implementation

        public bool IncludeAllItem { get; set; }
        public int? SelectedEntryID { get; set; }
        public int[] AllSelectionEntryIDs { get; set; }
        public int[] SelectionParentIDs { get; set; }
        public String SelectionText { get; set; }
        public bool AllowAddNew { get; set; }

        #endregion

        #region Private members

        /// <summary>
        /// Taps on rows that hold no HierarchyEntryRowItem are ignored; as an async void handler,
        /// any exception from the presenter is not returned to the caller.
        /// </summary>
        private async void OnListViewRowClick(object sender, RowClickEventArgs e)
        {
            var item = GetRowItem<HierarchyEntryRowItem>(e.RowIndex);
            if (item != null) await Presenter.HandleHierarchyEntrySelection(item);
        }

        // Hierarchy level selection
        private async void _levelsPopup_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
        {
            // Tapping the level that is already checked does nothing, and the popup object is kept
            // for reuse.
            if (!e.Item.IsChecked)
            {
                e.Item.SetChecked(true);
                // Item IDs are level numbers, so ItemId 1 maps to Levels[0] and ItemId 3 maps to
                // Levels[2].
                var level = HierarchyInfo.Levels[e.Item.ItemId - 1];
                await Presenter.SetCurrentHierarchyLevelAsync(level);
                // The popup is dropped only after the presenter has switched level, so the next
                // "Hierarchy" action rebuilds it with the new checked state.
                _levelsPopup.MenuItemClick -= _levelsPopup_MenuItemClick;
                Utils.DisposeHelper.DisposeAndNullify(ref _levelsPopup);
            }
        }

        #endregion
    }
}
