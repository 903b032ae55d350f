namespace VALBETRA.Droid.Enums
{
    /// <summary>
    /// The transformation applied to a loaded image.
    /// </summary>
    public enum TransformEnum
    {
        NoTransformation,
        CircleTransformation,
        BlurredTransformation
    }
}
