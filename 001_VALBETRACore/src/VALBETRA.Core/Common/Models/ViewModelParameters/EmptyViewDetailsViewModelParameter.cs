/*
 * Holds which InternetEmptyViewType to show, together with HTML text for it.
 */
using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Models.ViewModelParameters
{
    public class EmptyViewDetailsViewModelParameter
    {
        public InternetEmptyViewType ViewType { get; set; }
        public string HtmlText { get; set; }
    }
}
