/*
 * Fills one employee-day row: the first line shows the friendly date, and the second shows the day
 * type with any comment in parentheses.
 */
using Android.Runtime;
using Android.Views;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Presenters.Activities;

namespace Fenrovo.Taltedex.Activities
{
    public class EmployeeDayRowItemHolder : DataListRowItemViewHolder<EmployeeDayRowItem>
    {
        #region Constructors


        public EmployeeDayRowItemHolder(nint javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public EmployeeDayRowItemHolder(View itemView)
            : base(itemView)
        {

        }

        #endregion

        #region Events' handlers

        protected override void OnUpdate(EmployeeDayRowItem item, bool isExpanded, string highlightedText)
        {
            Text1Widget.Text = item.FriendlyDate;
            string description = item.DayType;
            if (!string.IsNullOrEmpty(item.Comment))
            {
                // For example, day type Holiday with comment Half gives Holiday (Half), and with
                // no comment the day type is shown alone; the line is hidden only when the result
                // is empty.
                description = $"{description} ({item.Comment})";
            }
            Text2Widget.Text = description;
            Text2Widget.SetVisible(!string.IsNullOrEmpty(description));
        }

        #endregion
    }
}
