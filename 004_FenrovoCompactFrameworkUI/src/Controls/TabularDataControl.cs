/*
 * Base list control over a RecyclerView. OnInitialize finds the child views, reads the styled
 * attributes and sets up the header, footer and dividers. SetDataBinding swaps in the adapter that
 * the subclass builds in CreateDataAdapter. Click, long-click and action handlers are attached to
 * each row view when it reaches the window and removed when it leaves. They resolve the row's view
 * holder, record _activeRowIndex and raise the public row events. One shared data observer
 * refreshes the empty view whenever the adapter reports a change, and the appearance, header,
 * footer, loading and selection members of this partial class share the same fields.
 */
using System;
using Fenrovo.CompactFramework.UI.Animations;
using Fenrovo.CompactFramework.UI.Layouts;
using Fenrovo.CompactFramework.Utils;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.ComponentModel.Async;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.Presentation;
using Android.Support.V7.Widget;
using Fenrovo.CompactFramework.BusinessObjects;

namespace Fenrovo.CompactFramework.UI.Controls
{
	public abstract partial class TabularDataControl : DataBoundControl
	{
		#region Constructors

		protected TabularDataControl(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		protected TabularDataControl(Context context)
			: this(context, null)
		{
		}

		protected TabularDataControl(Context context, IAttributeSet attrs)
			: this(context, attrs, 0)
		{
		}

		protected TabularDataControl(Context context, IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised after a plain row click once the ripple delay has passed. IsRowChanged is true
		/// when the clicked position differs from the previous active row.
		/// </summary>
		public event EventHandler<RowClickEventArgs> RowClick;
		public event EventHandler<RowClickEventArgs> RowLongClick;
		public event EventHandler<RowActionClickEventArgs> RowActionClick;
		public event EventHandler<ExpandedRowClickEventArgs> ExpandedRowClick;

		/// <summary>
		/// Raised before an item's Selected flag toggles; setting Cancel leaves the flag unchanged.
		/// </summary>
		public event EventHandler<RowSelectingEventArgs> RowSelecting;
		public event EventHandler<RowSelectedEventArgs> RowSelected;

		internal void RaiseRowClickEvent(RowClickEventArgs e)
		{
			RowClick?.Invoke(this, e);
		}

		internal void RaiseRowLongClickEvent(RowClickEventArgs e)
		{
			RowLongClick?.Invoke(this, e);
		}

		internal void RaiseRowActionClickEvent(RowActionClickEventArgs e)
		{
			RowActionClick?.Invoke(this, e);
		}

		internal void RaiseExpandedRowClickEvent(ExpandedRowClickEventArgs e)
		{
			ExpandedRowClick?.Invoke(this, e);
		}

		/// <summary>
		/// Holds a deferral of its own while the handlers run and releases it at the end of the
		/// using block, after each handler has had the chance to take its own.
		/// </summary>
		internal void RaiseRowSelecting(RowSelectingEventArgs e)
		{
			using (e.GetDeferral())
			{
				RowSelecting?.Invoke(this, e);
			}
		}

		internal void RaiseRowSelected(RowSelectedEventArgs e)
		{
			RowSelected?.Invoke(this, e);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Runs in a fixed order between BeginInit and EndInit. The views must be found before the
		/// attributes call SetListBackground or set up the header and footer. RefreshDividers is
		/// called explicitly because the HasDividers setter skips refreshing while initializing.
		/// </summary>
		protected override void OnInitialize(IAttributeSet attrs, int defStyle)
		{
			base.OnInitialize(attrs, defStyle);

			BeginInit();

			_recyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
			// Every other member dereferences _recyclerView, so a layout without it fails here
			// rather than later.
			if (_recyclerView == null)
				throw new BugCheckException("Layout should contain a RecyclerView");
			_recyclerView.HasFixedSize = true;
			_recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
			_recyclerView.ChildViewAttachedToWindow += OnRecyclerViewChildViewAttachedToWindow;
			_recyclerView.ChildViewDetachedFromWindow += OnRecyclerViewChildViewDetachedFromWindow;

			_headerLayout = FindViewById<FrameLayout>(Resource.Id.headerLayout);
			_headerViewStub = FindViewById<ViewStub>(Resource.Id.headerStub);
			var headerLayoutId = DefaultHeaderLayoutId;

			_footerLayout = FindViewById<FrameLayout>(Resource.Id.footerLayout);
			_footerViewStub = FindViewById<ViewStub>(Resource.Id.footerStub);
			var footerLayoutId = DefaultFooterLayoutId;

			_loadingPanel = FindViewById<LinearLayout>(Resource.Id.loadingLayout);
			_loadingBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
			_emptyView = FindViewById<TextView>(Resource.Id.emptyView);

			_loadingAnimation = new CrossFader(_loadingPanel, _recyclerView, 250);

			if (attrs != null)
			{
				var attribs = TintTypedArray.ObtainStyledAttributes(
					Context,
					attrs,
					Resource.Styleable.TabularDataControl,
					defStyle,
					Resource.Style.Fenrovo_Widget_TabularDataControl);
				// Values come from the attributes, then the Fenrovo_Widget_TabularDataControl
				// style, then the defaults given here: dividers on, the subclass's default header
				// and footer layouts, and no background, since 0 is not a resource id.
				_hasDividers = attribs.GetBoolean(Resource.Styleable.TabularDataControl_hasDividers, true);
				headerLayoutId = attribs.GetResourceId(Resource.Styleable.TabularDataControl_headerLayoutId, DefaultHeaderLayoutId);
				footerLayoutId = attribs.GetResourceId(Resource.Styleable.TabularDataControl_footerLayoutId, DefaultFooterLayoutId);
				var backgroundId = attribs.GetResourceId(Resource.Styleable.TabularDataControl_listBackground, 0);
				if (backgroundId > 0)
					SetListBackground(backgroundId);
				// The typed array is recycled once all values have been read from it.
				attribs.Recycle();
			}

			// Only a header or footer layout that differs from the default is inflated now; the
			// default one stays in its ViewStub until Header or Footer is first read. Example:
			// with no headerLayoutId attribute, headerLayoutId equals DefaultHeaderLayoutId, so
			// inflate is false.
			SetHeaderLayoutId(headerLayoutId, headerLayoutId != DefaultHeaderLayoutId);
			SetFooterLayoutId(footerLayoutId, footerLayoutId != DefaultFooterLayoutId);
			RefreshDividers();

			EndInit();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_recyclerView != null)
				{
					// Row handlers and the adapter are detached before the view wrappers are
					// disposed, so no callback reaches a disposed field.
					_recyclerView.ChildViewAttachedToWindow -= OnRecyclerViewChildViewAttachedToWindow;
					_recyclerView.ChildViewDetachedFromWindow -= OnRecyclerViewChildViewDetachedFromWindow;

					DisposeHelper.DisposeAndNullify(ref _dividerDecoration);

					// The adapter is removed from the recycler view before it is disposed, so the
					// view stops calling into it.
					var adapter = _recyclerView.GetAdapter();
					_recyclerView.SetAdapter(null);
					adapter?.Dispose();

					_recyclerView.ReleaseLock();
					DisposeHelper.DisposeAndNullify(ref _recyclerView);
				}

				DisposeHelper.DisposeAndNullify(ref _dataObserver);

				DisposeHelper.DisposeAndNullify(ref _headerView);
				DisposeHelper.DisposeAndNullify(ref _headerViewStub);
				DisposeHelper.DisposeAndNullify(ref _headerLayout);

				DisposeHelper.DisposeAndNullify(ref _footerViewStub);
				DisposeHelper.DisposeAndNullify(ref _footerLayout);
				DisposeHelper.DisposeAndNullify(ref _footerView);

				DisposeHelper.DisposeAndNullify(ref _loadingBar);

				DisposeHelper.DisposeAndNullify(ref _emptyView);
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Properties
		
		public ITabularDataControlConfigurator Configurator { get; set; }

		/// <summary>
		/// When false, clicks still raise RowClick but never toggle selection. A row's own
		/// SelectionChanged still toggles it.
		/// </summary>
		public bool AllowRowClickSelection { get; set; } = true;

		/// <summary>
		/// Created on first use and shared by every adapter bound later, so SetDataBinding can
		/// register it on the new adapter and unregister it from the old one.
		/// </summary>
		private TabularDataControlAdapterDataObserver DataObserver
		{
			get
			{
				return _dataObserver ?? (_dataObserver = new TabularDataControlAdapterDataObserver(this));
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Row views are reused, so handlers are attached on each attach and removed on detach;
		/// without the removal a reused view would raise each event more than once. For a
		/// SwipeRevealLayout, clicks come from MainView and actions from the actions panel in
		/// SecondaryView.
		/// </summary>
		private void OnRecyclerViewChildViewAttachedToWindow(object sender, RecyclerView.ChildViewAttachedToWindowEventArgs e)
		{
			if (e.View is SwipeRevealLayout layout)
			{
				layout.MainView.Click += View_Click;
				layout.MainView.LongClick += View_LongClick;

				if (layout.SecondaryView is TabularDataActionsPanel actionsPanel)
				{
					actionsPanel.ActionClick += View_ActionClick;
				}
			}
			else
			{
				e.View.Click += View_Click;
				e.View.LongClick += View_LongClick;
			}

			// SelectionChanged is hooked only if selection is on when the row attaches. Rows
			// attached while SelectionMode is None stay unhooked until they are attached again.
			if (SelectionMode != SelectionMode.None)
			{
				if (_recyclerView.GetChildViewHolder(e.View) is ISelectableDataRow viewHolder)
				{
					viewHolder.SelectionChanged += SelectableDataRow_SelectionChanged;
				}
			}
		}

		private void OnRecyclerViewChildViewDetachedFromWindow(object sender, RecyclerView.ChildViewDetachedFromWindowEventArgs e)
		{
			if (e.View is SwipeRevealLayout layout)
			{
				layout.MainView.Click -= View_Click;
				layout.MainView.LongClick -= View_LongClick;

				if (layout.SecondaryView is TabularDataActionsPanel actionsPanel)
				{
					actionsPanel.ActionClick -= View_ActionClick;
				}
			}
			else
			{
				e.View.Click -= View_Click;
				e.View.LongClick -= View_LongClick;
			}

			// A row leaving the window ends any editing in progress before its holder is reused.
			var viewHolder = _recyclerView.GetChildViewHolder(e.View) as ITabularDataRow;
			if (viewHolder != null)
			{
				viewHolder.EndEditing();
			}

			if (SelectionMode != SelectionMode.None)
			{
				if (viewHolder is ISelectableDataRow selectableDataRow)
				{
					selectableDataRow.SelectionChanged -= SelectableDataRow_SelectionChanged;
				}
			}
		}

		/// <summary>
		/// Marks the clicked row active. For an expanded row it raises ExpandedRowClick with that
		/// row's key. For a plain row it toggles expansion, scrolls if needed, then raises
		/// RowClick. Both branches await the ripple duration before raising, and selection is
		/// toggled last if enabled.
		/// </summary>
		private async void View_Click(object sender, EventArgs e)
		{
			// The lock is held across the awaits below and released in finally. When AquireLock
			// returns false, the click does nothing.
			if (!_recyclerView.AquireLock())
				return;
			try
			{
				var viewHolder = GetViewHolder((View)sender);
				// Example: with _activeRowIndex at -1, a click on position 3 gives isChanged true
				// and stores 3; a second click on position 3 gives false.
				var isChanged = _activeRowIndex != viewHolder.LayoutPosition;
				_activeRowIndex = viewHolder.LayoutPosition;

				if (viewHolder is ITabularExpandedDataRow)
				{
					if (_recyclerView.GetAdapter() is TabularDataControlAdapter dataAdapter)
					{
						// Allow ripple to be visible
						await UIHelper.AnimationDuration();
						var key = dataAdapter.GetExpandedRowKey(_activeRowIndex);
						RaiseExpandedRowClickEvent(new ExpandedRowClickEventArgs(key, _activeRowIndex, isChanged));
					}
				}
				else if (viewHolder is ITabularDataRow)
				{
					// Update the related row when new row is expanded or new row is
					// collapsed
					if (_recyclerView.GetAdapter() is TabularDataControlAdapter dataAdapter)
					{
						if (dataAdapter.IsExpandable)
						{
							dataAdapter.ToggleExpandedState(_activeRowIndex);
						}

						// Make sure the Expanded row is visible
						var lastRowIndex = dataAdapter.GetLastRowIndex(_activeRowIndex);
						// Scrolls to the row GetLastRowIndex returns only when that row is not
						// completely visible, so a list that already shows it does not move.
						if (!IsRowCompletelyVisible(lastRowIndex))
						{
							_recyclerView.ScrollToPosition(lastRowIndex);
						}
					}

					// Allow ripple to be visible
					await UIHelper.AnimationDuration();
					RaiseRowClickEvent(new RowClickEventArgs(_activeRowIndex, isChanged));
				}

				// Selection runs after the click event, using the same _activeRowIndex the event
				// reported.
				if (SelectionMode != SelectionMode.None && AllowRowClickSelection)
				{
					await HandleDataRowSelectionAsync(_activeRowIndex);
				}
			}
			finally
			{
				_recyclerView.ReleaseLock();
			}
		}

		/// <summary>
		/// Long clicks skip the lock and the ripple delay and never change selection; they only
		/// update the active row and raise RowLongClick.
		/// </summary>
		private void View_LongClick(object sender, View.LongClickEventArgs e)
		{
			var viewHolder = GetViewHolder((View)sender);
			var isChanged = _activeRowIndex != viewHolder.LayoutPosition;
			_activeRowIndex = viewHolder.LayoutPosition;
			RaiseRowLongClickEvent(new RowClickEventArgs(_activeRowIndex, isChanged));
		}

		private void View_ActionClick(object sender, TabularDataRowActionEventArgs e)
		{
			Log.Debug("ActionClick: " + e.Action.Name);
			// The sender is the actions panel; GetViewHolder resolves the row through its
			// SwipeRevealLayout parent.
			var viewHolder = GetViewHolder((View)sender);
			var isChanged = _activeRowIndex != viewHolder.LayoutPosition;
			_activeRowIndex = viewHolder.LayoutPosition;
			RaiseRowActionClickEvent(new RowActionClickEventArgs(e.Action, _activeRowIndex, isChanged));
		}

		/// <summary>
		/// Only the RecyclerView's direct children have view holders. MainView and the actions
		/// panel sit inside a SwipeRevealLayout, so the lookup uses that parent instead.
		/// </summary>
		private RecyclerView.ViewHolder GetViewHolder(View childView)
		{
			// When row is a swipe layout, the actual ViewHolder belongs to the parent
			if (childView.Parent is SwipeRevealLayout layout)
			{
				return _recyclerView.GetChildViewHolder(layout);
			}
			else
			{
				return _recyclerView.GetChildViewHolder(childView);
			}
		}

		private async void SelectableDataRow_SelectionChanged(object sender, EventArgs e)
		{
			// Uses the holder's current LayoutPosition, which may differ from _activeRowIndex.
			await HandleDataRowSelectionAsync(((RecyclerView.ViewHolder)sender).LayoutPosition);
		}
		#endregion

		#region IDataBoundControl Members

		/// <summary>
		/// The new adapter gets the observer before it is set, and the old one loses it only after
		/// the swap, so the shared observer stays registered on whichever adapter is live. If
		/// CreateDataAdapter returns null, the list has no items and UpdateEmptyView shows the
		/// empty view.
		/// </summary>
		public override void SetDataBinding(object dataSource)
		{
			base.SetDataBinding(dataSource);

			var oldAdapter = _recyclerView.GetAdapter();
			var dataAdapter = CreateDataAdapter(dataSource, Configurator);
			if (dataAdapter != null)
			{
				dataAdapter.RegisterAdapterDataObserver(DataObserver);
			}

			_recyclerView.SetAdapter(dataAdapter);

			if (oldAdapter != null)
			{
				oldAdapter.UnregisterAdapterDataObserver(DataObserver);
				oldAdapter.Dispose();
			}

			UpdateEmptyView(true);
		}

		public override void Rebind()
		{
			// A TabularDataControlAdapter is refreshed in place through NotifyDataSetChanged,
			// which also reaches the data observer and updates the empty view. Any other adapter
			// falls back to the base rebind.
			if (!(_recyclerView.GetAdapter() is TabularDataControlAdapter adapter))
				base.Rebind();
			else
				adapter.NotifyDataSetChanged();
		}

		#endregion

		#region Header and Footers

		/// <summary>
		/// Adds the divider decoration once when dividers are on, and removes and disposes it when
		/// they are off, so repeated calls never stack decorations.
		/// </summary>
		private void RefreshDividers()
		{
			if (HasDividers)
			{
				if (_dividerDecoration == null)
				{
					_dividerDecoration = new HorizontalDividerItemDecoration(
						Context);
					_recyclerView.AddItemDecoration(_dividerDecoration);
				}
			}
			else
			{
				if (_dividerDecoration != null)
				{
					_recyclerView.RemoveItemDecoration(_dividerDecoration);
					DisposeHelper.DisposeAndNullify(ref _dividerDecoration);
				}
			}
		}

		#endregion

		#region Event data observer

		/// <summary>
		/// Holds the control only through a weak reference, so a registered adapter does not keep
		/// the control reachable. Once the control is collected, changes are ignored.
		/// </summary>
		public class TabularDataControlAdapterDataObserver : RecyclerView.AdapterDataObserver
		{
			private readonly WeakReference<TabularDataControl> _ownerRef;

			#region Java.Lang.Object boilerplate

			protected TabularDataControlAdapterDataObserver(IntPtr javaReference, JniHandleOwnership transfer)
				: base(javaReference, transfer)
			{
			}
			#endregion

			public TabularDataControlAdapterDataObserver(TabularDataControl owner)
				: base()
			{
				_ownerRef = new WeakReference<TabularDataControl>(owner);
			}

			public override void OnChanged()
			{
				base.OnChanged();
				if (_ownerRef.TryGetTarget(out var owner))
					owner.UpdateEmptyView();
			}
		}
		#endregion

		#region Fields

		private RecyclerView _recyclerView;
		private bool _hasDividers = true;
		private HorizontalDividerItemDecoration _dividerDecoration;

		private FrameLayout _footerLayout;
		private ViewStub _footerViewStub;
		private View _footerView;
		private string _footerText;

		private FrameLayout _headerLayout;
		private ViewStub _headerViewStub;
		private View _headerView;
		private string _headerText;

		private TabularDataControlAdapterDataObserver _dataObserver;
		private LinearLayout _loadingPanel;
		private ProgressBar _loadingBar;
		private CrossFader _loadingAnimation;
		private bool _isLoadingIndicatorActive;
		private TextView _emptyView;
		private string _emptyText;
		private SelectionMode _selectionMode;
		/// <summary>
		/// -1 means no row has been clicked yet, so the first click always reports IsRowChanged as
		/// true.
		/// </summary>
		private int _activeRowIndex = -1;
		#endregion

		#region Abstract members

		/// <summary>
		/// May return null; SetDataBinding then sets no adapter.
		/// </summary>
		protected abstract TabularDataControlAdapter CreateDataAdapter(
			object dataSource,
			ITabularDataControlConfigurator configurator);

		/// <summary>
		/// OnInitialize compares the attribute values against these to decide whether to inflate
		/// the header or footer right away.
		/// </summary>
		protected abstract int DefaultFooterLayoutId { get; }

		protected abstract int DefaultHeaderLayoutId { get; }

		#endregion
	}
}
