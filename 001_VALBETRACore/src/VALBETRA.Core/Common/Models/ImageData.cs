namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// An image of a gallery: its full and its preview address, and whether it has loaded.
    /// </summary>
    public class ImageData
    {
        public string ImagePath { get; set; }

        public string LoadingImagePath { get; set; }

        public bool IsLoaded { get; set; }
    }
}
