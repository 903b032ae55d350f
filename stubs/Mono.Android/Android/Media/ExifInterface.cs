// Stand-in of Mono.Android (the Android host), written for this project: an image file's EXIF tags. There is no
// image decoding here, so a file reads as one without tags: each tag answers its default.
namespace Android.Media
{
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8
    }

    public partial class ExifInterface : Java.Lang.Object
    {
        public const string TagImageWidth = "ImageWidth";
        public const string TagImageLength = "ImageLength";
        public const string TagOrientation = "Orientation";

        public ExifInterface(string filename)
        {
            if (!System.IO.File.Exists(filename)) throw new Java.IO.FileNotFoundException(filename + " (No such file or directory)");
        }

        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }
}
