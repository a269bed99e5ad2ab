namespace Fenrovo.CompactFramework.UI.Controls
{
    /// <summary>
    /// Numerikus értéket léptető részletnézet elem.
    /// </summary>
    public class DetailUpDownItemView : DetailItemView
    {
        protected DetailUpDownItemView(global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DetailUpDownItemView(global::Android.Content.Context context) : base(context)
        {
        }

        public DetailUpDownItemView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
        }

        public DetailUpDownItemView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public DetailUpDownItemView(global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        /// <summary>
        /// Az adatkötött widgetek inicializálása.
        /// </summary>
        protected override void InitializeWidgets()
        {
            IconWidget = FindViewById<global::Android.Widget.ImageView>(Resource.Id.detail_item_icon);
            CaptionWidget = FindViewById<global::Android.Widget.TextView>(Resource.Id.detail_item_caption);
            NumberPickerWidget = FindViewById<NumberPicker>(Resource.Id.detail_item_editor);
            ErrorWidget = FindViewById<global::Android.Widget.TextView>(Resource.Id.detail_item_error);
        }

        /// <summary>
        /// A widgetek szétrombolása.
        /// </summary>
        protected override void DestroyWidgets()
        {
            if (IconWidget != null)
            {
                UIHelper.ClearImageView(IconWidget);
                IconWidget.Dispose();
                IconWidget = null;
            }
            if (CaptionWidget != null)
            {
                CaptionWidget.Dispose();
                CaptionWidget = null;
            }
            if (NumberPickerWidget != null)
            {
                NumberPickerWidget.Dispose();
                NumberPickerWidget = null;
            }
            if (ErrorWidget != null)
            {
                ErrorWidget.Dispose();
                ErrorWidget = null;
            }
        }

        /// <summary>
        /// A widgetek konfigurálása.
        /// </summary>
        protected override void ConfigureWidgets()
        {
            base.ConfigureWidgets();
            NumberPickerWidget.Enabled = _owner.Enabled;
            var owner = _owner as DetailUpDownItem;
            if (owner is object)
            {
                NumberPickerWidget.MinValue = owner.Minimum;
                NumberPickerWidget.MaxValue = owner.Maximum;
                NumberPickerWidget.Increment = owner.Increment;
                NumberPickerWidget.DecimalPlaces = owner.DecimalPlaces;
            }
        }

        /// <summary>
        /// A widgetek frissítése a megváltozott tulajdonság alapján.
        /// </summary>
        public override void UpdateWidgets(string propertyName)
        {
            base.UpdateWidgets(propertyName);
            var owner = _owner as DetailUpDownItem;
            if (owner == null)
                return;
            switch (propertyName)
            {
                case "Enabled":
                    NumberPickerWidget.Enabled = owner.Enabled;
                    break;
                case "Minimum":
                case "Maximum":
                    NumberPickerWidget.SetInterval(owner.Minimum, owner.Maximum);
                    break;
                case "Increment":
                    NumberPickerWidget.Increment = owner.Increment;
                    break;
                case "DecimalPlaces":
                    NumberPickerWidget.DecimalPlaces = owner.DecimalPlaces;
                    break;
            }
        }

        /// <summary>
        /// A fókusz elvesztése.
        /// </summary>
        protected override void OnEditorLostFocus()
        {
            base.OnEditorLostFocus();
        }

        /// <summary>
        /// A szerkesztő widget.
        /// </summary>
        protected override global::Android.Views.View EditorWidget
        {
            get
            {
                return NumberPickerWidget;
            }
        }

        /// <summary>
        /// Detailview item editor widget.
        /// </summary>
        public NumberPicker NumberPickerWidget { get; protected set; }
    }
}
