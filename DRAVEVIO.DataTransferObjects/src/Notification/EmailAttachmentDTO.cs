/*
 * Names an email attachment by file location and file name.
 */
namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class EmailAttachmentDTO
    {
        public string fileLocation { get; set; }
        public string fileName { get; set; }
    }
}
