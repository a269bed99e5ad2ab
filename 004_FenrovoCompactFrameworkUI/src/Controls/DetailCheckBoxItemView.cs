/*
 * Shows a detail item as an icon, a caption, a check box, a second caption beside the box and an
 * error line. The second caption shows the owner's CheckedText or UncheckedText for the current
 * check state, and a click on it is forwarded to the base OnClick. The base DetailItemView calls
 * the overridden hooks to find, configure, wire and dispose these widgets. UpdateWidgets re-syncs
 * them when the owner reports a property change by name.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailCheckBoxItemView : DetailItemView
    {
        protected DetailCheckBoxItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DetailCheckBoxItemView(Context context) : base(context)
        {
        }

        public DetailCheckBoxItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DetailCheckBoxItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DetailCheckBoxItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        #region Widgets implementation
        
        protected override void InitializeWidgets()
        {
            IconWidget = FindViewById<ImageView>(Resource.Id.detail_item_icon);
            CaptionWidget = FindViewById<TextView>(Resource.Id.detail_item_caption);
            Caption2Widget = FindViewById<TextView>(Resource.Id.detail_item_caption2);
            CheckBoxWidget = FindViewById<CheckBox>(Resource.Id.detail_item_editor);
            ErrorWidget = FindViewById<TextView>(Resource.Id.detail_item_error);
        }

        protected override void DestroyWidgets()
        {
            // Each widget is null-checked before disposal, so running this twice does nothing. The
            // icon is first cleared through UIHelper.
            if (IconWidget != null)
            {
                UI.UIHelper.ClearImageView(IconWidget);
                IconWidget.Dispose();
                IconWidget = null;
            }

            if (CaptionWidget != null)
            {
                CaptionWidget.Dispose();
                CaptionWidget = null;
            }
            if (Caption2Widget != null)
            {
                Caption2Widget.Dispose();
                Caption2Widget = null;
            }

            if (CheckBoxWidget != null)
            {
                CheckBoxWidget.Dispose();
                CheckBoxWidget = null;
            }

            if (ErrorWidget != null)
            {
                ErrorWidget.Dispose();
                ErrorWidget = null;
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            Caption2Widget.Click += OnCaption2WidgetClick;
            CheckBoxWidget.CheckedChange += OnCheckBoxWidgetCheckedChange;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            Caption2Widget.Click -= OnCaption2WidgetClick;
            CheckBoxWidget.CheckedChange -= OnCheckBoxWidgetCheckedChange;
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();

            // The check-box item style is applied to the caption after the base configuration has
            // run.
            TextViewCompat.SetTextAppearance(CaptionWidget, Resource.Style.DetailCheckBoxItem);

            // The box and its side text are enabled together from the owner's Enabled.
            CheckBoxWidget.Enabled = Caption2Widget.Enabled = _owner.Enabled;

            // This cast throws if the owner is not a DetailCheckBoxItem, whereas UpdateWidgets
            // returns early in that case.
            var isChecked = ((DetailCheckBoxItem)_owner).Checked;
            CheckBoxWidget.Checked = isChecked;
            UpdateCheckText(isChecked);
        }

        public override void UpdateWidgets(string propertyName)
        {
            base.UpdateWidgets(propertyName);
            
            if (!(_owner is DetailCheckBoxItem owner))
            {
                return;
            }

            switch (propertyName)
            {
                case "Enabled":
                    CheckBoxWidget.Enabled = Caption2Widget.Enabled = owner.Enabled;

                    break;
                // Assigning Checked raises CheckedChange only when the state actually flips. The
                // explicit UpdateCheckText covers text changes where the box keeps its state, e.g.
                // a new CheckedText while the box is checked.
                case "Checked":
                case "CheckedText":
                case "UncheckedText":
                    CheckBoxWidget.Checked = owner.Checked;
                    UpdateCheckText(owner.Checked);

                    break;
            }
        }

        #endregion

        #region Widgets

        protected override Android.Views.View EditorWidget => CheckBoxWidget;

        public TextView Caption2Widget { get; protected set; }
        public CheckBox CheckBoxWidget { get; protected set; }

        #endregion

        #region Utilities

        private void UpdateCheckText(bool isChecked)
        {
            // Does nothing if the owner is not a DetailCheckBoxItem.
            if (_owner is DetailCheckBoxItem owner)
            {
                Caption2Widget.Text = isChecked ? owner.CheckedText : owner.UncheckedText;
            }
        }

        #endregion

        #region Widgets events implementation

        private void OnCaption2WidgetClick(object sender, EventArgs e)
        {
            // Lets a tap on the side text act as a click on the item through the base OnClick.
            OnClick();
        }

        private void OnCheckBoxWidgetCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // This handler only updates the side text. The item's CheckBoxCheckedBinding writes the
            // choice, once validated, to the data source, which binds it back to Checked.
            UpdateCheckText(e.IsChecked);
        }
        
        #endregion
    }
}
