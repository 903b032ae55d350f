/*
 * Saves and shares files, images, text and links through Android intents, resolving the top
 * activity and the file store from the MvvmCross container on each call. File shares hand other
 * apps a URI for the path and grant them read access on the intent. On API 24 and later that URI
 * comes from the app's FileProvider; before that it is a plain file URI. Text and link shares put
 * the same string under two extras and start without a chooser, while image and file shares go
 * through a titled chooser.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using AndroidX.Core.Content;
using VALBETRA.Core.Helpers;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.Resources;
using Java.IO;
using MvvmCross;
using MvvmCross.Platforms.Android;
using VALBETRA.Core.Units.Files.Interfaces;
using Debug = System.Diagnostics.Debug;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;

namespace VALBETRA.Droid.Services
{
    public class DroidShareService : IShareService
    {
        public Task<bool> SaveImage(string imagePath)
        {
            // The target is the public Downloads folder, which is created if absent before
            // copying.
            var downloadFolderPath = Environment
                .GetExternalStoragePublicDirectory(Environment.DirectoryDownloads)
                .AbsolutePath;
            var _fileStore = Mvx.IoCProvider.Resolve<IFileStoreService>();
            _fileStore.EnsureFolderExists(downloadFolderPath);
            // The file keeps its name, taken as the text after the last '/', e.g.
            // "/data/cache/car.jpg" is saved as Downloads/car.jpg.
            var destinationFilePath = _fileStore.PathCombine(
                downloadFolderPath,
                imagePath.Split('/').LastOrDefault());

            // Copying overwrites an existing file of that name, and the task completes with true
            // whatever TryCopy reports.
            _fileStore.TryCopy(imagePath, destinationFilePath, true);
            return Task.FromResult(true);
        }

        public void ShareItem(string text, string imagePath)
        {
            var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            var file = new File(imagePath);
            Uri uri;
            if ((int) Build.VERSION.SdkInt >= 24)
            {
                uri = FileProvider.GetUriForFile(Android.App.Application.Context, "hk.belvono.ch.fileprovider", file);
            }
            else
            {
                uri = Uri.FromFile(file);
            }

            var intent = new Intent();
            intent.SetAction(Intent.ActionSend);
            intent.PutExtra(Intent.ExtraText, text);
            intent.PutExtra(Intent.ExtraStream, uri);
            // The type is fixed to JPEG whatever the file's extension.
            intent.SetType("image/jpeg");

            // Lets the chosen app read the shared URI.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            currentActivity.StartActivity(Intent.CreateChooser(intent, Translator.GetText("Common.ShareCarInfo")));
        }

        public Uri GetImageUri(Context inContext, Bitmap inImage)
        {
            // Stores the bitmap in the device's media gallery under a title taken from
            // DateConvertor.GetCurrentTimeInUtc and returns its content URI.
            return Uri.Parse(MediaStore.Images.Media.InsertImage(
                inContext.ContentResolver, inImage, $"{DateConvertor.GetCurrentTimeInUtc}", null));
        }

        public void SystemFileShare(string fullPath)
        {
            var sharedFile = new File(fullPath);
            var fileUri = (int) Build.VERSION.SdkInt >= 24
                ? FileProvider.GetUriForFile(Android.App.Application.Context, "hk.belvono.ch.fileprovider", sharedFile)
                : Uri.FromFile(sharedFile);
            var extension = System.IO.Path.GetExtension(fullPath).TrimStart('.').ToLowerInvariant();
            var mimeType = Android.Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension) ?? "*/*";
            var intent = new Intent(Intent.ActionSend);

            // SetFlags replaces the whole flag set, so after these two calls only NewTask is set;
            // AddFlags below adds the read grant on top.
            intent.SetFlags(ActivityFlags.ClearTop);
            intent.SetFlags(ActivityFlags.NewTask);
            intent.PutExtra(Intent.ExtraStream, fileUri);
            intent.SetType(mimeType);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);

            Debug.WriteLine("share: path: " + fullPath);

            var mvxActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            mvxActivity.Activity.StartActivity(Intent.CreateChooser(intent, Translator.GetText("ShareImageFileString")));
        }

        public void SystemTextShare(string text)
        {
            var sendIntent = new Intent();
            sendIntent.SetAction(Intent.ActionSend);
            // The text goes both in sms_body, which SMS apps read, and in ExtraText, which other
            // share targets read.
            sendIntent.PutExtra("sms_body", text);
            sendIntent.PutExtra(Intent.ExtraText, text);

            sendIntent.SetFlags(ActivityFlags.ClearTop);
            sendIntent.SetFlags(ActivityFlags.NewTask);
            sendIntent.SetType("text/plain");
            Debug.WriteLine("share: text: " + text);

            var mvxActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            // No chooser is shown; the system resolves the send intent directly.
            mvxActivity.Activity.StartActivity(sendIntent);
        }

        public void SystemUrlShare(string url)
        {
            var sendIntent = new Intent();
            sendIntent.SetAction(Intent.ActionSend);
            // Same as SystemTextShare, with the URL as the text.
            sendIntent.PutExtra("sms_body", url);
            sendIntent.PutExtra(Intent.ExtraText, url);

            sendIntent.SetFlags(ActivityFlags.ClearTop);
            sendIntent.SetFlags(ActivityFlags.NewTask);
            sendIntent.SetType("text/plain");
            Debug.WriteLine("share: url: " + url);

            var mvxActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            mvxActivity.Activity.StartActivity(sendIntent);
        }
    }
}
