using VALBETRA.Core.ViewModels.Publications;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Publications
{
    /// <summary>
    /// The feed's filters over the feed: the kinds of publications and the groups shown, saved for the feed.
    /// </summary>
    public class OpenFiltersFragment : BaseBottomSheetFragment<OpenFiltersViewModel>
    {
        protected override int LayoutId => Resource.Layout.fragment_open_filters;
    }
}
