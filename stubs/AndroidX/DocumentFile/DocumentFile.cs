// Stand-in of the AndroidX libraries (documentfile), written for this project: a document named by a uri, whose
// name is the file's for a "file" uri, else the display name its content provider answers (null without one).
using Android.Content;

namespace AndroidX.DocumentFile.Provider
{
    public partial class DocumentFile : Java.Lang.Object
    {
        private readonly Context _context;
        private readonly Android.Net.Uri _uri;

        private DocumentFile(Context context, Android.Net.Uri uri)
        {
            _context = context;
            _uri = uri;
        }

        public static DocumentFile FromSingleUri(Context context, Android.Net.Uri singleUri) => new DocumentFile(context, singleUri);

        public string Name
        {
            get
            {
                // Unlike AndroidX, which gives null here, a "file" uri yields its file name.
                if (_uri.Scheme == "file") return System.IO.Path.GetFileName(_uri.Path);
                using var cursor = _context.ContentResolver.Query(_uri, new[] { Android.Provider.MediaStore.MediaColumns.DisplayName }, null, null, null);
                return cursor != null && cursor.MoveToFirst() ? cursor.GetString(0) : null;
            }
        }
    }
}
