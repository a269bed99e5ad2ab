/*
 * Shows a detail item as a single Button whose text and enabled state follow the owning item's
 * Caption and Enabled. The base DetailItemView drives the widget lifecycle through the overridden
 * initialize, configure, register and destroy hooks. This class only supplies the button as the
 * editor and has no caption or error widget. A click takes the parent's lock, moves focus to the
 * parent and runs the owner's command.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailButtonItemView : DetailItemView
    {
        protected DetailButtonItemView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DetailButtonItemView(Context context) : base(context)
        {
        }

        public DetailButtonItemView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DetailButtonItemView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DetailButtonItemView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        #region Widgets implementation

        protected override void InitializeWidgets()
        {
            // Caption and error widgets are nulled because the button itself carries the caption
            // text.
            CaptionWidget = null;
            ButtonWidget = FindViewById<Button>(Resource.Id.detail_item_editor);
            ErrorWidget = null;
        }

        protected override void DestroyWidgets()
        {
            // Only the button is disposed, and the null check makes a second call harmless.
            if (ButtonWidget != null)
            {
                ButtonWidget.Dispose();
                ButtonWidget = null;
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            ButtonWidget.Click += OnButtonWidgetClick;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            ButtonWidget.Click -= OnButtonWidgetClick;
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();

            ButtonWidget.Enabled = _owner.Enabled;
            ButtonWidget.Text = _owner.Caption;
        }

        public override void UpdateWidgets(string propertyName)
        {
            base.UpdateWidgets(propertyName);

            // Property names other than these two are left to the base handling.
            switch (propertyName)
            {
                case "Caption":
                    ButtonWidget.Text = _owner.Caption;

                    break;
                case "Enabled":
                    ButtonWidget.Enabled = _owner.Enabled;

                    break;
            }
        }

        #endregion

        #region Widgets

        public override bool HasDivider => false;

        protected override Android.Views.View EditorWidget => ButtonWidget;

        public Button ButtonWidget { get; protected set; }

        #endregion

        #region Widgets events implementation

        private void OnButtonWidgetClick(object sender, EventArgs e)
        {
            // If AquireLock returns false, the click is dropped and no command runs.
            if (!_owner.Parent.AquireLock())
            {
                return;
            }

            try
            {
                _owner.Parent.RequestFocus();

                // The cast throws if the owner is not a DetailButtonItem. OnGotFocus runs before
                // ExecuteCommand, and the lock is released in finally even if the command throws.
                var owner = (DetailButtonItem)_owner;

                owner.OnGotFocus();
                owner.ExecuteCommand();
            }
            finally
            {
                _owner.Parent.ReleaseLock();
            }
        }

        #endregion
    }
}
