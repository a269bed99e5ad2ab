/*
 * Base for row holders: it keeps views registered under string keys, its own copy of the row
 * actions, the item bound last and the expansion flag. It also provides the background switch and
 * divider defaults that rows can override.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Fenrovo.CompactFramework.Runtime;
using System;
using System.Collections.Generic;
using Fenrovo.CompactFramework.Collections;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public abstract class TabularDataRowViewHolder : RecyclerView.ViewHolder, ITabularDataRow, IDividerView
    {
        private readonly Dictionary<string, View> _views = new Dictionary<string, View>();
        private List<TabularDataRowAction> _actions;

        protected TabularDataRowViewHolder(IntPtr javaReference, JniHandleOwnership transfer) 
            : base (javaReference, transfer)
        { }

        protected TabularDataRowViewHolder(View itemView)
            : base(itemView)
        { }

        /// <summary>
        /// Dictionary.Add throws when the key is already registered.
        /// </summary>
        public void AddView(View view, string key)
        {
            _views.Add(key, view);
        }

        public T GetView<T>(string key) where T : View
        {
            // Throws when the key was never added or the view is not of the requested type.
            return (T)_views[key];
        }

        public bool IsRenderedOnPhone { get { return Device.Current.Idiom == TargetIdiom.Phone; } }

        public object BindedItem { get; internal set; }

        /// <summary>
        /// Overrides should call this so BindedItem and IsExpanded reflect the current binding.
        /// </summary>
        public virtual void Update(object item, bool isExpanded, string highlightedText)
        {
            BindedItem = item;
            IsExpanded = isExpanded;
        }

        public virtual void EndEditing()
        { }

        /// <summary>
        /// Null or empty actions leave any earlier list as it was; otherwise the list is copied, so
        /// later changes to the caller's list are not seen.
        /// </summary>
        internal void SetRowActions(IList<TabularDataRowAction> actions)
        {
            if (!actions.IsNullOrEmpty())
                _actions = new List<TabularDataRowAction>(actions);
        }

        /// <summary>
        /// Null when the row has no actions or none has the given name.
        /// </summary>
        public TabularDataRowAction GetRowAction(string name)
        {
            return _actions?.Find(action => action.Name == name);
        }

        public abstract void InitializeViews();

        /// <summary>
        /// A highlighted row gets the shared selection background; otherwise a FrameLayout root is
        /// painted white and any other root gets the selectable item background.
        /// </summary>
        protected void UpdateBackground(bool isHighlighted)
        {
            if (isHighlighted)
                ItemView.Background = UIHelper.SelectionHighlightBackground;
            else
            {
                if (ItemView is Android.Widget.FrameLayout)
                    ItemView.SetBackgroundColor(Color.White);
                else
                    ItemView.SetSelectableItemBackground();
            }
        }
        protected bool IsExpanded { get; private set; }

        #region [IDividerView]

        /// <summary>
        /// By default each row draws a divider with no side margins and an empty color.
        /// </summary>
        public virtual bool HasDivider => true;

        public virtual int DividerMarginLeft => 0;

        public virtual int DividerMarginRight => 0;

        public virtual UXColor DividerColor => UXColor.Empty;

        #endregion [IDividerView]
    }
}
