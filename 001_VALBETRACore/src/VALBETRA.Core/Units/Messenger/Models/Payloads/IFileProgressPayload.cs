/*
 * Receives FileUploadProgress values, the same type the upload and share services report through
 * Action<FileUploadProgress> callbacks.
 */
using VALBETRA.Core.Units.Files.Models;

namespace VALBETRA.Core.Units.Messenger.Models.Payloads
{
    public interface IFileProgressPayload
    {
        void UpdateProgress(FileUploadProgress progress);
    }
}
