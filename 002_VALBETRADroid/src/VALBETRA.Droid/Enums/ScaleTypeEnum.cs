namespace VALBETRA.Droid.Enums
{
    /// <summary>
    /// How a loaded image is scaled into its view; None leaves the view's own scale type.
    /// </summary>
    public enum ScaleTypeEnum
    {
        None,
        CenterCrop,
        FitCenter
    }
}
