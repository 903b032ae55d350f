using Android.Views;

namespace VALBETRA.Droid.Interfaces
{
    /// <summary>
    /// A list row that can be swiped: the foreground moves over the background.
    /// </summary>
    public interface ISwipeableViewHolder
    {
        View BackgroundView { get; }

        View ForegroundView { get; }

        bool CanSwipe { get; }
    }
}
