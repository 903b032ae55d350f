// Replacement of the MvvmCross package (Messenger plugin), written for this project.
namespace MvvmCross.Plugin.Messenger
{
    /// <summary>How the messenger holds a subscriber's action: Weak keeps it only while the token lives.</summary>
    public enum MvxReference
    {
        Weak
    }
}
