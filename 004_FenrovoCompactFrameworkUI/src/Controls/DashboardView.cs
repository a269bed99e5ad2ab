/*
 * Card views for a dashboard. DashboardView writes a card item's caption, description, icon and
 * action into child widgets of its layout and passes navigation to its container.
 * ChartDashboardView adds a chart view whose height is set in dp. NavigationItemDashboardView
 * exposes the card's navigation item. Widgets are looked up lazily, the first time any setter or
 * SetDataBinding runs, so the layout's children must be in place before that first call.
 * DashboardCard and Container have non-public setters, and until both are set, binding shows
 * nothing and navigation does nothing.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI.Charting;

namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// View of one dashboard card (the root of a card layout). It shows the card item's caption,
    /// description, icon and action in the dashboard_item_* widgets of its layout.
    /// </summary>
    public class DashboardView : LinearLayout, IDashboardView
    {
        /// <summary>
        /// These are filled by InitializeWidgets and are protected so subclasses can read them. Any
        /// of them stays null when the layout has no child with the matching dashboard_item_* id,
        /// and every setter checks for that.
        /// </summary>
        protected TextView _lblTitle;
        protected TextView _lblDescription;
        protected TextView _lblAction;
        protected TextView _lblInfo;
        protected ImageView _imgIcon;
        /// <summary>
        /// This is raised once, on the first EnsureWidgets call, and is never cleared, so the
        /// widget lookups run at most once per view.
        /// </summary>
        private bool _widgetsInitialized;

        /// <summary>
        /// This is the constructor for wrapping an existing Java peer. It goes straight to the
        /// base, so OnInitialize is not called on this path.
        /// </summary>
        public DashboardView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// The shorter constructors chain down with null attributes and zero style values. Every
        /// construction from a Context therefore ends in the four-argument constructor and runs
        /// OnInitialize once.
        /// </summary>
        public DashboardView(Context context)
            : this(context, null)
        {
        }

        public DashboardView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public DashboardView(Context context, IAttributeSet attrs, int defStyleAttr)
            : this(context, attrs, defStyleAttr, 0)
        {
        }

        public DashboardView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            // OnInitialize is virtual and runs inside this base constructor. An override therefore
            // runs before the subclass's own constructor body, after its field initializers but
            // before anything that body sets.
            OnInitialize(attrs, defStyleAttr);
        }

        protected virtual void OnInitialize(IAttributeSet attrs, int defStyle)
        {
        }

        /// <summary>
        /// Looks the widgets up once the layout's children are there.
        /// </summary>
        protected virtual void InitializeWidgets()
        {
            _lblTitle = FindViewById<TextView>(Resource.Id.dashboard_item_text);
            _lblDescription = FindViewById<TextView>(Resource.Id.dashboard_item_description);
            _lblAction = FindViewById<TextView>(Resource.Id.dashboard_item_action);
            _lblInfo = FindViewById<TextView>(Resource.Id.dashboard_item_info);
            _imgIcon = FindViewById<ImageView>(Resource.Id.dashboard_item_icon);
        }

        private void EnsureWidgets()
        {
            if (!_widgetsInitialized)
            {
                // The flag is raised before the lookups, so they are not repeated even if they
                // find nothing. A widget missing on that first call stays null, and its setter has
                // no effect even if the child appears later.
                _widgetsInitialized = true;
                InitializeWidgets();
            }
        }

        /// <summary>
        /// While this is null, DashboardItem is null. SetDataBinding then shows nothing, and
        /// PerformNavigationAsync completes at once.
        /// </summary>
        public DashboardCard DashboardCard { get; internal set; }

        internal IDashboardContainer Container { get; set; }

        #region IDashboardView Members

        public IPresenter Presenter { get; set; }

        /// <summary>
        /// This is the same object as Container, seen as IPresentationView. It is null when the
        /// container does not implement that interface.
        /// </summary>
        public IPresentationView ParentView => Container as IPresentationView;

        public DashboardItem DashboardItem => DashboardCard?.DashboardItem;

        public void SetTitle(string title)
        {
            EnsureWidgets();
            if (_lblTitle != null)
                _lblTitle.Text = title;
        }

        public void SetDescription(string description)
        {
            EnsureWidgets();
            if (_lblDescription != null)
                _lblDescription.Text = description;
        }

        public void SetIcon(string iconName)
        {
            EnsureWidgets();
            // A null or empty icon name leaves the image view as it was rather than clearing it.
            if (_imgIcon != null && !string.IsNullOrEmpty(iconName))
                _imgIcon.SetIcon(iconName);
        }

        public void SetAction(string action)
        {
            EnsureWidgets();
            if (_lblAction != null)
                _lblAction.Text = action;
        }

        /// <summary>
        /// Shows the card item's texts and icon.
        /// </summary>
        public virtual void SetDataBinding()
        {
            EnsureWidgets();
            var item = DashboardItem;
            // With no item, the widgets keep whatever they showed before, and nothing is cleared.
            if (item != null)
            {
                SetTitle(item.Caption);
                SetDescription(item.Description);
                SetIcon(item.ImageName);
                SetAction(item.Action);
            }
        }

        public Task PerformNavigationAsync()
        {
            // Only the item's Name reaches the container. With no container or no item, a
            // completed task is returned, so callers always get a task to await.
            return Container != null && DashboardItem != null
                ? Container.HandleDashboardItemNavigationAsync(DashboardItem.Name)
                : Task.CompletedTask;
        }

        #endregion

        #region INavigationItemDashboardView helpers

        public void SetInfo(string label, string value)
        {
            EnsureWidgets();
            if (_lblInfo != null)
                _lblInfo.SetText(UIHelper.BuildLabelText(label, value));
        }

        public void SetInfo(string label, UXColor labelColor, string value, UXColor valueColor)
        {
            EnsureWidgets();
            // Both UXColor values are converted with UIHelper.GetNativeColor, and
            // UIHelper.BuildLabelText then combines them with the label and value.
            if (_lblInfo != null)
                _lblInfo.SetText(UIHelper.BuildLabelText(label, UIHelper.GetNativeColor(labelColor), value, UIHelper.GetNativeColor(valueColor)));
        }

        #endregion
    }

    /// <summary>
    /// Card view with a chart (dashboard_item_chart); the chart is kept, nothing is drawn here.
    /// </summary>
    public class ChartDashboardView : DashboardView, IChartDashboardView
    {
        /// <summary>
        /// This is null until the first EnsureWidgets call, and it stays null if the layout has no
        /// dashboard_item_chart.
        /// </summary>
        private View _chartView;

        public ChartDashboardView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ChartDashboardView(Context context)
            : base(context)
        {
        }

        public ChartDashboardView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ChartDashboardView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ChartDashboardView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public Chart Chart { get; private set; }

        /// <summary>
        /// Height of the chart area in dp, applied when the chart widget is there.
        /// </summary>
        public int ChartHeight { get; private set; }

        protected override void InitializeWidgets()
        {
            base.InitializeWidgets();
            _chartView = FindViewById(Resource.Id.dashboard_item_chart);
            // A height stored earlier by SetChartHeight is applied here, once the chart view has
            // been found.
            ApplyChartHeight();
        }

        public void SetChartHeight(int dpHeight)
        {
            // The value is always stored. SetChartHeight does not trigger the widget lookup, so
            // before the widgets are found the height waits for the next EnsureWidgets call.
            ChartHeight = dpHeight;
            ApplyChartHeight();
        }

        public void SetChart(Chart chart)
        {
            Chart = chart;
        }

        private void ApplyChartHeight()
        {
            // Heights of zero or less, and a chart view without layout parameters, are skipped and
            // the layout's own height remains. Otherwise the dp value is converted to pixels for
            // this view's context, and RequestLayout makes the new height take effect.
            if (_chartView?.LayoutParameters != null && ChartHeight > 0)
            {
                _chartView.LayoutParameters.Height = MetricsHelper.ConvertDpToPx(Context, ChartHeight);
                _chartView.RequestLayout();
            }
        }
    }

    /// <summary>
    /// Card view of a navigation item.
    /// </summary>
    public class NavigationItemDashboardView : DashboardView, INavigationItemDashboardView
    {
        public NavigationItemDashboardView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public NavigationItemDashboardView(Context context)
            : base(context)
        {
        }

        public NavigationItemDashboardView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public NavigationItemDashboardView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public NavigationItemDashboardView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// This is null when DashboardCard is null or is not a NavigationItemDashboardCard.
        /// </summary>
        public NavigationItem NavigationItem => (DashboardCard as NavigationItemDashboardCard)?.NavigationItem;
    }
}
