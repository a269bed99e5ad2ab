/*
 * Carries the messages screen state handed to MessagesActivity, the activity type the constructor
 * passes to the base. VerifyReadMessages is copied into the fragment arguments by
 * MessagesActivity.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.CompactFramework.UI.Controls;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Common;
using Fenrovo.Taltedex.Documents;
using Fenrovo.Taltedex.Presenters.Messages;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Messages view proxy
    /// </summary>
    public class MessagesViewProxy : TabListViewProxy, IMessagesView
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public MessagesViewProxy() : base(typeof(MessagesActivity))
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Verify unread messages flag
        /// </summary>
        public bool VerifyReadMessages { get; set; }

        /// <summary>
        /// Settable only inside this assembly; MessagesActivity does not put it into the fragment
        /// arguments.
        /// </summary>
        public MessageCategories SelectedCategory { get; internal set; }
        #endregion
    }
}
