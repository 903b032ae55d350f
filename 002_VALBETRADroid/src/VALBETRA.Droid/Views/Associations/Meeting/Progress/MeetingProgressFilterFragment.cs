/*
 * Bottom-sheet fragment for MeetingProgressFilterViewModel; it only supplies the filter layout to
 * its base class through LayoutId.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using VALBETRA.Droid.Widgets;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using VALBETRA.Core.ViewModels.Associations.Meeting.Progress;
using VALBETRA.Droid.Views.Abstract;

namespace VALBETRA.Droid.Views.Associations.Meeting.Progress
{
    public class MeetingProgressFilterFragment : BaseBottomSheetFragment<MeetingProgressFilterViewModel>
    {
        protected override int LayoutId => Resource.Layout.meeting_progress_filter_fragment;
    }
}
