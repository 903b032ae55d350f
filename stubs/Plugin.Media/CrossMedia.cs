// Stand-in for the Plugin.Media package, written for this project. A desktop process has no camera:
// no photo can be taken, so TakePhotoAsync answers as a user who took none (null).
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new NoCameraMedia();

        private sealed class NoCameraMedia : IMedia
        {
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult<MediaFile>(null);
        }
    }
}
