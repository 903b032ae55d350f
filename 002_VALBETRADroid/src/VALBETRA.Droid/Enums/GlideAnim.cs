namespace VALBETRA.Droid.Enums
{
    /// <summary>
    /// How a loaded image appears: at once, or cross-faded in.
    /// </summary>
    public enum GlideAnim
    {
        NoAnim,
        Animate
    }
}
