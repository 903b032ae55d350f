/*
 * Turns Android content and file URIs into file-system paths, choosing a strategy from the URI's
 * provider authority and scheme. PathToMedia handles download, media-store, gallery and photo or
 * FileProvider URIs, then falls back to PathToFile. PathToFile covers downloads, media and
 * external-storage documents, and plain content and file schemes. Most lookups read the _data
 * column through GetDataColumn, and when that finds nothing for a download, the content is copied
 * into a uniquely named file under the cache documents directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using VALBETRA.Core.Settings;
using Uri = Android.Net.Uri;

namespace VALBETRA.Droid.Extensions;

public static class UriExtensions {

    /// <summary>
    /// Name of the app-cache subdirectory that GetDocumentCacheDir creates and that PathToFile
    /// copies unresolved downloads into.
    /// </summary>
    public static string DOCUMENTS_DIR = "documents";
    /// <summary>
    /// Maps a lowercase extension, without its dot, to a MIME type. The default comparer is
    /// case-sensitive, so a key such as PDF would not match.
    /// </summary>
    public static Dictionary<string, string> TypeDictionary = new() {
        {"doc", "application/msword"},
        {"docx", "application/msword"},
        {"pdf", "application/pdf"},
        {"ppt", "application/vnd.ms-powerpoint"},
        {"pptx", "application/vnd.ms-powerpoint"},
        {"xls", "application/vnd.ms-excel"},
        {"xlsx", "application/vnd.ms-excel"},
        {"zip", "application/zip"},
        {"rar", "application/zip"},
        {"rtf", "application/rtf"},
        {"wav", "audio/x-wav"},
        {"mp3", "audio/x-wav"},
        {"m4a", "audio/m4a"},
        {"gif", "image/gif"},
        {"jpg", "image/jpeg"},
        {"jpeg", "image/jpeg"},
        {"png", "image/jpeg"},
        {"txt", "text/plain"},
        {"3gp", "video/*"},
        {"mpg", "video/*"},
        {"mpe", "video/*"},
        {"mpeg", "video/*"},
        {"mp4", "video/*"},
        {"avi", "video/*"}
    };


    public static string PathToMedia(this Uri mediaUri) {
        try {
            if (IsDownloadsDocument(mediaUri)) {
                var id = DocumentsContract.GetDocumentId(mediaUri);
                // Download IDs that are not plain numbers, such as raw: paths, are passed to
                // PathToFile, which handles the raw: prefix.
                if (!long.TryParse(id, out var numericId)) return PathToFile(mediaUri);
                var contentUri = ContentUris.WithAppendedId(Uri.Parse("content://downloads/public_downloads"), numericId);
                return GetDataColumn(Android.App.Application.Context, contentUri, null, null);
            } else if (IsExternalStorageMedia(mediaUri) || IsImageFromGallery(mediaUri)) {
                if(Android.App.Application.Context.ContentResolver == null) return string.Empty;
                var cursor = Android.App.Application.Context.ContentResolver.Query(mediaUri, null, null, null, null);
                cursor.MoveToFirst();

                // Column 0 of the provider's row is read as a document ID of the form type:id. For
                // example, video:42 selects the video table with ID 42, and an ID without a colon
                // is looked up unchanged in the images table.
                var document_id = cursor.GetString(0);
                Uri mediaTable = MediaStore.Images.Media.ExternalContentUri;
                if (document_id.Contains(":")) {
                    var mediaType = document_id.Split(':')[0];
                    if ("video".Equals(mediaType)) mediaTable = MediaStore.Video.Media.ExternalContentUri;
                    else if ("audio".Equals(mediaType)) mediaTable = MediaStore.Audio.Media.ExternalContentUri;
                    document_id = document_id.Split(':')[1];
                }
                cursor.Close();

                cursor = Android.App.Application.Context.ContentResolver.Query(mediaTable,
                    null, "_id = ? ", new string[] { document_id }, null);
                cursor.MoveToFirst();
                string path = cursor.GetString(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data));
                cursor.Close();

                return path;

            } else if (IsGooglePhotosUri(mediaUri) || mediaUri.Authority.Contains(".fileprovider")) {
                // No path is looked up here. The content is decoded to a bitmap and written to a
                // new timestamped file under AppSettings.ImagesPath, so the returned path points
                // to that copy rather than to the source.
                Stream stream = Android.App.Application.Context.ContentResolver.OpenInputStream(mediaUri);

                if (stream != null) {
                    var bitmap = BitmapFactory.DecodeStream(stream);
                    var path = System.IO.Path.Combine(Android.OS.Environment.GetExternalStoragePublicDirectory(AppSettings.ImagesPath).AbsolutePath,
                        string.Format("IMG{0:yyyyMMddHHmmss}.png", DateTime.Now));
                    var stre = new FileStream(path, FileMode.Create);
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stre);
                    stre.Close();
                    return path;
                }
            }

            // Reached for other authorities, or when the stream above was null.
            if (mediaUri.Scheme == "file") {
                return mediaUri.Path;
            }

            return PathToFile(mediaUri);
        }
        catch (Exception e) {
            // Any exception in the branches above gives null, unlike PathToFile, which gives an
            // empty string on failure.
            return null;
        }
    }

    public static string PathToFile(this Uri uri) {
        try {
            if (IsDownloadsDocument(uri)) {
                var id = DocumentsContract.GetDocumentId(uri);
                // A raw: document ID already holds the path, so
                // raw:/storage/emulated/0/Download/a.pdf gives /storage/emulated/0/Download/a.pdf.
                if (id != null && id.StartsWith("raw:", StringComparison.Ordinal)) {
                    return id.Substring(4);
                }

                string[] contentUriPrefixesToTry = new[] {
                    "content://downloads/public_downloads",
                    "content://downloads/my_downloads",
                    "content://downloads/all_downloads"
                };

                // Each download table is tried in turn. A parse or query failure for one prefix is
                // ignored and the next prefix is tried, and the first non-empty _data value wins.
                foreach (var contentUriPrefix in contentUriPrefixesToTry) {
                    try {
                        var contentUri = ContentUris.WithAppendedId(Uri.Parse(contentUriPrefix), long.Parse(id ?? string.Empty));
                        var path = GetDataColumn(Android.App.Application.Context, contentUri, null, null);
                        if (!string.IsNullOrEmpty(path)) {
                            return path;
                        }
                    }
                    catch {
                    }
                }
                
                // When no table gives a path, the download is copied into the cache documents
                // directory under its display name. The result is null if no usable name or file
                // could be made.
                var fileName = GetFileName(Android.App.Application.Context, uri);
                var cacheDir = GetDocumentCacheDir(Android.App.Application.Context);
                var file = GenerateFileName(fileName, cacheDir);
                string destinationPath = null;
                if (file != null) {
                    destinationPath = file.AbsolutePath;
                    SaveFileFromUri(Android.App.Application.Context, uri, destinationPath);
                }

                return destinationPath;
            }

            if (IsExternalStorageMedia(uri)) {
                var docId = DocumentsContract.GetDocumentId(uri);
                // Media document IDs have the form type:id, so image:42 queries the images table
                // for _id 42. Any other type leaves contentUri null.
                string[] split = docId.Split(':');
                string type = split[0];

                Uri contentUri = null;
                if ("image".Equals(type)) {
                    contentUri = MediaStore.Images.Media.ExternalContentUri;
                }
                else if ("video".Equals(type)) {
                    contentUri = MediaStore.Video.Media.ExternalContentUri;
                }
                else if ("audio".Equals(type)) {
                    contentUri = MediaStore.Audio.Media.ExternalContentUri;
                }
                var selection = "_id=?";
                var selectionArgs = new String[] { split[1] };
                return GetDataColumn(Android.App.Application.Context, contentUri, selection, selectionArgs);
            }

            if (IsExternalStorageDocument(uri)) {
                var docId = DocumentsContract.GetDocumentId(uri);
                string[] split = docId.Split(':');
                string type = split[0];

                // Only the primary volume is mapped, so primary:Download/a.pdf becomes the
                // external storage root plus /Download/a.pdf. Other volumes fall through to the
                // scheme checks.
                if ("primary".Equals(type)) {
                    return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                }
            }


            if ("content".Equals(uri.Scheme.ToLower())) {
                return GetDataColumn(Android.App.Application.Context, uri, null, null);
            }

            if ("file".Equals(uri.Scheme.ToLower())) {
                return uri.Path;
            }

            if (DocumentsContract.IsDocumentUri(Android.App.Application.Context, uri)) {
                var docId = DocumentsContract.GetDocumentId(uri);
                string[] split = docId.Split(':');
                string type = split[0];

                // Uses the same primary-volume mapping as above, but compares case-insensitively.
                // It is reached only for document URIs whose scheme, lower-cased, was neither
                // content nor file.
                if ("primary".Equals(type.ToLower())) {
                    return Android.OS.Environment.ExternalStorageDirectory + "/" + split[1];
                }
            }
        } catch (Exception e) {
            return string.Empty;
        }

        return string.Empty;
    }

    /// <summary>
    /// Copies the URI's bytes into destinationPath, replacing any existing file. Both streams are
    /// disposed, and an exception ends the method without being rethrown.
    /// </summary>
    private static void SaveFileFromUri(Android.Content.Context context, Android.Net.Uri uri, string destinationPath) {
        try {
            using (var inputStream = context.ContentResolver.OpenInputStream(uri)) {
                using (var outputStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write)) {
                    inputStream.CopyTo(outputStream);
                }
            }
        } catch (Exception e) {
        }
    }

    public static string GetFileName(Android.Content.Context context, Android.Net.Uri uri) {
        var mimeType = context?.ContentResolver?.GetType(uri);
        string filename = null;

        if (mimeType == null && context != null) {
            filename = uri.ToString();
        }
        else {
            var returnCursor = context?.ContentResolver?.Query(uri, null, null, null, null);
            if (returnCursor != null) {
                int nameIndex = returnCursor.GetColumnIndex(MediaStore.MediaColumns.DisplayName);
                returnCursor.MoveToFirst();
                filename = returnCursor.GetString(nameIndex);
                returnCursor.Close();
            }
        }

        return filename;
    }
    
    /// <summary>
    /// Reserves a fresh file in directory. The name is cut to its last path segment, and empty
    /// names, . and .. are rejected. On a clash a counter is inserted before the extension, so
    /// a.pdf becomes a(1).pdf, then a(2).pdf.
    /// </summary>
    public static Java.IO.File GenerateFileName(string name, Java.IO.File directory) {
        if (name == null) {
            return null;
        }

        name = System.IO.Path.GetFileName(name);
        if (string.IsNullOrEmpty(name) || name == "." || name == "..") {
            return null;
        }

        Java.IO.File file = new Java.IO.File(directory, name);

        if (file.Exists()) {

            string fileName = name;
            string extension = "";
            int dotIndex = name.LastIndexOf('.');
            // A dot at position 0, as in .nomedia, is not treated as an extension, so the counter
            // goes at the end and gives .nomedia(1).
            if (dotIndex > 0) {
                fileName = name.Substring(0, dotIndex);
                extension = name.Substring(dotIndex);
            }

            int index = 0;

            while (file.Exists()) {
                index++;
                name = fileName + "(" + index + ")" + extension;
                file = new Java.IO.File(directory, name);
            }
        }
        
        try {
            // CreateNewFile creates the empty file so the name is taken. A false result or an
            // IOException gives null.
            if (!file.CreateNewFile()) {
                return null;
            }
        }
        catch (Java.IO.IOException e) {
            return null;
        }
        return file;
    }

    public static Java.IO.File GetDocumentCacheDir(Android.Content.Context context) {
        Java.IO.File dir = new Java.IO.File(context.CacheDir, DOCUMENTS_DIR);
        // The directory is created on first use, together with any missing parent.
        if (!dir.Exists()) {
            dir.Mkdirs();
        }
        return dir;
    }
    
    public static string GetDataColumn(Android.Content.Context context, Uri uri, string selection, string[] selectionArgs) {
        var column = "_data";
        var projection = new String[] { column };

        // Only _data is projected, and the first row's value is returned. A null cursor or an
        // empty result gives string.Empty, and a cursor without that column makes
        // GetColumnIndexOrThrow throw.
        using (var cursor = context.ContentResolver.Query(uri, projection, selection, selectionArgs, null)) {
            if (cursor != null && cursor.MoveToFirst()) {
                int index = cursor.GetColumnIndexOrThrow(column);
                return cursor.GetString(index);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Authority checks compare exact strings. Calling Equals on the literal returns false for a
    /// null authority instead of throwing.
    /// </summary>
    static bool IsExternalStorageDocument(Uri uri) {
        return "com.android.externalstorage.documents".Equals(uri.Authority);
    }

    static bool IsExternalStorageMedia(Uri uri) {
        return "com.android.providers.media.documents".Equals(uri.Authority);
    }

    static bool IsDownloadsDocument(Uri uri) {
        return "com.android.providers.downloads.documents".Equals(uri.Authority);
    }

    static bool IsGooglePhotosUri(Uri uri) {
        return "com.google.android.apps.photos.contentprovider".Equals(uri.Authority);
    }

    static bool IsImageFromGallery(Uri uri) {
        return "media".Equals(uri.Authority);
    }
}
