/*
 * Binds row items of one generic type to recycled list row views. The two view holder bases
 * forward the framework's untyped Update calls to a typed OnUpdate after the base class has run,
 * casting with "as" so an item of another type arrives as null. The expanded base uses the keyed
 * Update overload, and the plain row base uses the expanded/highlight overload. The action holder
 * finds its icon, text and description widgets once, then reuses them across binds.
 */
namespace Fenrovo.CompactFramework.UI.Controls
{
    using Android.App;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using Localization;
    using Presentation;
    using Utils;

    /// <summary>
    /// Only the keyed Update overload reaches OnUpdate here.
    /// </summary>
    public abstract class RowItemExpandedViewHolder<R> : TabularExpandedDataRowViewHolder where R : RowItem<R>
    {
        protected RowItemExpandedViewHolder(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected RowItemExpandedViewHolder(View itemView) : base(itemView) { }

        protected abstract void OnUpdate(R item, string key);

        /// <summary>
        /// Base state is updated before the typed hook, so OnUpdate sees it already applied.
        /// </summary>
        public override void Update(object item, string key)
        {
            base.Update(item, key);
            OnUpdate(item as R, key);
        }

        /// <summary>
        /// Sealed and empty, so no derived holder can act on this overload, and the base version is
        /// not called.
        /// </summary>
        public sealed override void Update(object item, bool isExpanded, string highlightedText)
        {
        }
    }

    public abstract class RowItemActionViewHolder<R> : RowItemExpandedViewHolder<R> where R : RowItem<R>
    {
        private ImageView _imgIcon;
        private TextView _lblText;
        private TextView _lblDescription;
        private string _currentIconName;

        protected RowItemActionViewHolder(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected RowItemActionViewHolder(View itemView) : base(itemView) { }

        /// <summary>
        /// Must run before the widget properties, DividerMarginLeft or SetActionIcon are used,
        /// since they read these fields without a null check.
        /// </summary>
        public override void InitializeViews()
        {
            _imgIcon = ItemView.FindViewById<ImageView>(Resource.Id.list_row_action_icon);
            _lblText = ItemView.FindViewById<TextView>(Resource.Id.list_row_action_text);
            _lblDescription = ItemView.FindViewById<TextView>(Resource.Id.list_row_action_description);
        }

        /// <summary>
        /// The image view goes through UIHelper rather than a plain dispose, and both cleanups
        /// happen before the base class releases the row view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UIHelper.DestroyImageView(ref _imgIcon);
                DisposeHelper.DisposeAndNullify(ref _lblText);
                DisposeHelper.DisposeAndNullify(ref _lblDescription);
            }
            base.Dispose(disposing);
        }

        public ImageView ActionIconWidget { get { return _imgIcon; } }
        public TextView ActionTextWidget { get { return _lblText; } }
        public TextView ActionDescriptionWidget { get { return _lblDescription; } }

        /// <summary>
        /// Lines the divider up with the start of the text, after the icon, so it depends on layout
        /// having placed the text view.
        /// </summary>
        public override int DividerMarginLeft { get { return ActionTextWidget.Left; } }

        /// <summary>
        /// The icon name is cached so that rebinding a row with the same icon skips the drawable
        /// lookup. Alpha is applied on every call. The cache starts as null, so a first call with a
        /// null name loads nothing.
        /// </summary>
        public void SetActionIcon(string iconName, float alpha = 1f)
        {
            if (_currentIconName != iconName)
            {
                _currentIconName = iconName;
                _imgIcon.SetImageResource(ResourceHelper.GetDrawableID(iconName, Application.Context, true));
            }
            _imgIcon.Alpha = alpha;
        }
    }

    public abstract class RowItemViewHolder<R> : TabularDataRowViewHolder where R : RowItem<R>
    {
        protected RowItemViewHolder(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        protected RowItemViewHolder(View itemView) : base(itemView) { }

        protected abstract void OnUpdate(R item, bool isExpanded, string highlightedText);

        /// <summary>
        /// Base first, then the typed hook, mirroring the keyed path of the expanded holder.
        /// </summary>
        public override void Update(object item, bool isExpanded, string highlightedText)
        {
            base.Update(item, isExpanded, highlightedText);
            OnUpdate(item as R, isExpanded, highlightedText);
        }
    }
}
