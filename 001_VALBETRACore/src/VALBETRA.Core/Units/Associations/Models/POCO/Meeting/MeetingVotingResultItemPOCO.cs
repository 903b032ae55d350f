/*
 * Turns one VotingResultItem into display data for a meeting's voting results: member counts and
 * percentages for, against and not voted, plus area totals when votes are not counted by head. Its
 * details command rebuilds the question as an AgendaPOCO and navigates to the full question screen
 * with it.
 */
using System;
using System.Windows.Input;
using VALBETRA.Core.ViewModels.Abstract;
using VALBETRA.Core.ViewModels.Associations.Meeting;
using VALBETRA.Core.Resources;
using VALBETRA.Core.Units.Associations.Enums.Meeting;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using VALBETRA.Core.Units.Associations.Models.Meeting;

namespace VALBETRA.Core.Units.Associations.Models.POCO.Meeting
{
    public class MeetingVotingResultItemPOCO : MvxNotifyPropertyChanged
    {
        public MeetingVotingResultItemPOCO(VotingResultItem votingResultItem, int number, MeetingVotesCalculation meetingVotesCalculation)
        {
            Id = votingResultItem.Id;
            Title = votingResultItem.Title;
            Description = votingResultItem.Description;
            OfflineOnly = votingResultItem.OfflineOnly;
            Number = number;
            Accepted = votingResultItem.Accepted;

            ForMembers = votingResultItem.ForResults.Participants;
            AgainstMembers = votingResultItem.AgainstResults.Participants;
            NotVotedMembers = votingResultItem.NotVotedResults.Participants;

            Percentage = new VoteResultPercentage
            {
                ForResultPercent = votingResultItem.ForResults.Percent,
                AgainstResultPercent = votingResultItem.AgainstResults.Percent,
                NotVotedResultPercent = votingResultItem.NotVotedResults.Percent
            };

            // With BY_COUNT the three size texts stay null, so views must cope without them. Any
            // other calculation mode fills them.
            if (meetingVotesCalculation == MeetingVotesCalculation.BY_COUNT)
            {
                return;
            }
            // Sizes are rounded to two decimals (for example, 45.678 becomes 45.68) and followed
            // by the translated square-metre label. The number is formatted with the current
            // culture.
            ForSizeText = $"{Math.Round(votingResultItem.ForResults.Size, 2)} {Translator.GetText("SquareMeterString")}";
            AgainstSizeText = $"{Math.Round(votingResultItem.AgainstResults.Size, 2)} {Translator.GetText("SquareMeterString")}";
            NotVotedSizeText = $"{Math.Round(votingResultItem.NotVotedResults.Size, 2)} {Translator.GetText("SquareMeterString")}";
        }

        private MvxCommand _detailsCommand;

        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int Number { get; set; }
        public bool OfflineOnly { get; set; }
        public bool Accepted { get; set; }
        public VoteResultPercentage Percentage { get; set; }
        public int ForMembers { get; set; }
        public int AgainstMembers { get; set; }
        public int NotVotedMembers { get; set; }
        public string ForSizeText { get; set; }
        public string AgainstSizeText { get; set; }
        public string NotVotedSizeText { get; set; }

        public ICommand DetailsCommand
        {
            get
            {
                // The command is built once on first read, and the navigation service is resolved
                // each time it runs.
                return _detailsCommand ??= new MvxCommand(async () =>
                {
                    IMvxNavigationService navigator = MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>();

                    // Only the title, description, number and offline flag are passed on; the vote
                    // results and Id are not part of the parameter.
                    var parseTitle = new AgendaPOCO
                    {
                        Title = Title,
                        Description = Description,
                        Number = Number,
                        OfflineOnly = OfflineOnly
                    };

                    ViewModelParameter param = new ViewModelParameter(parseTitle);
                    // The lambda is async, so executing the command returns at this await, before
                    // navigation has finished.
                    await navigator.Navigate<FullQuestionViewModel, ViewModelParameter>(param);
                });
            }
        }
    }
}
