// Stand-in of Mono.Android (the Android host), written for this project: the device's content providers. The
// content it serves is the app's own files ("file" uris and the "content" uris of the app's file provider, see
// AndroidX.Core.Content.FileProvider) and the files of the device folder that its files app shares with other apps
// (SharedFileUri). A uri of any other provider answers as an absent provider does: no type, no cursor, and a
// FileNotFoundException when it is opened.
using System;
using System.IO;
using System.Linq;
using Android.Database;

namespace Android.Content
{
    public partial class ContentResolver : Java.Lang.Object
    {
        internal ContentResolver(Context context)
        {
            Context = context;
        }

        internal Context Context { get; }

        /// <summary>The file behind a uri, when the uri names one of the app's files.</summary>
        internal static string FileOf(Android.Net.Uri uri)
        {
            if (uri == null) return null;
            if (uri.Scheme == "file") return uri.Path;
            if (uri.Scheme == "content" && uri.Authority != null && uri.Authority == FileProviderAuthority && uri.Path.StartsWith("/root/", StringComparison.Ordinal))
            {
                return uri.Path.Substring("/root".Length);
            }
            if (uri.Scheme == "content" && uri.Authority == FilesAppAuthority)
            {
                return Path.Combine(Android.OS.Environment.DeviceRoot, uri.Path.TrimStart('/'));
            }
            return null;
        }

        private const string FilesAppAuthority = "com.android.files.provider";

        /// <summary>The uri under which the device's files app shares a file of the device folder (a path relative to it).</summary>
        public static Android.Net.Uri SharedFileUri(string path) =>
            Android.Net.Uri.Parse("content://" + FilesAppAuthority + "/" + string.Join("/", path.Split('/', '\\').Select(System.Uri.EscapeDataString)));

        /// <summary>The authority of the app's file provider, once it handed out a uri.</summary>
        internal static string FileProviderAuthority { get; set; }

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            var path = FileOf(uri);
            if (path == null || !File.Exists(path)) throw new Java.IO.FileNotFoundException("No content provider: " + uri);
            return File.OpenRead(path);
        }

        public string GetType(Android.Net.Uri uri)
        {
            var path = FileOf(uri);
            return path == null || uri.Scheme == "file" ? null : Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(path).TrimStart('.').ToLowerInvariant()) ?? "application/octet-stream";
        }

        /// <summary>A file provider's answer: the file's display name and size.</summary>
        public ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var path = FileOf(uri);
            if (path == null || uri.Scheme == "file" || !File.Exists(path)) return null;
            var columns = projection ?? new[] { Provider.MediaStore.MediaColumns.DisplayName, Provider.MediaStore.MediaColumns.Size };
            var row = Array.ConvertAll(columns, c => c == Provider.MediaStore.MediaColumns.DisplayName ? Path.GetFileName(path)
                : c == Provider.MediaStore.MediaColumns.Size ? new FileInfo(path).Length.ToString(System.Globalization.CultureInfo.InvariantCulture) : null);
            return new MatrixCursor(columns, row);
        }
    }

    public static partial class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) =>
            Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public partial class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}
