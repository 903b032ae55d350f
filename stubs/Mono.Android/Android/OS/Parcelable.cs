// Stand-in of Mono.Android (the Android host), written for this project.
namespace Android.OS
{
    public interface IParcelable : Android.Runtime.IJavaObject
    {
    }
}
