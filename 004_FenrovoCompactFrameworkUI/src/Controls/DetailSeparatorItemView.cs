/*
 * A detail-list row that shows a caption and an optional chevron button. When its owner is a
 * DetailSeparatorItem marked Collapsible, a tap on either the caption or the button flips that
 * item's IsCollapsed flag. InitializeWidgets must run before RegisterEvents and ConfigureWidgets,
 * because both use the widgets it looks up without null checks. ConfigureWidgets copies the
 * owner's full state into the widgets, and UpdateWidgets refreshes only the part tied to one
 * changed property name. DestroyWidgets disposes the found views and both chevron drawables, which
 * this view owns.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI.Layouts;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailSeparatorItemView : DetailItemView
    {
        #region Ctors

        protected DetailSeparatorItemView(
            IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public DetailSeparatorItemView(Context context)
            : base(context)
        {
        }

        public DetailSeparatorItemView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public DetailSeparatorItemView(
            Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public DetailSeparatorItemView(
            Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        #endregion

        #region Methods

        protected override void InitializeWidgets()
        {
            IconWidget = FindViewById<ImageView>(Resource.Id.detail_item_icon);
            CaptionWidget = FindViewById<TextView>(Resource.Id.detail_item_caption);
            ButtonWidget = FindViewById<ImageButton>(Resource.Id.detail_item_button);
            // The separator paints its own 1 dp underline in the divider colour, converted to
            // pixels for the device density, so HasDivider returns false.
            Background = (Drawable)ImageHelper.CreateUnderlineBackground(Context, UIHelper.WindowBackground, UIHelper.DividerColor, MetricsHelper.ConvertDpToPx(Context, 1), 0, 0, false);

            // Both chevrons are tinted once here and swapped in later, rather than rebuilt on each
            // toggle; they point right while collapsed and down while expanded.
            _chevronRight = Context.TintDrawable(Resource.Drawable.ChevronRight, UIHelper.PrimaryColor);
            _chevronDown = Context.TintDrawable(Resource.Drawable.ChevronDown, UIHelper.PrimaryColor);
        }

        protected override void DestroyWidgets()
        {
            // Each widget is null-checked and then nulled, so this runs cleanly when a lookup
            // found nothing or when it is called a second time.
            if (IconWidget != null)
            {
                IconWidget.ClearImageView();
                IconWidget.Dispose();
                IconWidget = null;
            }
            if (CaptionWidget != null)
            {
                CaptionWidget.Dispose();
                CaptionWidget = null;
            }
            if (ButtonWidget != null)
            {
                ButtonWidget.Dispose();
                ButtonWidget = null;
            }
            DisposeHelper.DisposeAndNullify(ref _chevronRight);
            DisposeHelper.DisposeAndNullify(ref _chevronDown);
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            // Caption and button share one handler, so tapping either one toggles the item;
            // UnregisterEvents must remove exactly the same pair.
            ButtonWidget.Click += OnButtonWidgetClick;
            CaptionWidget.Click += OnButtonWidgetClick;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            ButtonWidget.Click -= OnButtonWidgetClick;
            CaptionWidget.Click -= OnButtonWidgetClick;
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            CaptionWidget.Text = _owner.Caption;
            // Only a DetailSeparatorItem owner has collapse state; for any other owner the button
            // is left as it was inflated.
            if (_owner is DetailSeparatorItem item)
            {
                ButtonWidget.SetVisible(item.Collapsible);
                ButtonWidget.SetImageDrawable(item.IsCollapsed ? _chevronRight : _chevronDown);
            }
        }

        public override bool HasDivider => false;

        public override void UpdateWidgets(string propertyName)
        {
            base.UpdateWidgets(propertyName);
            if (!(_owner is DetailSeparatorItem item))
                return;
            // Only Collapsible and IsCollapsed are handled here; every other property name stops
            // after the base update.
            switch (propertyName)
            {
                case nameof(item.Collapsible):
                    ButtonWidget.SetVisible(item.Collapsible);
                    break;
                case nameof(item.IsCollapsed):
                    ButtonWidget.SetImageDrawable(item.IsCollapsed ? _chevronRight : _chevronDown);
                    break;
            }
        }

        #endregion

        #region Properties

        protected override View EditorWidget => null;

        public ImageButton ButtonWidget { get; protected set; }

        #endregion

        #region Fields

        private Drawable _chevronRight;
        private Drawable _chevronDown;

        #endregion

        #region Events

        private void OnButtonWidgetClick(object sender, EventArgs e)
        {
            // A separator that is not collapsible ignores taps; the chevron is not swapped here,
            // only when UpdateWidgets receives IsCollapsed.
            if (_owner is DetailSeparatorItem item && item.Collapsible)
                item.IsCollapsed = !item.IsCollapsed;
        }

        #endregion
    }
}
