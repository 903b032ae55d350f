// Stand-in of Mono.Android (the Android host), written for this project: the device's table of file extensions
// and their MIME types (the common ones).
using System.Collections.Generic;

namespace Android.Webkit
{
    public partial class MimeTypeMap : Java.Lang.Object
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            { "pdf", "application/pdf" }, { "doc", "application/msword" }, { "docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { "xls", "application/vnd.ms-excel" }, { "xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { "zip", "application/zip" }, { "txt", "text/plain" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "png", "image/png" },
            { "gif", "image/gif" }, { "mp4", "video/mp4" }, { "mp3", "audio/mpeg" }
        };

        private MimeTypeMap()
        {
        }

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension) => extension != null && Types.TryGetValue(extension, out var type) ? type : null;
    }
}
