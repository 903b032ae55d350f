// Stand-in of the AndroidX libraries (core), written for this project: the compat helpers over the app's resources,
// and the app's file provider, which hands out content uris for the app's files (read back by the stand-in
// ContentResolver).
using Android.Content;
using Android.Graphics.Drawables;

namespace AndroidX.Core.Content
{
    public static partial class ContextCompat
    {
        public static Drawable GetDrawable(Context context, int id) => (context?.Resources ?? Android.Content.Res.Resources.App).GetDrawable(id);
    }

    public partial class FileProvider : Java.Lang.Object
    {
        /// <summary>The content uri of one of the app's files: content://AUTHORITY/root/PATH.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            ContentResolver.FileProviderAuthority = authority;
            return Android.Net.Uri.Parse("content://" + authority + "/root" + file.AbsolutePath);
        }
    }
}

namespace AndroidX.AppCompat.Content.Res
{
    public static partial class AppCompatResources
    {
        public static Drawable GetDrawable(Context context, int resId) => AndroidX.Core.Content.ContextCompat.GetDrawable(context, resId);
    }
}
