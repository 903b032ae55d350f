/*
 * Shows a participant's agenda answers as numbered items and returns the chosen votes to the
 * screen that opened it. Prepare reads the answers, offline flag and meeting type from the
 * parameter, then builds Agendas and the title from them. Opening a question shows
 * FullQuestionViewModel and stores the returned bool on the item when that item can be answered.
 * SetAnswersCommand closes with one SetParticipantAnswersData per item, while Close returns a null
 * payload instead.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VALBETRA.Core.Common.Extensions;
using VALBETRA.Core.Common.Models.ViewModelParameters;
using VALBETRA.Core.Units.Associations.DTO.Meeting;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using VALBETRA.Core.Units.Associations.Extensions;
using VALBETRA.Core.Units.Associations.Models.Meeting;
using VALBETRA.Core.Units.Associations.Models.POCO.Meeting;
using VALBETRA.Core.Units.Associations.ViewModelParameters.Meeting;
using VALBETRA.Core.ViewModels.Abstract;

namespace VALBETRA.Core.ViewModels.Associations.Meeting.Progress
{
    public class MeetingProgressAnswersViewModel : BaseViewModel
    {
        /// <summary>
        /// Raw answers from the parameter; SetAgendas turns them into display items once, in
        /// Prepare.
        /// </summary>
        private List<Agenda> _answers;
        private bool _offline;
        private MeetingType _type;

        /// <summary>
        /// Starts as an empty list, so SetAnswers still works when Prepare received no answers.
        /// </summary>
        private List<AgendaPOCO> _agendas = new List<AgendaPOCO>();

        public MeetingProgressAnswersViewModel()
        {
            SetAnswersCommand = ServerCommandWrapperService.GetWithBusyCommand(SetAnswers);
            OpenQuestionCommand = ServerCommandWrapperService.GetParallelCommand<AgendaPOCO>(OpenQuestion);
        }

        public List<AgendaPOCO> Agendas
        {
            get => _agendas;
            set => SetProperty(ref _agendas, value);
        }
        
        public ICommand SetAnswersCommand { get; }
        public ICommand OpenQuestionCommand { get; }
        
        public override void Prepare(ViewModelParameter parameter)
        {
            base.Prepare(parameter);

            var data = parameter.Deserialize<MeetingProgressAnswersViewModelParameter>();

            _answers = data.Answers;
            _offline = data.Offline;
            _type = data.Type;
            
            SetAgendas();
            SetTitle();
        }

        private void SetTitle()
        {
            Title = _type.GetVotingListTitle(_offline);
        }

        private void SetAgendas()
        {
            var answers = _answers;
            
            // With no answers Agendas stays the initial empty list, and submitting closes with an
            // empty set of results.
            if (answers == null || answers.Count == 0) return;

            var agendas = new List<AgendaPOCO>();
            
            for (var i = 0; i < answers.Count; i++)
            {
                // Numbering is 1-based, e.g. the answer at index 0 is shown as number 1; this
                // screen passes the offline flag, unlike the apartment screen, which passes false.
                agendas.Add(new AgendaPOCO(answers[i], i + 1, _offline));
            }

            Agendas = agendas;
        }

        private async Task SetAnswers()
        {
            // Each item becomes one record: its Id goes to AnswerId and its current Answer to
            // VoteFor.
            var results = Agendas.Select(x => new SetParticipantAnswersData
                {AnswerId = x.Id, VoteFor = x.Answer});

            await NavigationService.Close(this, new ViewModelResult(results));
        }

        private async Task OpenQuestion(AgendaPOCO agenda)
        {
            var voteFor = (await NavigationService
                .Navigate<FullQuestionViewModel, ViewModelParameter, ViewModelResult>(new ViewModelParameter(agenda)))
                ?.Deserialize<bool>();

            // A null result, such as a dismissed question screen, or an item that cannot be
            // answered leaves the current answer as it was.
            if (!voteFor.HasValue || !agenda.CanAnswer)
            {
                return;
            }

            agenda.Answer = voteFor.Value;
        }

        /// <summary>
        /// Closing without submitting returns a null payload; UploadVotingList stops when its
        /// deserialized result is null, so nothing is sent.
        /// </summary>
        protected override async Task Close()
        {
            await NavigationService.Close(this, new ViewModelResult(null));
        }
    }
}
