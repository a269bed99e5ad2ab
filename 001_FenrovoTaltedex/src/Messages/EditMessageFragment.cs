/*
 * Detail screen for editing one message. It restores the message and its category from the
 * arguments EditMessageActivity built, switches on icons in the detail view, and leaves the save
 * confirmation question to the presenter. The key constants are nameof the two properties, so the
 * activity and the fragment share one spelling of each key.
 */
using System;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Serialization;
using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Presenters.Messages;
using Message = Fenrovo.Taltedex.Business.Model.Messages.Message;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Edit message fragment
    /// </summary>
    public class EditMessageFragment : DetailFragment<EditMessagePresenter>, IEditMessageView
    {
        #region methods

        /// <summary>
        /// Initialize from arguments
        /// </summary>
        /// <param name="args">Arguments</param>
        protected override void InitializeFromArguments(Bundle args)
        {
            // Inverse of the activity's JsonHelper.SerializeObject call on the same key.
            Message = JsonHelper.DeserializeObject<Message>(args.GetString(MessageKey));
            // Android's GetInt returns 0 for a missing key, so without an entry the category
            // becomes the MessageCategories value 0.
            Category = (MessageCategories)args.GetInt(CategoryKey);
        }
        /// <summary>
        /// Initialize widgets
        /// </summary>
        /// <param name="view">Root view</param>
        protected override void InitializeWidgets(View view)
        {
            // call ancestor
            base.InitializeWidgets(view);

            // Both icon settings are made between BeginInit and EndInit; any further DetailView
            // setup belongs inside this pair, and EndInit must follow each BeginInit.
            DetailView.BeginInit();
            // controls
            DetailView.VisibleIcons = true;
            DetailView.ShowDefaultIcons = true;
            DetailView.EndInit();
        }

        /// <summary>
        /// Handle confirmation
        /// </summary>
        /// <returns>Confirmation view result</returns>
        protected override async Task<ViewResult> OnConfirmSaving()
        {
            // Whether saving goes ahead is decided by the presenter; its ViewResult is returned
            // unchanged.
            return await Presenter.GetSavingConfirmation();
        }
        #endregion

        #region properties

        /// <summary>
        /// Message
        /// </summary>
        public Message Message { get; set; }

        /// <summary>
        /// Category
        /// </summary>
        public MessageCategories Category { get; set; }

        #endregion

        #region constants

        /// <summary>
        /// Message constant
        /// </summary>
        public const string MessageKey = nameof(Message);

        /// <summary>
        /// Category constant
        /// </summary>
        public const string CategoryKey = nameof(Category);

        #endregion
    }
}
