/*
 * Lets the user pick the date on which voting continues and hands that date back to the caller.
 * Prepare seeds Date from the parameter, and the bound view edits it through SetProperty.
 * SaveCommand closes with the current Date as the result. Close returns a null result, so the
 * caller can tell a cancel from a save.
 */
using System;
using System.Windows.Input;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    public class ContinueVotingViewModel : BaseViewModel
    {
        public ContinueVotingViewModel()
        {
            SaveCommand = ServerCommandWrapperService.GetParallelCommand(Save);
        }

        public ICommand SaveCommand { get; }

        private DateTime _date;

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);
        }

        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            Date = parameter.Deserialize<DateTime>();
        }

        private async System.Threading.Tasks.Task Save()
        {
            await NavigationService.Close(this,
                    new ViewModelResult(Date));
        }


        protected override async System.Threading.Tasks.Task Close()
        {
            await NavigationService.Close<ViewModelResult>(this, null);
        }
    }
}
