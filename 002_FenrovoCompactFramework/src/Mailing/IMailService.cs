using System.Collections.Generic;
using Fenrovo.CompactFramework.Presentation;

namespace Fenrovo.CompactFramework.Mailing
{
    /// <summary>
    /// An e-mail to hand to the device's mail application.
    /// </summary>
    public class MailInfo
    {
        public IList<string> Recipients { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        /// <summary>
        /// Paths of the files to attach.
        /// </summary>
        public IList<string> Attachment { get; set; }
    }

    public interface IMailService
    {
        /// <summary>
        /// Opens the mail application with the message filled in, from the given view; the user
        /// sends it. imageAttachments says the attachments are pictures rather than documents.
        /// </summary>
        void SendMail(MailInfo mailInfo, IView view, bool imageAttachments = false);
    }
}
