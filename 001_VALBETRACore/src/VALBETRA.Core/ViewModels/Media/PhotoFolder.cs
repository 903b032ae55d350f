namespace VALBETRA.Core.ViewModels.Media
{
    /// <summary>
    /// A folder of the device gallery in the photo picker's folder selector
    /// </summary>
    public class PhotoFolder
    {
        /// <summary>
        /// Bucket id of the folder's photos; -1 for all the images
        /// </summary>
        public int FolderId { get; set; }

        public string FolderName { get; set; }

        public string ThumbnailPhoto { get; set; }

        public int PhotosCount { get; set; }
    }
}
