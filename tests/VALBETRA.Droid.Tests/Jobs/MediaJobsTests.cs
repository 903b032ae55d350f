/*
 * Follows one photo from the device to a chat and back. The fact writes an image into the device's
 * Pictures folder, opens a chat and attaches the photo after allowing the system's request. It
 * then checks, through the app's messaging API and an HTTP download, that the backend serves the
 * same bytes, and opens the photo full screen. Asked reads the message of a shown system dialog
 * and takes the permission name after ": ". A second attach, with the permission already allowed,
 * shows no dialog, so Asked gives null.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using MvvmCross;
using Newtonsoft.Json.Linq;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Units.Files.Enums;
using VALBETRA.Core.Units.Messenger.API.Abstractions;
using VALBETRA.Core.Units.Messenger.Models;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.ViewModels.Messenger;
using Xunit;

namespace VALBETRA.Droid.Tests.Jobs
{
    /// <summary>Media from the start: a photo the device holds, attached to a chat from the device's gallery.</summary>
    public class MediaJobsTests
    {
        [Fact]
        public void A_photo_from_the_gallery_is_sent_to_a_chat_once_photos_are_allowed_and_opens_full_screen()
        {
            using var host = JobHost.SignedIn();
            var screen = host.Screen;
            // The exact bytes are later compared with the download, so any change made on the way
            // would show.
            var image = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 1, 2, 3 };
            var pictures = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures).AbsolutePath;
            Directory.CreateDirectory(pictures);
            File.WriteAllBytes(Path.Combine(pictures, "yard.png"), image);
            // Row 3 of the conversations is the chat checked by its title.
            screen.Touch("item conversations 3");
            Assert.Equal("Petro Shevchenko", ((ChatViewModel)JobHost.Shown).Title);

            screen.Touch("tap attach");
            // The first attach shows the system's request to read images, and Button1 allows it.
            Assert.Equal(Android.Manifest.Permission.ReadMediaImages, Asked());
            screen.Touch("tap Button1");
            Assert.Equal(Path.Combine(pictures, "yard.png"), ((TextView)screen.Find("photo_path")).Text);
            screen.Touch("item photos_grid 0");

            var chat = (ChatViewModel)JobHost.Shown;
            // The API call runs on the thread pool and is waited on. The first Result is the
            // task's, the second is the API result's, and the last message kept is the photo.
            var kept = Task.Run(() => Mvx.IoCProvider.Resolve<IMessagingApiService>().GetMessages(chat.ConversationId, long.MaxValue, 100)).Result.Result.Last();
            Assert.Equal(ContentType.PHOTO, kept.MessageType);
            using var http = new HttpClient();
            var code = JObject.Parse(kept.Payload).Value<string>("Code");
            // The payload's Code gives the image address, and downloading from it must return
            // exactly the bytes that were written.
            Assert.Equal(image, http.GetByteArrayAsync(code.GetImagesUri()).Result);
            screen.Touch("tap ivUserMessageImage");
            Assert.Equal(Path.Combine(pictures, "yard.png"), Assert.IsType<FullScreenPhotoViewModel>(JobHost.Shown).ImageUrl);

            screen.Touch("back");
            screen.Touch("tap attach");
            // The permission was allowed earlier, so no dialog asks again and the photo grid opens
            // directly.
            Assert.Null(Asked());
            Assert.NotNull(screen.Find("photos_grid"));
        }

        /// <summary>The permission that the system's dialog on screen asks for, if one shows.</summary>
        private static string Asked() => ActivityThread.ShownDialogs.Select(x => x.FindViewById<TextView>(Android.Resource.Id.Message)?.Text)
            .FirstOrDefault(x => x?.StartsWith("Allow access") == true)?.Split(": ")[1].TrimEnd('?');
    }
}
