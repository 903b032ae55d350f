/*
 * Shows one agenda question and hands its Answer back to the caller when the screen goes away.
 * Close and ViewDestroy both close the screen with Agenda.Answer, and _closed makes sure only the
 * first of them sends the result.
 */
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

        private bool _closed;
        
        protected override async Task Close()
        {
            _closed = true;
            await NavigationService.Close(this,
                    new ViewModelResult(Agenda.Answer));
        }

        /// <summary>
        /// When the screen is dismissed without Close, the answer is still returned here. With
        /// viewFinishing false, nothing is sent.
        /// </summary>
        public override async void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && !_closed)
            {
                _closed = true;
                await NavigationService.Close(this,
                        new ViewModelResult(Agenda.Answer));
            }
            base.ViewDestroy(viewFinishing);
        }
    }
}
