/*
 * Supplies only the layout resource for a bottom sheet bound to AdministrateActionsViewModel; all
 * other behaviour comes from the base bottom sheet fragment class.
 */
using System.Linq.Expressions;
using Android.Views;
using Android.Widget;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Droid.CustomControls;
using VALBETRA.Droid.Views.Abstract;
using VALBETRA.Droid.Widgets;
using MvvmCross.Binding.BindingContext;

namespace VALBETRA.Droid.Views.Associations.Meeting;

public class AdministrateActionsFragment : BaseBottomSheetFragment<AdministrateActionsViewModel>
{
    protected override int LayoutId => Resource.Layout.bottom_sheet_meeting_administrate_actions;
}
