using VALBETRA.Core.Units.Files.Models;

namespace VALBETRA.Core.Units.Messenger.Models
{
    /// <summary>
    /// Upload progress of the file of a message, the message known by its create time.
    /// </summary>
    public class MessageUploadingProgress
    {
        public long CreateTime { get; set; }

        public FileUploadProgress Progress { get; set; }
    }
}
