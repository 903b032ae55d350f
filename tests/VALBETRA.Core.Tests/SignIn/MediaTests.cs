/*
 * Exercises the media screens on SignInHost: the image picker over a gallery double, the paged
 * image gallery driven by its commands and by messenger messages, and full-screen photo sharing
 * seen through the static Share.Requested event. Loading runs asynchronously, so each test polls
 * state with WaitUntil instead of reading it right after a command.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using VALBETRA.Core.Common.Enums;
using VALBETRA.Core.Common.Models;
using VALBETRA.Core.Common.Models.Messages;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.PlatformAbstractions;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Media;
using VALBETRA.Core.Tests.Network;
using Xamarin.Essentials;
using Xunit;

namespace VALBETRA.Core.Tests.SignIn
{
    /// <summary>
    /// Joins the collection whose definition turns parallel runs off, because every test replaces
    /// the one process-wide container.
    /// </summary>
    [Collection(SignInHost.Collection)]
    public class MediaTests
    {
        /// <summary>
        /// Three photos in two buckets, two in bucket 1 and one in bucket 2; the folder counts
        /// checked below come from this split.
        /// </summary>
        private static IImageFetchService Gallery() => Double<IImageFetchService>.With(
            ("FetchImages", _ => Task.FromResult(new List<Photo>
            {
                new Photo { PathToPhoto = "/pictures/camera/1.jpg", BucketId = 1, BucketName = "Camera" },
                new Photo { PathToPhoto = "/pictures/camera/2.jpg", BucketId = 1, BucketName = "Camera" },
                new Photo { PathToPhoto = "/pictures/saved/3.jpg", BucketId = 2, BucketName = "Saved" }
            })));

        [Fact]
        public async Task Photos_are_picked_by_folder_up_to_the_allowed_count()
        {
            var host = SignInHost.Start();
            // Must follow Start, which builds a new container and would drop an earlier
            // registration.
            SignInHost.Use(Gallery());
            // Not awaited here: the task of a navigation with a result finishes only when the
            // picker closes, at FinishPickingCommand.
            var picking = host.Navigation.Navigate<PickImagesViewModel, ViewModelParameter, ViewModelResult>(
                new ViewModelParameter(new PickImagesViewModelParameter { AllowMultipleSelection = true, MaxPhotosCount = 2 }));
            var picker = await host.WaitShown<PickImagesViewModel>();
            await host.WaitUntil(() => picker.Folders?.Count == 3);

            // The first folder holds all three photos, then come the two-photo and one-photo
            // buckets, so index 1 is the Camera bucket and index 0 lists all three.
            Assert.Equal(new[] { 3, 2, 1 }, picker.Folders.Select(x => x.PhotosCount));
            picker.FolderSelectedCommand.Execute(picker.Folders[1]);
            await host.WaitUntil(() => picker.Title == "Camera");
            Assert.Equal(2, picker.ItemsSource.Count);

            picker.FolderSelectedCommand.Execute(picker.Folders[0]);
            await host.WaitUntil(() => picker.ItemsSource.Count == 3);
            var photos = picker.ItemsSource.Cast<Photo>().ToList();
            foreach (var photo in photos)
            {
                // Awaited one by one so that each selection counts before the next; with
                // MaxPhotosCount 2 the third pick is refused and the user is told once.
                await picker.SelectionChangedCommand.ExecuteAsync(photo);
            }

            Assert.Equal(2, picker.SelectedItemsCount);
            Assert.False(photos[2].IsSelected);
            Assert.Single(host.Told);

            picker.FinishPickingCommand.Execute(null);
            // The result comes back serialized and holds the paths of the two selected photos.
            var picked = (await picking).Deserialize<List<string>>();
            Assert.Equal(new[] { "/pictures/camera/1.jpg", "/pictures/camera/2.jpg" }, picked);
        }

        [Fact]
        public async Task The_gallery_follows_the_page_and_the_loading_of_its_image()
        {
            var host = SignInHost.Start();
            await host.Navigation.Navigate<ImageGalleryViewModel, ViewModelParameter>(new ViewModelParameter(
                new ImageGalleryParameter { Title = "Photos", ImageIds = new List<string> { "a", "b", "c" }, SelectedPage = 1 }));
            var gallery = await host.WaitShown<ImageGalleryViewModel>();

            // SelectedPage is zero-based: page 1 of three images reads 2 / 3.
            Assert.Equal("2 / 3", gallery.SubTitle);
            gallery.PageChangedCommand.Execute(2);
            await host.WaitUntil(() => gallery.SubTitle == "3 / 3");

            // After the page change the current image is index 2, so a load message for index 1
            // leaves IsLoaded unset.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ImageLoadedMessage(this, gallery.ItemsSource[1]));
            Assert.False(gallery.IsLoaded);
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ImageLoadedMessage(this, gallery.ItemsSource[2]));
            await host.WaitUntil(() => gallery.IsLoaded);
        }

        [Fact]
        public async Task A_full_screen_photo_is_shared_as_a_file_once_loaded()
        {
            // Disposed at the end of the test; its handler returns status 200 with the text that
            // the shared file is compared against.
            using var server = new LoopbackServer(_ => (200, "image bytes"));
            var host = SignInHost.Start();
            ShareFileRequest shared = null;
            EventHandler<ShareFileRequest> onShare = (_, request) => shared = request;
            // Share.Requested is static, so the handler is removed in finally to keep it out of
            // later tests.
            Share.Requested += onShare;
            try
            {
                await host.Navigation.Navigate<FullScreenPhotoViewModel, ViewModelParameter>(new ViewModelParameter(server.Address + "/images/a.jpg"));
                var photo = await host.WaitShown<FullScreenPhotoViewModel>();

                // Before the image is marked loaded, sharing produces no request within 100 ms.
                photo.ShareImageCommand.Execute(null);
                await Task.Delay(100);
                Assert.Null(shared);

                photo.ImageLoadedCommand.Execute(true);
                photo.ShareImageCommand.Execute(null);
                await host.WaitUntil(() => shared != null);
                Assert.Equal("image bytes", File.ReadAllText(shared.File.FullPath));
            }
            finally
            {
                Share.Requested -= onShare;
            }
        }
    }
}
