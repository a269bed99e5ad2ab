/*
 * Builds an Android send intent from a MailInfo and starts it through a chooser, so the user picks
 * the mail application. Attachments are filtered to files that exist and become file addresses.
 * Their count decides both the intent action and how the stream extra is set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Fenrovo.CompactFramework.Presentation;
using Fenrovo.CompactFramework.Runtime;

namespace Fenrovo.CompactFramework.Mailing
{
    /// <summary>
    /// Hands the message to the mail application the user picks; attachments go as file
    /// addresses. Missing attachment files are left out.
    /// </summary>
    public class MailService : IMailService
    {
        public void SendMail(MailInfo mailInfo, IView view, bool imageAttachments = false)
        {
            Guard.ArgumentNull(mailInfo, nameof(mailInfo));

            // Null or empty paths and missing files are dropped silently, so the mail may go out
            // with fewer attachments than MailInfo lists.
            var attachments = (mailInfo.Attachment ?? new List<string>())
                .Where(path => !string.IsNullOrEmpty(path) && File.Exists(path))
                .Select(path => Android.Net.Uri.FromFile(new Java.IO.File(path)))
                .ToList();

            var intent = new Intent(attachments.Count > 1 ? Intent.ActionSendMultiple : Intent.ActionSend);
            // Without attachments the message MIME type lets mail applications offer themselves.
            // Otherwise all attachments share one type, image or PDF, depending on
            // imageAttachments.
            intent.SetType(attachments.Count == 0 ? "message/rfc822" : imageAttachments ? "image/*" : "application/pdf");
            // Null or empty recipient entries are removed; a null list gives an empty array.
            intent.PutExtra(Intent.ExtraEmail, (mailInfo.Recipients ?? new string[0]).Where(r => !string.IsNullOrEmpty(r)).ToArray());
            intent.PutExtra(Intent.ExtraSubject, mailInfo.Subject ?? string.Empty);
            intent.PutExtra(Intent.ExtraText, mailInfo.Body ?? string.Empty);
            if (attachments.Count == 1)
            {
                // One attachment goes as a single stream extra and several go as a list, to match
                // ActionSend and ActionSendMultiple.
                intent.PutExtra(Intent.ExtraStream, attachments[0]);
            }
            else if (attachments.Count > 1)
            {
                intent.PutParcelableArrayListExtra(Intent.ExtraStream, attachments.Cast<Android.OS.IParcelable>().ToList());
            }

            // Lets the receiving application read the attached files.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            var context = CrossCurrentActivity.Current.Context;
            var chooser = Intent.CreateChooser(intent, mailInfo.Subject ?? string.Empty);
            // Android needs NewTask when an activity is started from a context that is not itself
            // an activity.
            if (!(context is Activity))
            {
                chooser.AddFlags(ActivityFlags.NewTask);
            }

            context.StartActivity(chooser);
        }
    }
}
