/*
 * Shows a detail item as read-only text. It looks up the icon, caption, text and error views from
 * the inflated layout, styles the text view from the owning item and its parent, and keeps that
 * view in step as item properties change. ConfigureWidgets sets the starting state and ends by
 * sending the current text through UpdateWidgets, so one switch handles both first display and
 * later property changes. DestroyWidgets disposes each view and nulls its property, skipping any
 * lookup that found nothing.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailLabelItemView : DetailItemView
    {
        protected DetailLabelItemView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public DetailLabelItemView(Context context) : base(context) { }
        public DetailLabelItemView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DetailLabelItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public DetailLabelItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        #region Widget handling

        /// <summary>
        /// Each lookup binds to an id in the item layout; if the layout lacks an id, FindViewById
        /// returns null and that property stays null.
        /// </summary>
        protected override void InitializeWidgets()
        {
            IconWidget = FindViewById<ImageView>(Resource.Id.detail_item_icon);
            CaptionWidget = FindViewById<TextView>(Resource.Id.detail_item_caption);
            TextViewWidget = FindViewById<TextView>(Resource.Id.detail_item_editor);
            ErrorWidget = FindViewById<TextView>(Resource.Id.detail_item_error);
        }

        protected override void DestroyWidgets()
        {
            if (IconWidget != null)
            {
                // The image is cleared through UIHelper before the native view is disposed.
                UIHelper.ClearImageView(IconWidget);
                IconWidget.Dispose();
                IconWidget = null;
            }

            if (CaptionWidget != null)
            {
                CaptionWidget.Dispose();
                CaptionWidget = null;
            }

            if (TextViewWidget != null)
            {
                TextViewWidget.Dispose();
                TextViewWidget = null;
            }

            if (ErrorWidget != null)
            {
                ErrorWidget.Dispose();
                ErrorWidget = null;
            }
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            TextViewWidget.Enabled = _owner.Enabled;
            // The appearance is applied before the color because a text appearance can replace the
            // text color. The owner's color then overrides it only when it is not Empty; otherwise
            // the appearance's color stays.
            Android.Support.V4.Widget.TextViewCompat.SetTextAppearance(TextViewWidget, _owner.Parent.EditorTextAppearance);
            if (_owner.TextColor != UXColor.Empty)
                TextViewWidget.SetTextColor(UIHelper.GetNativeColor(_owner.TextColor));
            TextViewWidget.SetHorizontalAlignment(_owner.RecommendedTextAlignment);
            // The Text case below fills in the initial text, so the assignment lives in one place.
            UpdateWidgets(nameof(DetailItem.Text));
        }

        public override void UpdateWidgets(string propertyName)
        {
            // Base handling runs for every property name. Only Enabled, Text and TextColor touch
            // the text view here; any other name leaves it unchanged.
            base.UpdateWidgets(propertyName);

            switch (propertyName)
            {
                case nameof(DetailItem.Enabled):
                    TextViewWidget.Enabled = _owner.Enabled;
                    break;
                case nameof(DetailItem.Text):
                    TextViewWidget.Text = _owner.Text;
                    break;
                case nameof(DetailItem.TextColor):
                    TextViewWidget.SetTextColor(UIHelper.GetNativeColor(_owner.TextColor));
                    break;
            }
        }

        /// <summary>
        /// The text view is the editor widget the base class works with.
        /// </summary>
        protected override Android.Views.View EditorWidget { get => TextViewWidget; }

        public TextView TextViewWidget { get; protected set; }

        #endregion
    }
}
