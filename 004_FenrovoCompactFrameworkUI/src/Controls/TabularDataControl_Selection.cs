/*
 * Selection and scrolling helpers over the bound TabularDataControlAdapter; with any other adapter
 * they do nothing or return null or false. HandleDataRowSelectionAsync is the path in this class
 * that toggles an item's Selected flag. It is reached from row clicks and from a row's
 * SelectionChanged, and it raises RowSelecting, waits for deferrals, then raises RowSelected.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Support.V7.Widget;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using System.Linq;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public partial class TabularDataControl
	{
		#region Properties

		public SelectionMode SelectionMode
		{
			get
			{
				return _selectionMode;
			}
			set
			{
				if (_selectionMode != value)
				{
					_selectionMode = value;
					UpdateSelectionMode();
				}
			}
		}

		/// <summary>
		/// Returns null when SelectionMode is None or no TabularDataControlAdapter is bound.
		/// </summary>
		public object[] GetSelectedItems()
		{
			return SelectionMode != SelectionMode.None ?
				(_recyclerView.GetAdapter() as TabularDataControlAdapter)?.GetSelectedItems() : null;
		}

		private void UpdateSelectionMode()
		{
		}

		/// <summary>
		/// Sets no Selected flag. It finds the item's row, toggles its expansion when the adapter
		/// is expandable and IsExpandedRowIndex is false for it, and scrolls to that row's last row
		/// when ensureVisible is set. An item that is not found (-1) is ignored.
		/// </summary>
		public void SelectItem(object item, bool ensureVisible)
		{
			if (_recyclerView.GetAdapter() is TabularDataControlAdapter adapter)
			{
				// Get position of item
				var index = adapter.GetRowIndex(item);
				if (index != -1)
				{
					// Expand parent when child item
					if (adapter.IsExpandable && !adapter.IsExpandedRowIndex(index))
					{
						adapter.ToggleExpandedState(index);
					}

					if (ensureVisible)
					{
						var rowIndex = adapter.GetLastRowIndex(index);
						_recyclerView.ScrollToPosition(rowIndex);
					}
				}
			}
		}

		private async System.Threading.Tasks.Task HandleDataRowSelectionAsync(int rowIndex)
		{
			// Items that are not ISelectableObject are left alone and raise neither event.
			if (GetItem(rowIndex) is Fenrovo.CompactFramework.BusinessObjects.ISelectableObject selectableObject)
			{
				var args = new RowSelectingEventArgs(_activeRowIndex);
				RaiseRowSelecting(args);

				// Cancel is read only after WaitForDeferralsAsync completes, so an asynchronous
				// handler can still cancel.
				await args.WaitForDeferralsAsync();
				if (!args.Cancel)
				{
					selectableObject.Selected = !selectableObject.Selected;
					// In Single mode, selecting one item clears the first other item
					// GetSelectedItems returns. Example: with A selected, clicking B selects B, A
					// is the first other item found, and A is cleared. Deselecting B clears
					// nothing.
					if (selectableObject.Selected && SelectionMode == SelectionMode.Single)
					{
						if (GetSelectedItems()
								?.FirstOrDefault(x => !x.Equals(selectableObject))
							is Fenrovo.CompactFramework.BusinessObjects.ISelectableObject otherObject)
						{
							otherObject.Selected = false;
						}
					}

					// Raised for both selecting and deselecting.
					RaiseRowSelected(new RowSelectedEventArgs(rowIndex));
				}
			}
		}

		public void EnsureVisible(object item)
		{
			if (_recyclerView.GetAdapter() is TabularDataControlAdapter adapter)
			{
				var rowIndex = adapter.GetRowIndex(item);

				// Get position of item
				if (rowIndex != -1 && !IsRowCompletelyVisible(rowIndex))
				{
					_recyclerView.ScrollToPosition(rowIndex);
				}
			}
		}

		/// <summary>
		/// Compares rowIndex with the first completely visible position and with the row index the
		/// adapter maps the last completely visible position to. Without a
		/// TabularDataControlAdapter the row counts as not visible, so callers scroll.
		/// </summary>
		private bool IsRowCompletelyVisible(int rowIndex)
		{
			if (_recyclerView.GetAdapter() is TabularDataControlAdapter adapter)
			{
				var layoutManager = (LinearLayoutManager)_recyclerView.GetLayoutManager();
				var first = layoutManager.FindFirstCompletelyVisibleItemPosition();
				var firstRowIndex = adapter.GetRowIndex(first);
				var last = layoutManager.FindLastCompletelyVisibleItemPosition();
				var lastRowIndex = adapter.GetRowIndex(last);
				return first <= rowIndex && rowIndex <= lastRowIndex;
			}
			return false;
		}

		public int ActiveRowIndex => _activeRowIndex;

		public object GetItem(int rowIndex)
		{
			return (_recyclerView.GetAdapter() as TabularDataControlAdapter)?.GetItem(rowIndex);
		}

		public void EndEditing()
		{
			_recyclerView.StopScroll();
			(_recyclerView.GetAdapter() as TabularDataControlAdapter)?.EndEditing();
		}
		#endregion
	}
}
