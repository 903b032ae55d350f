/*
 * Result of choosing media: the media type, a file path, a list of URLs and a description. Urls
 * stays null unless it is assigned.
 */
using System.Collections.Generic;
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Models.ViewModelParameters
{
    public class ChooseMediaViewModelResult
    {
        public MediaType MediaType { get; set; }
        public string FilePath { get; set; }
        public List<string> Urls { get; set; }
        public string Description { get; set; }
    }
}
