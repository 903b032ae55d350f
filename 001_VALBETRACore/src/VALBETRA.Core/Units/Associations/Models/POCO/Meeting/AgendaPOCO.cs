/*
 * Wraps an Agenda item as a bindable row in a meeting's agenda. It copies the item's text and
 * works out three things: whether the user may still answer, whether an answer was already given,
 * and the default answer. The two constructors apply different answering rules. They differ only
 * in the order of their bool and int parameters, so swapping the arguments selects the other rule.
 * AnswerCommand writes the chosen bool into Answer, which raises change notification.
 */
using VALBETRA.Core.Units.Associations.Models.Meeting;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Meeting
{
    public class AgendaPOCO : MvxNotifyPropertyChanged
    {
        private int _number;
        private bool _answer;
        private bool _answered;
        private bool _canAnswer;
        private bool _offlineOnly;
        private MvxCommand<bool> _answerCommand;

        public AgendaPOCO()
        {
        }

        /// <summary>
        /// Answer falls back to true when the agenda has none. An offline-only agenda can never be
        /// answered here, whatever canAnswer says. Answered is only derived when answering is off:
        /// it is true exactly when the agenda carries a stored answer, and otherwise stays false.
        /// </summary>
        public AgendaPOCO(Agenda agenda, bool canAnswer, int number)
        {
            Id = agenda.Id;
            Title = agenda.Title;
            Description = agenda.Description;
            Number = number;
            Answer = agenda.Answer ?? true;
            if (!agenda.OfflineOnly)
            {
                CanAnswer = canAnswer;
            }
            else
            {
                CanAnswer = false;
                OfflineOnly = true;
            }
            
            if (!CanAnswer)
            {
                Answered = agenda.Answer != null;
            }
        }

        /// <summary>
        /// Here CanAnswer is true unless the agenda is offline-only and canAnswerOffline is false,
        /// in which case the early return leaves it false. Answered is never set and stays false.
        /// </summary>
        public AgendaPOCO(Agenda agenda, int number, bool canAnswerOffline)
        {
            Id = agenda.Id;
            Title = agenda.Title;
            Description = agenda.Description;
            Number = number;
            Answer = agenda.Answer ?? true;
            OfflineOnly = agenda.OfflineOnly;

            if (OfflineOnly && !canAnswerOffline)
            {
                return;
            }
            
            CanAnswer = true;
        }
        
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        public int Number
        {
            get => _number;
            set => SetProperty(ref _number, value);
        }

        public bool Answer
        {
            get => _answer;
            set => SetProperty(ref _answer, value);
        }

        public bool Answered
        {
            get => _answered;
            set => SetProperty(ref _answered, value);
        }
        
        public bool CanAnswer
        {
            get => _canAnswer;
            set => SetProperty(ref _canAnswer, value);
        }

        public bool OfflineOnly
        {
            get => _offlineOnly;
            set => SetProperty(ref _offlineOnly, value);
        }

        /// <summary>
        /// The command does not check CanAnswer itself; any bool passed in becomes the Answer.
        /// </summary>
        public MvxCommand<bool> AnswerCommand => _answerCommand ??= new MvxCommand<bool>(answer =>
        {
            Answer = answer;
        });
    }
}
