/*
 * Reads and changes local messages and fetches picture and derogation data from the Taltedex web
 * server. Message queries go through Message filter specifications or direct SQL on _Messages.
 * They use either a given user ID or the current employee from ApplicationContext. Each of the two
 * web calls builds a RestClient from the urlTaltedexWeb setting. They return an empty string when
 * the response is not OK, and return it after logging if anything throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using RestSharp;
using Fenrovo.CompactFramework.BusinessObjects;
using Fenrovo.CompactFramework.ComponentModel;
using Fenrovo.CompactFramework.Logging;
using Fenrovo.Taltedex.Business.Common;
using Fenrovo.Taltedex.Business.Interfaces;
using Fenrovo.Taltedex.Business.Model;
using Fenrovo.Taltedex.Business.Model.Messages;
using Fenrovo.Taltedex.Business.Services;

namespace Fenrovo.Taltedex.Business.Data
{
    internal class MessageManager : TaltedexManager, IMessageManager
    {
        #region Instance Methods

        public IList<Message> GetMessages(MessageCategories categories, int userID)
        {
            // Deleted messages are always excluded. Inbox narrows to messages addressed to the
            // user and Sent to those the user wrote; any other category returns every non-deleted
            // message.
            IFilterSpecification<Message> spec = BusinessObjectBase<Message>.PropertyEquals("Deleted", false);
            switch (categories)
            {
                case MessageCategories.Inbox:
                    spec = spec.And(BusinessObjectBase<Message>.PropertyEquals("ToUserID", userID));
                    break;
                case MessageCategories.Sent:
                    spec = spec.And(BusinessObjectBase<Message>.PropertyEquals("UserID", userID));
                    break;
            }

            return Message.GetByFilter(spec);
        }

        public int GetNewMessagesCount()
        {
            // Counts unread, non-deleted messages addressed to the current employee's user, not to
            // a passed-in user.
            return DataContext.Database.ExecuteScalar<int>(
                "SELECT COUNT(*) FROM [_Messages] WHERE [Deleted] = 0 AND [ReadStatus] = 0 AND [ToUserID] = @toUserID",
                DataContext.Database.CreateParameter("toUserID", DbType.Int32,
                                                     ApplicationContext.Current.CurrentEmployeeInfo.UserID)
                );
        }

        public Message DeleteMessage(Message message)
        {
            // A synchronized message is only flagged Deleted and saved; an unsynchronized one has
            // its row removed. Callers must use the return value, which is the saved message or
            // null.
            if (message.IsSynchronized)
            {
                message.Deleted = true;
                message = Message.Save(message);
            }
            else
            {
                DataContext.Database.ExecuteNonQuery("DELETE FROM [_Messages] WHERE [ID] = @ID",
                                                     DataContext.Database.CreateParameter("ID", DbType.Int32,
                                                                                          message.ID));
                message = null;
            }
            return message;
        }

        public async Task<string> ProvidePictureURL(string pictureContext)
        {
            var url = String.Empty;
            try
            {
                RestClient client = new RestClient(ApplicationContext.Current.GetSetting<string>("urlTaltedexWeb", false));

                var request = new RestRequest(@"/server/api/picture/url");

                // Every closing brace in the context gets the current user ID added before it:
                // with user 7, {"a":1} becomes {"a":1,"userId":7}.
                string context = pictureContext.Replace("}", string.Format(",\"userId\":{0}}}",
                    ApplicationContext.Current.CurrentEmployeeInfo.UserID));

                request.AddParameter("context", context);

                var response = await client.ExecuteTaskAsync(request);
                // The body arrives as a JSON string, so the surrounding quotes are trimmed to
                // leave the bare URL.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    url = response.Content.Trim('"');
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to get picture url from context");
            }

            return url;
        }

        public async Task<string> ProvideDerogation(string pictureContext)
        {
            var derogation = String.Empty;
            try
            {
                RestClient client = new RestClient(ApplicationContext.Current.GetSetting<string>("urlTaltedexWeb", false));

                // Takes the text after the first colon, minus the final character: {"id":42} gives
                // 42.
                var idAux = pictureContext.Substring(pictureContext.IndexOf(':')+1, pictureContext.Length-pictureContext.IndexOf(':')-2);
                var request = new RestRequest(@"server/api/operation/order/derogation/"+idAux);
                request.AddParameter("permissionId", 0);
                var response = await client.ExecuteTaskAsync(request);
                // Unlike the URL call, the body is returned untrimmed.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    derogation = response.Content;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occured while trying to get derogation from context");
            }

            return derogation;
        }

        #endregion
    }
}
