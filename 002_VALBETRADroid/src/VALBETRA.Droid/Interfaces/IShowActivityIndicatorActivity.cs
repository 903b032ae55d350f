namespace VALBETRA.Droid.Interfaces
{
    /// <summary>
    /// An activity that shows a busy indicator over its screen.
    /// </summary>
    public interface IShowActivityIndicatorActivity
    {
        bool ShowIndicator { get; set; }
    }
}
