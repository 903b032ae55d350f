// Stand-in for the Xamarin.Essentials package, written for this project: the stand-in device has a camera
// (Plugin.Media's stand-in takes its photos).
namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static bool IsCaptureSupported => true;
    }
}
