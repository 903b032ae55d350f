// Stand-in for the Xamarin.Essentials package, written for this project: a desktop process has no camera.
namespace Xamarin.Essentials
{
    public static class MediaPicker
    {
        public static bool IsCaptureSupported => false;
    }
}
