/*
 * Tabbed list of messages in which each tab's Tag holds a message category. On a tab switch the
 * category is first copied to MessageRowItemHolder.SelectedCategory, then the base tab handler
 * runs, then the presenter refreshes its toolbar actions. Tapping a row opens the message through
 * the presenter. The delete row action removes it, but only while AquireLock(true) succeeds. Row
 * handlers are attached in InitializeWidgets and detached in OnDestroyView, so each view creation
 * subscribes once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Messages;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Messages fragment
    /// </summary>
    public class MessagesFragment : TabListFragment<MessagesPresenter>, IMessagesView
    {
        #region constants

        /// <summary>
        /// Verify unread messages constant
        /// </summary>
        public const string VerifyReadMessagesKey = "VerifyUnreadMessages";

        #endregion

        #region methods
        /// <summary>
        /// Initialize from arguments
        /// </summary>
        /// <param name="args">Arguments</param>
        protected override void InitializeFromArguments(Bundle args)
        {
            // Same literal key MessagesActivity writes the title under.
            Title = args.GetString("Title");
            // GetBoolean gives false when the key is missing.
            VerifyReadMessages = args.GetBoolean(VerifyReadMessagesKey);
        }

        /// <summary>
        /// Initialize widgets
        /// </summary>
        /// <param name="view">Root view</param>
        protected override void InitializeWidgets(View view)
        {
            // call ancestor
            base.InitializeWidgets(view);

            // Android's TabLayout gravity 0 is fill and 1 is center, so tabs fill the width on
            // phones and are centered on other devices.
            TabLayout.TabMode = TabLayout.ModeFixed;
            TabLayout.TabGravity = IsRunningOnPhone ? 0 : 1;
            // notifications
            ListView.RowClick += OnListRowClick;
            // Both subscriptions are undone in OnDestroyView; without that, every recreated view
            // would add another pair of handlers.
            ListView.RowActionClick += OnListRowActionClick;

            // parent activity banner (every fragment must set its own banner)
            Activity.Title = Title;
        }

        public override void OnDestroyView()
        {
            // Unsubscribing is guarded against a null ListView before the base tears the view
            // down.
            if (ListView != null)
            {
                // controls
                ListView.RowClick -= OnListRowClick;
                ListView.RowActionClick -= OnListRowActionClick;
            }
            //
            base.OnDestroyView();
        }

        /// <summary>
        /// Provide list rows info
        /// </summary>
        /// <returns>List rows info</returns>
        protected override IList<TabularDataRowInfo> ProvideListRowsInfo()
        {
            // The factory lambda builds holders from the row view alone, since
            // MessageRowItemHolder takes no presenter.
            return new TabularDataRowInfo[]
            {
                new TabularDataRowInfo(Resource.Layout.MessageRowItem, typeof(MessageRowItemHolder), itemView => new MessageRowItemHolder(itemView))
            };
        }

        /// <summary>
        /// Get row actions
        /// </summary>
        /// <param name="rowInfo">Row info</param>
        /// <returns>Row actions</returns>
        public override IList<TabularDataRowAction> GetRowActions(TabularDataRowInfo rowInfo)
        {
            // One delete action per row, named with MessageRowItemHolder.ActionDelete so
            // OnListRowActionClick can recognise it.
            return new TabularDataRowAction[]
                   {
                       TabularDataRowAction.CreateDeleteAction(MessageRowItemHolder.ActionDelete)
                   };
        }
        protected override Task HandleTabSelectedAsync()
        {
            // Assigned before the base call so any rows bound from here on use the new category's
            // sender/receiver and unread rules.
            MessageRowItemHolder.SelectedCategory = SelectedCategory;
            //
            var task = base.HandleTabSelectedAsync();
            //
            // refresh toolbar icons
            Presenter.RefreshNavigationActions();
            //
            return task;
        }

        #endregion

        #region properties

        public MessageCategories SelectedCategory
        {
            get
            {
                // Reads the selected tab's Tag as a category number, e.g. a Tag of 1 gives
                // category value 1. With no selected tab or a null Tag it falls back to 0.
                return (MessageCategories)Convert.ToInt32(GetSelectedTab()?.Tag ?? 0);
            }
        }

        /// <summary>
        /// Verify unread messages flag
        /// </summary>
        public bool VerifyReadMessages { get; set; }

        #endregion

        #region Private

        /// <summary>
        /// async void event handler: nothing awaits it, so every exception is caught here and
        /// passed to HandleExceptionAsync.
        /// </summary>
        private async void OnListRowClick(object sender, RowClickEventArgs e)
        {
            try
            {
                // A null row item is skipped and nothing is opened.
                MessageRowItem item = GetRowItem<MessageRowItem>(e.RowIndex);
                if (item != null)
                {
                    await Presenter.ShowMessageAsync(item);
                }
            }
            catch (Exception exc)
            {
                await HandleExceptionAsync(exc);
            }
        }
        private async void OnListRowActionClick(object sender, RowActionClickEventArgs e)
        {
            // Other actions are ignored, and a failed AquireLock returns before the try block, so
            // ReleaseLock in finally runs only after the lock was actually acquired.
            if (e.Action.Name != MessageRowItemHolder.ActionDelete || !AquireLock(true))
            {
                return;
            }
            try
            {
                MessageRowItem item = GetRowItem<MessageRowItem>(e.RowIndex);
                if (item != null)
                {
                    await Presenter.DeleteMessageAsync(item);
                }
            }
            catch (Exception exc)
            {
                await HandleExceptionAsync(exc);
            }
            finally
            {
                ReleaseLock();
            }
        }

        #endregion
    }
}
