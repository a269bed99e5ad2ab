/*
 * Tracks a multi-selection of list items while an AppCompat action mode is shown, acting as that
 * mode's callback. OnCreateActionMode resets or creates the selection list, adds a Delete item and
 * stores the mode. SelectItem marks and adds items, then invalidates the mode so
 * OnPrepareActionMode retitles it with the count. Menu clicks are forwarded to the activity's
 * context-item handler. Finish and ClearSelections unmark every selected item and empty the list.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.App;
using Android.Support.V7.View;
using Android.Views;
using Fenrovo.CompactFramework.BusinessObjects;
using Java.Lang;
using ActionMode = Android.Support.V7.View.ActionMode;

namespace Fenrovo.Taltedex.Questionnaires
{
    public class ContextListActionBar<T> : Java.Lang.Object, ActionMode.ICallback where T : BusinessObject<T>, ISelectableObject
    {
	    private List<T> _selectedItems;
	    private ActionMode _actionMode;
	    private AppCompatActivity _activity;

	    public ContextListActionBar(AppCompatActivity activity)
	    {
		    _activity = activity;
	    }

	    public IList<T> SelectedItems
	    {
		    get {return _selectedItems;}
	    }

        public bool IsVisible()
	    {
		    return _actionMode != null;
	    }

        /// <summary>
        /// Besides unmarking items, this ends the action mode, which leads the platform to call
        /// OnDestroyActionMode.
        /// </summary>
        public void Finish()
	    {
		    if (_selectedItems != null)
		    {
			    foreach (T item in _selectedItems)
			    {
				    item.Selected = false;
			    }
			    _selectedItems.Clear();
		    }
		    _actionMode?.Finish();
	    }

        /// <summary>
        /// Keeps the mode open and invalidates it, so the title is rebuilt as "0 selected".
        /// </summary>
        public void ClearSelections()
	    {
		    if (_selectedItems != null)
		    {
			    foreach (T item in _selectedItems)
			    {
				    item.Selected = false;
			    }
			    _selectedItems.Clear();
		    }
		    if (_actionMode != null)
		    {
			    _actionMode.Invalidate();
		    }
	    }


        public bool IsSelectedItem(T item)
	    {
		    return _selectedItems != null && _selectedItems.Contains(item);
	    }

        /// <summary>
        /// Needs the action mode to have been created first, since both the list and _actionMode
        /// are set only in OnCreateActionMode. An item already in the list is ignored.
        /// </summary>
        public void SelectItem(T item)
	    {
			if (!IsSelectedItem(item))
			{
				item.Selected = true;
				_selectedItems.Add(item);
				_actionMode.Invalidate();
			}
	    }

	    #region ActionMode callbacks

	    public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
	    {
            return _activity.OnContextItemSelected(item);
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
	    {
		    if (_selectedItems != null)
		    {
			    _selectedItems.Clear();
		    }
		    else
		    {
			    _selectedItems = new List<T>();
		    }

		    for (int i = 0; i < menu.Size(); i++)
		    {
			    IMenuItem actionMenuItem = menu.GetItem(i);
		    }

		    // Clicks on this item reach the activity through OnActionItemClicked with item id 105.
		    IMenuItem deleteMenu = menu.Add(100, 105, 0, "Delete");
		    deleteMenu.SetShowAsAction(ShowAsAction.Always);
		    deleteMenu.SetEnabled(true);
		    deleteMenu.SetVisible(true);

		    _actionMode = mode;

		    return true;
	    }

	    public void OnDestroyActionMode(ActionMode mode)
	    {
		    _selectedItems.Clear();
		    _activity.OnContextMenuClosed(mode.Menu);
		    _actionMode = null;
	    }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
	    {
		    mode.Title = string.Format("{0} selected", _selectedItems.Count);
		    return true;
	    }

		#endregion

	    /// <summary>
	    /// Calls Finish before dropping references so the selected items are unmarked first.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
		    if (disposing)
		    {
			    Finish();
			    _actionMode?.Dispose();
			    _actionMode = null;
				_selectedItems = null;
			}
		}
    }
}
