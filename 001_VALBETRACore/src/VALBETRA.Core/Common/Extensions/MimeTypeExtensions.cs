using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VALBETRA.Core.Common.Extensions
{
    /// <summary>
    /// The MIME types of the files the app sends and receives, and the file names it keeps them under.
    /// </summary>
    public static class MimeTypeExtensions
    {
        public const string PdfMimeType = "application/pdf";

        public const string ImageType = "image/*";

        public static readonly List<string> DocMimeTypes = new List<string>
        {
            "application/msword",
            "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
            "application/vnd.oasis.opendocument.text",
            "application/rtf",
            "text/plain"
        };

        public static readonly List<string> XlsMimeTypes = new List<string>
        {
            "application/vnd.ms-excel",
            "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
            "application/vnd.oasis.opendocument.spreadsheet",
            "text/csv"
        };

        private const string DefaultMimeType = "application/octet-stream";

        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>
        {
            { "pdf", PdfMimeType },
            { "jpg", "image/jpeg" },
            { "jpeg", "image/jpeg" },
            { "png", "image/png" },
            { "gif", "image/gif" },
            { "bmp", "image/bmp" },
            { "webp", "image/webp" },
            { "heic", "image/heic" },
            { "doc", DocMimeTypes[0] },
            { "docx", DocMimeTypes[1] },
            { "odt", DocMimeTypes[2] },
            { "rtf", DocMimeTypes[3] },
            { "txt", DocMimeTypes[4] },
            { "xls", XlsMimeTypes[0] },
            { "xlsx", XlsMimeTypes[1] },
            { "ods", XlsMimeTypes[2] },
            { "csv", XlsMimeTypes[3] },
            { "zip", "application/zip" }
        };

        /// <summary>
        /// The MIME type of a file extension (with or without the dot).
        /// </summary>
        public static string GetMimeType(this string extension)
        {
            var key = (extension ?? string.Empty).TrimStart('.').ToLowerInvariant();
            return MimeTypes.TryGetValue(key, out var mimeType) ? mimeType : DefaultMimeType;
        }

        /// <summary>
        /// The file extension (without the dot) of a MIME type, or empty when it is not known.
        /// </summary>
        public static string GetExtension(string mimeType)
        {
            var type = (mimeType ?? string.Empty).Split(';')[0].Trim().ToLowerInvariant();
            return MimeTypes.FirstOrDefault(x => x.Value == type).Key ?? string.Empty;
        }

        /// <summary>
        /// The name a downloaded file is kept under: the file's name without its extension,
        /// or the last part of its path when it has no name.
        /// </summary>
        public static string GetFileNameWithoutExtension(this string fileName, string filePath)
        {
            var name = Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
            if (!string.IsNullOrEmpty(name))
            {
                return name;
            }

            return Path.GetFileNameWithoutExtension((filePath ?? string.Empty).Split('?')[0]);
        }
    }
}
