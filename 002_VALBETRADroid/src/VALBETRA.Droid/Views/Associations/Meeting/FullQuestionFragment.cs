/*
 * Supplies only the layout resource for a bottom sheet bound to FullQuestionViewModel; the base
 * bottom sheet fragment provides everything else.
 */
using System.Linq.Expressions;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;

namespace VALBETRA.Droid.Views.Associations.Meeting;

public class FullQuestionFragment : BaseBottomSheetFragment<FullQuestionViewModel>
{
    protected override int LayoutId => Resource.Layout.bottom_sheet_meeting_full_question;
}
