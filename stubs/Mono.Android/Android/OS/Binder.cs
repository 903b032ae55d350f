// Stand-in of Mono.Android (the Android host), written for this project.
namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public partial class Binder : Java.Lang.Object, IBinder
    {
    }
}
