/*
 * Binds a combo box detail item to a row built from an icon, a caption, a Spinner editor, a button
 * and an error label. InitializeWidgets looks up the child views by resource id, and the other
 * methods assume it has run first. RegisterEvents wires the spinner and the button, and
 * ConfigureWidgets gives the spinner an adapter built from the owner item. UpdateWidgets rebuilds
 * that adapter or toggles enabled state when the owner reports a property change. DestroyWidgets
 * disposes each child and clears its reference.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class DetailComboBoxItemView : DetailItemView
    {
        /// <summary>
        /// The Android runtime uses this constructor to wrap an existing Java object, and it passes
        /// handle ownership through to the base class.
        /// </summary>
        protected DetailComboBoxItemView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DetailComboBoxItemView(Context context) : base(context)
        {
        }

        public DetailComboBoxItemView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DetailComboBoxItemView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DetailComboBoxItemView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void InitializeWidgets()
        {
            // FindViewById returns null for an id missing from the layout. DestroyWidgets
            // tolerates that, but RegisterEvents and ConfigureWidgets dereference the spinner and
            // the button, so the layout needs both ids.
            this.IconWidget = this.FindViewById<ImageView>(Resource.Id.detail_item_icon);
            this.CaptionWidget = this.FindViewById<TextView>(Resource.Id.detail_item_caption);
            this.SpinnerWidget = this.FindViewById<Spinner>(Resource.Id.detail_item_editor);
            this.ButtonWidget = this.FindViewById<ImageButton>(Resource.Id.detail_item_button);
            this.ErrorWidget = this.FindViewById<TextView>(Resource.Id.detail_item_error);
        }

        protected override void DestroyWidgets()
        {
            if (this.IconWidget != null)
            {
                // The icon's image is cleared before the wrapper is disposed.
                UIHelper.ClearImageView(this.IconWidget);
                this.IconWidget.Dispose();
                // Setting each reference to null makes a repeated DestroyWidgets call skip widgets
                // that are already disposed.
                this.IconWidget = null;
            }

            if (this.CaptionWidget != null)
            {
                this.CaptionWidget.Dispose();
                this.CaptionWidget = null;
            }

            if (this.SpinnerWidget != null)
            {
                this.SpinnerWidget.Dispose();
                this.SpinnerWidget = null;
            }

            if (this.ButtonWidget != null)
            {
                this.ButtonWidget.Dispose();
                this.ButtonWidget = null;
            }

            if(this.ErrorWidget != null)
            {
                this.ErrorWidget.Dispose();
                this.ErrorWidget = null;
            }
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();

            this.SpinnerWidget.ItemSelected += OnSpinnerWidgetItemSelected;
            this.ButtonWidget.Click += OnButtonWidgetClick;
        }

        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();

            // This dereferences both widgets, so it has to run before DestroyWidgets sets them to
            // null.
            this.SpinnerWidget.ItemSelected -= OnSpinnerWidgetItemSelected;
            this.ButtonWidget.Click -= OnButtonWidgetClick;
        }

        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();

            // The direct cast throws if the owner is not a DetailComboBoxItem, whereas
            // UpdateWidgets uses as and returns instead.
            this.SpinnerWidget.Adapter = new DetailComboBoxItemAdapter(this.Context, (DetailComboBoxItem)this._owner);
            // In this chained assignment the spinner and the button both take the owner's Enabled
            // value.
            this.SpinnerWidget.Enabled = this.ButtonWidget.Enabled = this._owner.Enabled;
        }

        public override void UpdateWidgets(string propertyName)
        {
            base.UpdateWidgets(propertyName);

            DetailComboBoxItem item = this._owner as DetailComboBoxItem;

            if (item == null)
                return;

            switch(propertyName)
            {
                case "Enabled":
                    this.SpinnerWidget.Enabled = this.ButtonWidget.Enabled = item.Enabled;
                    break;
                case "DataSource":
                // Each of these three properties changes the list contents, so a new adapter
                // replaces the old one. Any other property name gets only the base update.
                case "AllowEmptySelection":
                case "EmptySelectionText":
                    this.SpinnerWidget.Adapter = new DetailComboBoxItemAdapter(this.Context, item);
                    break;
            }
        }

        /// <summary>
        /// This gives the spinner to the base class as the row's editor view.
        /// </summary>
        protected override View EditorWidget => this.SpinnerWidget;

        public Spinner SpinnerWidget { get; protected set; }

        public ImageButton ButtonWidget { get; protected set; }

        private void OnSpinnerWidgetItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (string.IsNullOrEmpty(this._owner.DataMember))
                return;
        }

        private void OnButtonWidgetClick(object sender, EventArgs e)
        {
            // Calling PerformClick on the spinner opens its selection list, just as tapping the
            // spinner would.
            this.SpinnerWidget.PerformClick();
        }
    }
}
