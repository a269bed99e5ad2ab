/*
 * Drives a list view through a fixed stack of hierarchy levels numbered from 1, where the level
 * whose number equals the level count is the leaf. Loading starts at the leaf level. Picking a
 * non-leaf entry opens the next level narrowed to that entry, "Up" goes back one level, and
 * picking a leaf entry writes the selection to the view and closes it with OK. Descendants supply
 * each level's entries and the parent lookup, while SetCurrentHierarchyLevel keeps the view's
 * title, buttons and selection mode in step with CurrentLevel. The per-level cache of selected IDs
 * lasts until data is unloaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.Presentation
{
  public abstract class HierarchyPresenter<V> : 
    ListPresenter<HierarchyEntry, HierarchyEntryRowItem, V>,
    IHierarchyPresenter 
    where V: class, IHierarchyView
  {
    /// <summary>
    /// Returns the entries of the current hierarchy level
    /// Must be implemented in descendants
    /// </summary>
    protected abstract List<HierarchyEntry> GetCurrentLevelEntries();

    /// <summary>
    /// Returns the parent of the entry with the given ID.
    /// Must be implemented in descendants
    /// </summary>
    /// <param name="entryID">ID of the hierarchy entry to get the parent for</param>
    /// <param name="levelNo">Level of the hierarchy entry</param>
    protected abstract int? GetParentEntryID(int entryID, byte levelNo);

    /// <summary>
    /// The Add and Up actions start hidden; SetCurrentHierarchyLevel shows each of them only where
    /// it applies.
    /// </summary>
    public override void ConfigureView()
    {
      View.AddNavigationActions(new[] {
        new NavigationAction("Add", null, null, "Add") { AlwaysShown = true, Visible = false },
        new NavigationAction("Up", null, null, "Up") { AlwaysShown = true, Visible = false },
        new NavigationAction("Hierarchy", null, null, "Hierarchy") { AlwaysShown = true }
      });
      View.SetSearchMode(SearchMode.Simple);
    }

    /// <summary>
    /// Loading always opens on the last (leaf) level. The parent IDs are read from the view only
    /// after SetCurrentHierarchyLevel, because that call resets them to null.
    /// </summary>
    protected override System.Threading.Tasks.Task OnBeginLoadViewDataAsync()
    {
      var hierarchyInfo = View.HierarchyInfo;
      if (hierarchyInfo != null)
        SetCurrentHierarchyLevel(hierarchyInfo.Levels[hierarchyInfo.Levels.Count - 1], null);
      CurrentParentIDs = View.SelectionParentIDs;

      return System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>
    /// Builds the rows of the current level and marks the current selection. On the leaf level that
    /// is the view's selected ID itself; on higher levels it is that entry's ancestor, resolved
    /// through GetSelectedEntryID.
    /// </summary>
    protected override BusinessObjectCollection<HierarchyEntryRowItem> ProvideListItems()
    {
      var currentEntries = GetCurrentLevelEntries();
      var isLeaf = IsLeafLevelSelected;
      var coll = CreateBusinessObjectCollection(
        currentEntries,
        x => new HierarchyEntryRowItem(x) {IsLeaf = isLeaf}
      );

      if (View.IncludeAllItem)
      {
        // The all-item row has ID 0 and is labelled with the parent entry the current level was
        // opened from.
        var allRow = coll.GetByID(0);
        if (allRow != null)
          allRow.BusinessObject.ParentInfo = SelectionParentInfo;
      }
      if (View.SelectedEntryID.HasValue)
      {
        if (isLeaf)
        { // ha lista végén vagyunk, a kiválasztott elem a kiválasztott
          var selected = coll.GetByID(View.SelectedEntryID.Value);
          if (selected != null)
          { // a kiválasztottat bejelöljük
            // The leaf ID and its parent's ID are recorded only on the first pass, so the cache
            // that GetSelectedEntryID walks upward stays tied to the original selection. Example:
            // on leaf level 3, selected entry 42 with ParentID 7 stores {3: 42, 2: 7}.
            if (!_selectedEntryIDs.ContainsKey(CurrentLevel.LevelNo))
            {
              _selectedEntryIDs.Add(CurrentLevel.LevelNo, selected.ID);
              if (CurrentLevel.LevelNo > 0)
              {
                var parentLevel = Convert.ToByte(CurrentLevel.LevelNo-1);
                if(!_selectedEntryIDs.ContainsKey(parentLevel))
                  _selectedEntryIDs.Add(parentLevel, selected.ParentID);
              }
            }
            selected.Selected = true;
          }
        } else {
          var parentEntryID = GetSelectedEntryID(CurrentLevel.LevelNo);
          if (parentEntryID.HasValue)
          {
            var parent = coll.GetByID(parentEntryID.Value);
            if(parent!=null)
              parent.Selected = true;
          }
        }
      }
      // sorrend
      if (View.IncludeAllItem)
        coll.ApplySort(new HierarchyEntryRowItem.DefaultComparer());
      else
        coll.ApplySort(new PropertySortDescriptor("Name", SortDirection.Ascending));

      return coll;
    }

    /// <summary>
    /// Holds the selected entry ID for each level number, filled from the leaf upward. A stored
    /// null means the parent lookup returned none.
    /// </summary>
    private readonly SortedList<byte, int?> _selectedEntryIDs = new SortedList<byte, int?>();

    /// <summary>
    /// Resolves the selected entry at a level by recursing to the child level, asking
    /// GetParentEntryID for that entry's parent and caching each resolved level. Example: with {3:
    /// 42, 2: 7}, level 1 calls GetParentEntryID(7, 2) and stores the answer under 1. When the
    /// all-item (0) is selected below and IncludeAllItem is on, 0 is carried upward instead. If no
    /// level beneath has a value, the result is null and nothing is cached.
    /// </summary>
    private int? GetSelectedEntryID(byte levelNo)
    {
      int? result;
      if (!_selectedEntryIDs.TryGetValue(levelNo, out result))
      {
        var childLevel = Convert.ToByte(levelNo + 1);
        // Recursion stops once levelNo + 1 passes the number of levels.
        if (childLevel <= View.HierarchyInfo.Levels.Count)
        {
          var childEntryID = GetSelectedEntryID(childLevel);
          if (childEntryID.HasValue)
          {
            if (childEntryID.Value == 0 && View.IncludeAllItem)
              result = 0;
            else 
              result = GetParentEntryID(childEntryID.Value, childLevel);
            _selectedEntryIDs.Add(levelNo, result);
          }
        }
      }
      return result;
    }

    protected override void ApplyFilterCore()
    {
      Items.ApplyTextFilter("Name", View.SearchBarText);
    }

    /// <summary>
    /// The all-item row is left out of the count shown in the footer.
    /// </summary>
    protected override string FormatFooter(long count)
    {
      if (View.IncludeAllItem)
        count = Items.LongCount(x => !x.IsAllItem);
      return FormattingHelper.FormatCount(count, CurrentLevel.NameSg, CurrentLevel.Name, false);
    }

    public override async System.Threading.Tasks.Task PerformActionAsync(NavigationAction action)
    {
      if (action.Name == "Up")
      {
        // Level number n sits at index n - 1, so index LevelNo - 2 is the level above; the Up
        // action is visible only from level 2 onward. No parent item is passed, so the list going
        // up is no longer narrowed by a parent.
        var level = View.HierarchyInfo.Levels[CurrentLevel.LevelNo - 2];
        SetCurrentHierarchyLevel(level, null);
        await LoadListDataAsync();
      }
      else
        await base.PerformActionAsync(action);
    }

    protected override void OnUnloadData()
    {
      base.OnUnloadData();
      // Clearing the cache and the level lets the next load start again from the leaf level and
      // the view's current selection.
      _selectedEntryIDs.Clear();
      SetCurrentHierarchyLevel(null, null);
    }

    protected int[] CurrentParentIDs { get; private set; }
    protected string SelectionParentInfo { get; set; }

    /// <summary>
    /// For the all-item, returns the IDs of every other row now in Items, after any text filter.
    /// For an ordinary entry it returns null.
    /// </summary>
    protected int[] GetAllSelectionEntryIDs(HierarchyEntryRowItem entryItem)
    {
      if (!entryItem.IsAllItem)
        return null;

      return
        Items.Where(x => !x.IsAllItem)
          .Select(x => x.ID)
          .ToArray();
    }

    protected string GetSelectionText(HierarchyEntryRowItem entryItem)
    {
      if (!entryItem.IsAllItem)
        return entryItem.Name;

      // The all-item's text gets its parent info in parentheses when it has any.
      if (!string.IsNullOrEmpty(entryItem.ParentInfo))
        return entryItem.Name + " (" + entryItem.ParentInfo + ")";
      else
        return entryItem.Name;
    }

    /// <summary>
    /// Sets the level and the parent it was opened from, then refreshes the view. It marks the
    /// matching level as selected, sets the title, allows single selection only on the leaf, shows
    /// Add only on the leaf when adding is allowed, and shows Up only below level 1. A null level
    /// clears all of these.
    /// </summary>
    protected void SetCurrentHierarchyLevel(HierarchyLevel level, HierarchyEntryRowItem parentItem)
    {
      CurrentLevel = level;
      if (parentItem == null)
      {
        CurrentParentIDs = null;
        SelectionParentInfo = null;
      } else {
        // An all-item parent stands for every entry of its level, so all their IDs become the
        // parent filter and the all-item's inherited ParentInfo becomes the label.
        CurrentParentIDs = parentItem.IsAllItem
          ? GetAllSelectionEntryIDs(parentItem)
          : new[] {parentItem.ID};
        SelectionParentInfo = parentItem.IsAllItem
          ? parentItem.ParentInfo
          : parentItem.Name;
      }
      foreach (var x in View.HierarchyInfo.Levels)
        x.Selected = level != null && x.LevelNo == level.LevelNo;
      View.Title = (level != null) ? level.Name : string.Empty;
      View.SelectionMode = IsLeafLevelSelected ? SelectionMode.Single : SelectionMode.None;
      // Change notifications are held while both button visibilities change, then turned back on.
      View.SuppressNavigationActionsChangeNotifications = true;
      View.GetNavigationAction("Add").Visible = View.AllowAddNew && IsLeafLevelSelected;
      View.GetNavigationAction("Up").Visible = level != null && level.LevelNo > 1;
      View.SuppressNavigationActionsChangeNotifications = false;
      View.ConfigureHierarchyEntries(level);
    }

    protected bool IsLeafLevelSelected
    {
      // True only when a level is set and its number equals the number of levels.
      get { return CurrentLevel != null && CurrentLevel.LevelNo == View.HierarchyInfo.Levels.Count; }
    }

    /// <summary>
    /// Appends a new leaf row to the loaded list and scrolls the view to it.
    /// </summary>
    protected void AddHierarchyEntryLeaf(HierarchyEntry entry)
    {
      var row = new HierarchyEntryRowItem(entry) {IsLeaf = true};
      Items.Add(row);
      View.EnsureVisible(row);
    }

    #region IHierarchyPresenter

    public HierarchyLevel CurrentLevel { get; private set; }

    public async System.Threading.Tasks.Task SetCurrentHierarchyLevelAsync(HierarchyLevel level)
    {
      SetCurrentHierarchyLevel(level, null);
      await LoadListDataAsync();
    }

    public async System.Threading.Tasks.Task HandleHierarchyEntrySelection(HierarchyEntryRowItem entryItem)
    {
      // A leaf pick ends the view with the entry's ID, the sibling IDs when the all-item was
      // chosen, the parent IDs and a display text. Any other pick opens the next level (index
      // LevelNo) narrowed to that entry.
      if (entryItem.IsLeaf)
      {
        View.SelectedEntryID = entryItem.ID;
        View.AllSelectionEntryIDs = GetAllSelectionEntryIDs(entryItem);
        View.SelectionParentIDs = CurrentParentIDs;
        View.SelectionText = GetSelectionText(entryItem);
        View.Result = ViewResult.OK;
      } else {
        var level = View.HierarchyInfo.Levels[CurrentLevel.LevelNo];
        SetCurrentHierarchyLevel(level, entryItem);
        await LoadListDataAsync();
      }
    }

    #endregion
  }
}
