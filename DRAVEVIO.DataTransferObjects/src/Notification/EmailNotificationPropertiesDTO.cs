/*
 * Email settings for a notification: a subject, a list of recipient strings, an HTML flag and
 * attachments.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class EmailNotificationPropertiesDTO
    {
        public string subject { get; set; }
        public IList<string> recipients { get; set; }
        public bool isHtml { get; set; }
        public IList<EmailAttachmentDTO> attachments { get; set; }
    }
}
