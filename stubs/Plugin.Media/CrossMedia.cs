// Stand-in for the Plugin.Media package, written for this project. The stand-in device's camera draws nothing: a photo
// taken is a blank placeholder picture (a 1x1 white PNG), written to a new file in the app's cache folder, whose path
// TakePhotoAsync answers.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceCamera();

        private sealed class DeviceCamera : IMedia
        {
            private static readonly byte[] BlankPicture = Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var path = Path.Combine(Android.App.Application.Context.CacheDir.AbsolutePath, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss_fff}.png");
                File.WriteAllBytes(path, BlankPicture);
                return Task.FromResult(new MediaFile(path));
            }
        }
    }
}
