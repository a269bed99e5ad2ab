using Android.Content;

using Fenrovo.CompactFramework.UI;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Presenters.Messages;

namespace Fenrovo.Taltedex.Messages
{
    /// <summary>
    /// Edit message view proxy
    /// </summary>
    public class EditMessageViewProxy : DetailViewProxy, IEditMessageView
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public EditMessageViewProxy() : base(typeof(EditMessageActivity))
        {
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
    }
}
