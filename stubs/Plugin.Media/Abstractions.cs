// Stand-in for the Plugin.Media package, written for this project: the camera contract and its options.
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Medium
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public bool SaveMetaData { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public interface IMedia
    {
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}
