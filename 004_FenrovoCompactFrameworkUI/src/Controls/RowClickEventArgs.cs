/*
 * Event data for the table control's row notifications. Each carries a row index and whether the
 * click moved the active row, and some add an expanded-row key or the action that was triggered.
 * RowSelectingEventArgs can be cancelled and carries a deferral source, so the control can wait
 * before it reads Cancel. RowSelectedEventArgs reports the row once its selection has toggled.
 */
using System;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public class RowClickEventArgs : EventArgs
	{
		public RowClickEventArgs(int rowIndex, bool isRowChanged)
		{
			RowIndex = rowIndex;
			IsRowChanged = isRowChanged;
		}

		public int RowIndex { get; }

		public bool IsRowChanged { get; }
	}

	public class ExpandedRowClickEventArgs : RowClickEventArgs
	{
		public ExpandedRowClickEventArgs(string key, int rowIndex, bool isRowChanged)
			: base(rowIndex, isRowChanged)
		{
			Key = key;
		}

		public string Key { get; }
	}

	public class RowActionClickEventArgs : RowClickEventArgs
	{
		public RowActionClickEventArgs(TabularDataRowAction action, int rowIndex, bool isRowChanged)
			: base(rowIndex, isRowChanged)
		{
			Action = action;
		}

		public TabularDataRowAction Action { get; }
	}

	public class TabularDataRowActionEventArgs : EventArgs
	{
		public TabularDataRowActionEventArgs(TabularDataRowAction action)
		{
			Action = action;
		}

		public TabularDataRowAction Action { get; }
	}

	public class RowSelectingEventArgs : System.ComponentModel.CancelEventArgs
	{
		private readonly Fenrovo.CompactFramework.ComponentModel.Async.DeferralManager _deferrals = new Fenrovo.CompactFramework.ComponentModel.Async.DeferralManager();

		public RowSelectingEventArgs(int rowIndex)
		{
			RowIndex = rowIndex;
		}

		public int RowIndex { get; }

		/// <summary>
		/// A handler that decides asynchronously takes a deferral and disposes it when done. The
		/// control awaits WaitForDeferralsAsync before it checks Cancel, so a Cancel set before the
		/// dispose still counts.
		/// </summary>
		public IDisposable GetDeferral()
		{
			return _deferrals.DeferralSource.GetDeferral();
		}

		internal System.Threading.Tasks.Task WaitForDeferralsAsync()
		{
			return _deferrals.WaitForDeferralsAsync();
		}
	}

	public class RowSelectedEventArgs : EventArgs
	{
		public RowSelectedEventArgs(int rowIndex)
		{
			RowIndex = rowIndex;
		}

		public int RowIndex { get; }
	}
}
