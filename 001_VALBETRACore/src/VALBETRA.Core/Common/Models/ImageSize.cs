namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    ///     Width and height of an image: in pixels from the image size service, or relative to the screen width in the publication photo cells
    /// </summary>
    public class ImageSize
    {
        public ImageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }

        public float Height { get; }
    }
}
