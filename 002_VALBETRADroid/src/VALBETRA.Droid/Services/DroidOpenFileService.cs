/*
 * Opens a local file in whichever installed app handles its MIME type, and does nothing when no
 * app does.
 */
using System.IO;
using Android.App;
using Android.Content;
using AndroidX.Core.Content;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.PlatformAbstractions;

namespace VALBETRA.Droid.Services
{
    /// <summary>
    /// Opens a file in another app of the device that views its type.
    /// </summary>
    public class DroidOpenFileService : IOpenFileService
    {
        public void OpenFile(string filePath, string fileName)
        {
            var context = Application.Context;
            // Other apps get a content URI from the app's FileProvider rather than a raw file
            // path. They can read it through the read grant added below.
            var uri = FileProvider.GetUriForFile(context, "hk.belvono.ch.fileprovider", new Java.IO.File(filePath));
            var intent = new Intent(Intent.ActionView);
            // When fileName is given, its extension decides the MIME type; otherwise filePath's
            // extension does.
            intent.SetDataAndType(uri, MimeTypeExtensions.GetMimeType(Path.GetExtension(fileName ?? filePath)));
            intent.PutExtra(Intent.ExtraTitle, fileName);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);
            try
            {
                context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
            }
        }
    }
}
