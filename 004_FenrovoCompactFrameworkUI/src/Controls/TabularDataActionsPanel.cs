/*
 * Keeps one Button per TabularDataRowAction in Actions. Buttons are added and removed as the
 * collection changes, and updated when an action's Visible or Text changes. A button's view id is
 * the absolute hash of the action name and its Tag holds the name, so a click is mapped back to
 * the action by name and raised as ActionClick. Two actions with the same name resolve to one id,
 * so only the first one gets a button. Dispose clears the collection while still subscribed, so
 * the clear notification detaches every button before the handlers are removed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Fenrovo.CompactFramework.Collections;
using Fenrovo.CompactFramework.Media;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;

namespace Fenrovo.CompactFramework.UI.Controls
{
    public class TabularDataActionsPanel : LinearLayout
    {
        public event EventHandler<TabularDataRowActionEventArgs> ActionClick;

        /// <summary>
        /// Created by Actions together with both collection subscriptions.
        /// </summary>
        private ObservableCollection<TabularDataRowAction> _actions;

        protected TabularDataActionsPanel(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public TabularDataActionsPanel(Context context) : this(context, null)
        {
        }

        public TabularDataActionsPanel(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TabularDataActionsPanel(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public TabularDataActionsPanel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // release actions
                if (_actions != null)
                {
                    // The Clear happens before unsubscribing so that OnActionsCollectionChanging
                    // can still remove the buttons and PropertyChanged handlers.
                    _actions.Clear();
                    _actions.CollectionChanging -= OnActionsCollectionChanging;
                    _actions.CollectionChanged -= OnActionsCollectionChanged;
                    _actions = null;
                }
            }
            base.Dispose(disposing);
        }

        public ObservableCollection<TabularDataRowAction> Actions
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new ObservableCollection<TabularDataRowAction>();
                    _actions.CollectionChanging += OnActionsCollectionChanging;
                    _actions.CollectionChanged += OnActionsCollectionChanged;
                }

                return _actions;
            }
        }

        private Button CreateButton(TabularDataRowAction action)
        {
            var actionButton = new Button(Context)
            {
                Id = Math.Abs(HashHelper.GetHashCode(action.Name)),
                Text = action.Text,
                Tag = action.Name,
                Visibility = action.Visible ? ViewStates.Visible : ViewStates.Gone,
                Gravity = GravityFlags.Center
            };

            if (!String.IsNullOrEmpty(action.ImageName))
            {
                // Places the image above the text.
                actionButton.SetCompoundDrawablesWithIntrinsicBounds(null, ImageHelper.GetDrawable(Context, action.ImageName), null, null);
            }
            actionButton.SetBackgroundColor(action.BackgroundColor);
            actionButton.SetTextColor(Color.White);

            return actionButton;
        }

        private Button GetActionButton(TabularDataRowAction action)
        {
            // Finds the button by recomputing the id from the name, so renaming an action after it
            // is added makes its button unreachable.
            Int32 actionButtonId = Math.Abs(HashHelper.GetHashCode(action.Name));
            return FindViewById<Button>(actionButtonId);
        }

        private void AddActionButton(TabularDataRowAction action)
        {
            Button actionButton = GetActionButton(action);
            // Guards against duplicates, so each id gets one button and one PropertyChanged
            // subscription.
            if (actionButton == null)
            {
                actionButton = CreateButton(action);
                actionButton.Click += OnActionButtonClick;
                // Width wraps the content and height fills the panel.
                AddView(actionButton, WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.MatchParent);
                action.PropertyChanged += OnActionPropertyChanged;
            }
        }

        private void RemoveActionButton(TabularDataRowAction action)
        {
            // When no button is found, the action's PropertyChanged handler is left as is.
            Button actionButton = GetActionButton(action);
            if (actionButton != null)
            {
                actionButton.Click -= OnActionButtonClick;
                RemoveView(actionButton);
                action.PropertyChanged -= OnActionPropertyChanged;
            }
        }

        private void OnActionsCollectionChanging(object sender, CollectionChangingEventArgs<TabularDataRowAction> e)
        {
            // Handled before the change, because after a Clear the collection is empty and the old
            // buttons could no longer be listed.
            if (e.ChangeType == CollectionChangeType.Clear)
            {
                foreach (var action in _actions)
                {
                    RemoveActionButton(action);
                }
            }
        }

        private void OnActionsCollectionChanged(object sender, CollectionChangedEventArgs<TabularDataRowAction> e)
        {
            switch (e.ChangeType)
            {
                case CollectionChangeType.Add:
                    AddActionButton(e.Element);
                    break;
                // Adds buttons for every current item; items that already have a button are
                // skipped by AddActionButton.
                case CollectionChangeType.Reset:
                    foreach (var action in _actions)
                    {
                        AddActionButton(action);
                    }
                    break;
                case CollectionChangeType.Remove:
                    RemoveActionButton(e.Element);
                    break;
            }
        }

        private void OnActionButtonClick(object sender, EventArgs e)
        {
            // The name is read from Tag. If the action has since left the collection, no event is
            // raised.
            string actionName = Convert.ToString(((Button)sender).Tag);
            TabularDataRowAction action = _actions.FirstOrDefault(a => a.Name == actionName);
            if (action != null)
            {
                ActionClick?.Invoke(this, new TabularDataRowActionEventArgs(action));
            }
        }

        private void OnActionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TabularDataRowAction action = (TabularDataRowAction)sender;
            Button actionButton = GetActionButton(action);
            if (actionButton == null)
            {
                return;
            }

            // Only Visible and Text are mirrored; other properties, such as the image and
            // background color, are read once when the button is created.
            switch (e.PropertyName)
            {
                case nameof(TabularDataRowAction.Visible):
                    actionButton.SetVisible(action.Visible, true);
                    break;
                case nameof(TabularDataRowAction.Text):
                    actionButton.Text = action.Text;
                    break;
            }
        }
    }
}
