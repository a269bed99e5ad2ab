/*
 * A chart dashboard view that runs the base data binding, then labels the chart with the current
 * employee's name and today's date.
 */
using Android.Content;
using Android.Util;
using System;

using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Common;

namespace Fenrovo.Taltedex.Activities
{
    public class ActivityReportDashboardView : ChartDashboardView
    {
        /// <summary>
        /// Only forwards the JNI handle and ownership flag to the base, as the remaining
        /// constructors do with the standard Android view arguments.
        /// </summary>
        public ActivityReportDashboardView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public ActivityReportDashboardView(Context context) : base(context)
        {
        }

        public ActivityReportDashboardView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ActivityReportDashboardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ActivityReportDashboardView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public override void SetDataBinding()
        {
            // Runs first, so the description set below is the last write to that label here.
            base.SetDataBinding();

            // Takes the local date at binding time, so the text updates only when SetDataBinding
            // runs again.
            this._lblDescription.Text = ApplicationContext.Current.CurrentEmployeeInfo.Name + "  •  " + Utilities.FormatShortDate(DateTime.Today, true, true);
        }
    }
}
