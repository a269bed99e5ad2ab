/*
 * Dashboard view that builds on the chart dashboard, sets its chart height once during
 * initialization and reports the navigation item of the card it is attached to, which lets it act
 * as a navigation-item dashboard view.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;

namespace Fenrovo.Taltedex.Documents
{
    // ReSharper disable once InconsistentNaming
    public class DocumentsDashboardView :
        ChartDashboardView
        , INavigationItemDashboardView
    {
        #region Constructors
        /// <summary>
        /// Constructor for the Android runtime wrapping an existing Java object; it and the four
        /// view-style overloads below only pass their arguments to the base class.
        /// </summary>
        public DocumentsDashboardView(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
        public DocumentsDashboardView(Context context) : base(context)
        {
        }
        public DocumentsDashboardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public DocumentsDashboardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }
        public DocumentsDashboardView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }
        #endregion

        #region Inheritance overrides

        protected override void OnInitialize(IAttributeSet attrs, int defStyle)
        {
            base.OnInitialize(attrs, defStyle);
            // Runs after the base initialization has finished, passing a fixed 200 to the chart
            // height.
            SetChartHeight(200);
        }

        #endregion

        #region Public Methods

        public void SetInfo(string label, string value)
        {
        }

        public void SetInfo(string label, UXColor labelColor, string value, UXColor valueColor)
        {
        }

        #endregion

        #region INavigationItemDashboardView Members

        /// <summary>
        /// Casts DashboardCard on every read, so a card of another type throws InvalidCastException
        /// and a missing card throws NullReferenceException.
        /// </summary>
        public NavigationItem NavigationItem => ((NavigationItemDashboardCard) DashboardCard).NavigationItem;

        #endregion
    }
}
