/*
 * Binds one message row: a name, the subject, the content, date and time, with an icon chosen by
 * the importance flag. Which name is shown and whether unread styling applies depend on the static
 * SelectedCategory. MessagesFragment sets it on each tab change, so all holders share one category
 * at a time. ActionDelete is the action name that the fragment's row action handler compares
 * against.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;

using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.CompactFramework.Utils;
using Fenrovo.Taltedex.Presenters;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Messages;
using Fenrovo.Taltedex.Properties;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Message row item view holder
    /// </summary>
    internal class MessageRowItemHolder : DataListRowItemViewHolder<MessageRowItem>
    {
        #region constants

        /// <summary>
        /// Name given to the delete row action in MessagesFragment.GetRowActions and checked in its
        /// click handler; both sides must use this constant.
        /// </summary>
        internal const string ActionDelete = "Delete";

        #endregion

        #region constructors

        /// <summary>
        /// Xamarin.Android constructor that wraps an existing Java object; the single-view
        /// constructor below is the one MessagesFragment's row factory calls.
        /// </summary>
        public MessageRowItemHolder(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public MessageRowItemHolder(View itemView) : base(itemView) { }

        #endregion

        #region properties

        /// <summary>
        /// Static, so one value is shared by every holder; MessagesFragment.HandleTabSelectedAsync
        /// assigns it before calling the base tab handler.
        /// </summary>
        internal static MessageCategories SelectedCategory { get; set; }
        #endregion

        #region fields

        private TextView _textView3;

        #endregion

        #region methods

        /// <summary>
        /// Initialize views
        /// </summary>
        public override void InitializeViews()
        {
            base.InitializeViews();

            // textView3
            _textView3 = ItemView.FindViewById<TextView>(Resource.Id.textView3);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the third text view only on an explicit dispose, then always calls the
                // base.
                DisposeHelper.DisposeAndNullify(ref _textView3);
            }
            // call ancestor
            base.Dispose(disposing);
        }

        /// <summary>
        /// On update
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="isExpanded">Expanded flag</param>
        /// <param name="highlightedText">Highlighted text</param>
        protected override void OnUpdate(MessageRowItem item, bool isExpanded, string highlightedText)
        {
            // Inbox rows show the sender and mark unread messages. On any other tab the receiver
            // is shown and mustDraw is false, e.g. an unread message listed under another category
            // still gets the normal text color.
            var isMessageIncome = SelectedCategory == MessageCategories.Inbox;
            var mustDraw = isMessageIncome && !item.IsRead;
            SetIcon(item.IsImportant ? "MessagesImportantPlaceholder" : "MessagesPlaceholder");

            // name (sender/receiver)
            Text1Widget.SetTextColor(mustDraw ? UIHelper.PrimaryColor : UIHelper.TextColor);
            Text1Widget.SetHighlightedText(isMessageIncome ? item.SenderName : item.ReceiverName, highlightedText);
            
            // subject
            Text2Widget.SetTextColor(mustDraw ? UIHelper.PrimaryColor : UIHelper.TextColor);
            // The second argument is mustDraw, so the subject follows the same unread rule as the
            // color set just above.
            Text2Widget.SetText(item.Subject, mustDraw);

            // content
            _textView3.Text = item.Content;

            // Date
            Info1Widget.Text = item.FormattedDate;
            // Time
            Info2Widget.Text = item.FormattedTime;
        }
        #endregion
    }
}
