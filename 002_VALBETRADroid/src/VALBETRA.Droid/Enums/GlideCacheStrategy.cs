namespace VALBETRA.Droid.Enums
{
    /// <summary>
    /// What of a loaded image is kept on disk.
    /// </summary>
    public enum GlideCacheStrategy
    {
        All,
        None,
        Result,
        Source
    }
}
