/*
 * Shows a list of meeting administration actions passed in by the caller and returns the one the
 * user picks as the screen's result. Prepare fills the list from the deserialized parameter. A tap
 * on an action closes the screen with that action, and dismissing closes it with a null result.
 */
using System.Threading.Tasks;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.ViewModels.Abstract;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    public class AdministrateActionsViewModel : BaseListViewModel
    {
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            var data = parameter.Deserialize<AdministrateActionsViewModelParameter>();
            ItemsSource = data.ActionTypes;
        }

        protected override async Task SelectionChanged(object item)
        {
            // Rows that are not an AdministrateMeetingActionType are ignored, and the screen stays
            // open.
            if (!(item is AdministrateMeetingActionType adminAction))
            {
                return;
            }

            await NavigationService.Close(this, new ViewModelResult(adminAction));
        }

        protected override async Task Close()
            => await NavigationService.Close<ViewModelResult>(this, null);
    }
}
