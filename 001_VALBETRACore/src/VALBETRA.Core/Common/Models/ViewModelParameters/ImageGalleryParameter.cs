/*
 * Gallery parameter holding a title, the image ids to page through and the selected page.
 */
using System.Collections.Generic;

namespace VALBETRA.Core.Common.Models.ViewModelParameters
{
    public class ImageGalleryParameter
    {
        public string Title { get; set; }
        public List<string> ImageIds { get; set; }
        public int SelectedPage { get; set; }
    }
}
