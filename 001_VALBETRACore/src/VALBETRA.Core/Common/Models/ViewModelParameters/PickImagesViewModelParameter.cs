/*
 * Image-picking options: a multiple-selection flag and a maximum photo count.
 */
namespace VALBETRA.Core.Common.Models.ViewModelParameters
{
    public class PickImagesViewModelParameter
    {
        public bool AllowMultipleSelection { get; set; }
        public int MaxPhotosCount { get; set; }
    }
}
