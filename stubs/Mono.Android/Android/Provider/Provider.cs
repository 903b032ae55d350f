// Stand-in of Mono.Android (the Android host), written for this project: the system providers' contracts (the
// media store's addresses and columns, the documents providers). The stand-in device has neither a media store nor
// a documents provider, so nothing is inserted and no uri is a document's.
using Android.Content;
using Android.Graphics;

namespace Android.Provider
{
    public static partial class MediaStore
    {
        public static partial class MediaColumns
        {
            public const string Data = "_data";
            public const string DisplayName = "_display_name";
            public const string Size = "_size";
        }

        public static partial class Images
        {
            public static partial class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");

                /// <summary>Adds a picture to the gallery; there is no gallery here, so it fails and answers null.</summary>
                public static string InsertImage(ContentResolver cr, Bitmap source, string title, string description) => null;

                public static partial class InterfaceConsts
                {
                    public const string Data = MediaColumns.Data;
                }
            }
        }

        public static partial class Video
        {
            public static partial class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media");
            }
        }

        public static partial class Audio
        {
            public static partial class Media
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media");
            }
        }
    }

    public static partial class DocumentsContract
    {
        /// <summary>The document id of a documents provider's uri (".../document/ID").</summary>
        public static string GetDocumentId(Android.Net.Uri documentUri)
        {
            var segments = documentUri.PathSegments;
            if (segments.Count >= 2 && segments[0] == "document") return segments[1];
            if (segments.Count >= 4 && segments[0] == "tree" && segments[2] == "document") return segments[3];
            throw new Java.Lang.IllegalArgumentException("Invalid URI: " + documentUri);
        }

        /// <summary>Whether a uri is a documents provider's: the stand-in device has no documents provider.</summary>
        public static bool IsDocumentUri(Context context, Android.Net.Uri uri) => false;
    }
}
