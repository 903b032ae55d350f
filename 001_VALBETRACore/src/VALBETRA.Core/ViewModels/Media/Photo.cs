using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Media
{
    /// <summary>
    /// An image of the device gallery, as the photo pickers list it
    /// </summary>
    public class Photo : MvxNotifyPropertyChanged
    {
        private bool _isSelected;

        public string PathToPhoto { get; set; }

        /// <summary>
        /// Folder (bucket) of the gallery that holds the image
        /// </summary>
        public int BucketId { get; set; }

        public string BucketName { get; set; }

        public bool AllowMultipleSelection { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
