/*
 * A dialog for choosing mark-out discounts. The activity packs the operation and the maximum
 * allowed item count from its view proxy into the fragment's arguments. The list configurator
 * gives one row layout and builds a row holder for each row, and each holder keeps the presenter
 * through a weak reference. A holder shows the item name and enables its checkbox only when the
 * presenter's CanRevealDiscounts is true. When the selection changes, the holder hands the item to
 * the presenter's UpdateMarkOutUsage and then refreshes the row's selection.
 */
using System;
using System.Collections.Generic;

using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business;
using Fenrovo.Taltedex.Operations;
using Fenrovo.Taltedex.Presenters.Prices;
using Fenrovo.Taltedex.Presenters.Operations;
using Fenrovo.Taltedex.Properties;
using Fenrovo.CompactFramework.Serialization;



using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Widget = Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Widget;
using Android.Gestures;
using Task = System.Threading.Tasks.Task;

namespace Fenrovo.Taltedex.Prices
{
	internal class MarkOutInfoRowItemHolder : DataListRowItemViewHolder<MarkOutInfoRowItem>
	{
		/// <summary>
		/// Held weakly so a row holder does not keep the presenter alive.
		/// </summary>
		private readonly WeakReference<MarkOutDiscountsPresenter> _presenterRef;
		/// <summary>
		/// The Android runtime uses this constructor to rewrap an existing Java object, and it
		/// leaves _presenterRef unset, so Presenter works only on holders built by the other
		/// constructor.
		/// </summary>
		public MarkOutInfoRowItemHolder(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{ }
		public MarkOutInfoRowItemHolder(View itemView, MarkOutDiscountsPresenter presenter)
			: base(itemView)
		{
			_presenterRef = new WeakReference<MarkOutDiscountsPresenter>(presenter);
		}
		/// <summary>
		/// Returns null once the presenter has been collected, and InitializeViews and
		/// HandleSelectionChangedAsync use it without a check, so the presenter must outlive its
		/// rows.
		/// </summary>
		protected MarkOutDiscountsPresenter Presenter
		{
			get
			{
				MarkOutDiscountsPresenter presenter;
				if (_presenterRef.TryGetTarget(out presenter))
					return presenter;
				return null;
			}
		}

		public override void InitializeViews()
		{
			base.InitializeViews();
			// CanRevealDiscounts is read when the views are initialized, not on each OnUpdate, so
			// a rebound row keeps the enabled state it got here.
			CheckBoxWidget.Enabled = Presenter.CanRevealDiscounts;
		}

		protected override void OnUpdate(MarkOutInfoRowItem item, bool isExpanded, string highlightedText)
		{
			Text1Widget.Text = item.Name;
			UpdateSelection(item, true);
		}

		protected override Task HandleSelectionChangedAsync()
		{
			var item = BindedItem as MarkOutInfoRowItem;
			if (item != null)
			{
				// The presenter is told first, so the UpdateSelection that follows reads the item
				// after UpdateMarkOutUsage has run.
				Presenter.UpdateMarkOutUsage(item);
				UpdateSelection(item, true);
			}
			// All the work is synchronous, so an already completed task is returned.
			return Task.CompletedTask;
		}
	}

	internal class MarkOutInfoListConfigurator : TabularDataControlConfigurator
	{
		private readonly WeakReference<MarkOutDiscountsPresenter> _presenterRef;

		public MarkOutInfoListConfigurator(MarkOutDiscountsPresenter presenter)
		{
			_presenterRef = new WeakReference<MarkOutDiscountsPresenter>(presenter);
		}

		/// <summary>
		/// Only one row type is given, so every row uses this layout and MarkOutInfoRowItemHolder.
		/// </summary>
		protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
		{
			return new TabularDataRowInfo[]
			{
				new TabularDataRowInfo(
					Resource.Layout.layout_detail_action_expansion_discounts_markout_info,
					typeof(MarkOutInfoRowItemHolder),
					null)
			};
		}
		public override TabularDataRowViewHolder CreateRowViewHolder(TabularDataRowInfo rowInfo, View rowView)
		{
			MarkOutDiscountsPresenter presenter;
			if (_presenterRef.TryGetTarget(out presenter))
				return new MarkOutInfoRowItemHolder(rowView, presenter);

			// Returns null when the presenter has already been collected, so no holder is built.
			return null;
		}
	}

	/// <summary>
	/// Shown as a dialog; the OK button is used for back navigation.
	/// Screen size and orientation changes are handled without recreating the activity.
	/// </summary>
	[Activity(Theme = "@style/Theme.Taltedex.Dialog", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
	public class MarkOutDiscountsActivity : FragmentActivity<MarkOutDiscountsFragment>
	{
		public MarkOutDiscountsActivity()
		{
			NeedsResurrection = false;
		}

		protected override void ConfigureActivity(Bundle savedInstanceState)
		{
			EnableRotation(true);
			base.ConfigureActivity(savedInstanceState);

			SetBackNavigationButton(PredefinedButtons.OK);
		}

		/// <summary>
		/// Any other proxy type yields null arguments. Operation is stored as an int, so the reader
		/// must cast it back, and the "Operation" and "MaxAllowedItems" keys must match what the
		/// fragment reads.
		/// </summary>
		protected override Bundle CreateFragmentArguments(IPresentationViewProxy viewProxy)
		{
			Bundle args = null;
			if (viewProxy is MarkOutDiscountsViewProxy ev)
			{
				args = new Bundle();
				args.PutInt("Operation", (int)ev.Operation);
				args.PutInt("MaxAllowedItems", ev.MaxAllowedItems);
			}
			return args;
		}
	}
}
