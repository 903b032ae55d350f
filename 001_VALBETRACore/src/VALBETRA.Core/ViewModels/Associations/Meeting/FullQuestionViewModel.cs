using System.Threading.Tasks;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Meeting
{
    public class FullQuestionViewModel : BaseViewModel
    {
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);
            Agenda = parameter.Deserialize<AgendaPOCO>();
        }

        public AgendaPOCO Agenda { get; set; }
        
        protected override async Task Close()
        {
            await NavigationService.Close(this,
                    new ViewModelResult(Agenda.Answer));
        }

        public override async void ViewDestroy(bool viewFinishing = true)
        {
            await NavigationService.Close(this,
                    new ViewModelResult(Agenda.Answer));
        }
    }
}
