/*
 * Makes a detail label act as a link. The text view stays enabled and the owner's disabled state
 * shows only through color. A click runs the owning item's command after the base click handling.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailLinkItemView : DetailLabelItemView
    {
        protected DetailLinkItemView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public DetailLinkItemView(Context context) : base(context) { }
        public DetailLinkItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DetailLinkItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public DetailLinkItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        #region Widget handling

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            TextViewWidget.Enabled = true;
            // Enabled with TextColor Empty gives UIHelper.TextColor, and enabled with a set color
            // gives that color. Disabled always gives UIHelper.TextColorDisabled, whatever
            // TextColor holds.
            TextViewWidget.SetTextColor(_owner.Enabled ? (_owner.TextColor != UXColor.Empty ? UIHelper.GetNativeColor(_owner.TextColor) : UIHelper.TextColor) : UIHelper.TextColorDisabled);
        }

        protected override void OnClick()
        {
            // If the owner is not a DetailLinkItem, the cast yields null and no command runs.
            base.OnClick();
            (_owner as DetailLinkItem)?.ExecuteCommand();
        }

        #endregion

    }
}
