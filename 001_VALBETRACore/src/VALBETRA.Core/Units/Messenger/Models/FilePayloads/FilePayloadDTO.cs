/*
 * Serializable description of a file attachment. It holds the link, display name, byte size,
 * document type and an optional description. FilePayload deserializes it from JSON and attaches
 * upload progress to it.
 */
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Units.Associations.Enums;
using VALBETRA.Core.Units.Files.Models;
using MvvmCross;
using Newtonsoft.Json;
using System.IO;

namespace VALBETRA.Core.Units.Messenger.Models.FilePayloads
{
    public class FilePayloadDTO : IPayloadDTO
    {
        static int random;

        public string Link { get; set; }

        public string Name { get; set; }

        public long Size { get; set; }

        public string Description { get; set; }

        public DocumentType Type { get; set; }

        public FileUploadProgress Progress { get; set; }

        public FilePayloadDTO()
        { }

        public FilePayloadDTO(string link, string name, long size, DocumentType type)
        {
            Link = link;
            Name = name;
            Size = size;
            Type = type;
        }

        public FilePayloadDTO(string link)
        {
            Link = link;
        }

        /// <summary>
        /// Builds the DTO from a local path. Name is the last path segment, so
        /// "/data/docs/report.pdf" gives "report.pdf". Type comes from the GetFileType task, and
        /// .Result blocks the calling thread until that task completes.
        /// </summary>
        public FilePayloadDTO(string filePath, long size, string description = null)
        {
            Link = filePath;
            Name = Path.GetFileName(filePath);
            Size = size;
            Type = filePath.GetFileType().Result;
            Description = description;
        }

        /// <summary>
        /// Only stores the progress snapshot. FilePayload.UpdateSize reads it to render sent versus
        /// total bytes.
        /// </summary>
        public void UpdateProgress(FileUploadProgress progress)
        {
            Progress = progress;
        }
    }
}
