namespace VALBETRA.Droid.Interfaces
{
    /// <summary>
    /// An activity that knows the width of the screen in pixels.
    /// </summary>
    public interface IScreenWidthActivity
    {
        int WidthPixels { get; }
    }
}
