namespace VALBETRA.Droid.Widgets
{
    /// <summary>
    /// Where a message's likes count stands beside its like button.
    /// </summary>
    public enum LikesCountPosition
    {
        Left,
        Right,
        Bottom
    }
}
