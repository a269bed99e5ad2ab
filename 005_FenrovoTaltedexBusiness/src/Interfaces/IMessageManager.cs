/*
 * Contract for messages by category and user, the new-message count, deletion, and asynchronous
 * lookup of a picture URL or derogation text from a picture context.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;

namespace Fenrovo.Taltedex.Business.Interfaces {

    public interface IMessageManager {
        IList<Message> GetMessages(MessageCategories categories, int userID);
        int GetNewMessagesCount();
        /// <summary>
        /// Returns a Message rather than nothing.
        /// </summary>
        Message DeleteMessage(Message message);
        Task<string> ProvidePictureURL(string pictureContext);
        Task<string> ProvideDerogation(string pictureContext);
    }

}
