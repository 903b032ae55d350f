using VALBETRA.Core.Common.Enums;

namespace VALBETRA.Core.Common.Models
{
    /// <summary>
    /// The loading state of one kind of view, as the sync reports it.
    /// </summary>
    public class LoadingStateData
    {
        public LoadingViewType ViewType { get; set; }

        public LoadingState State { get; set; }
    }
}
